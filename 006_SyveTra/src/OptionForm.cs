/*
 * Shows an options dialog that edits one MyWorkOption object. The WorkOption setter loads a
 * settings object into the check boxes, radio buttons, spin boxes and unit combo boxes. OK copies
 * the control states back into that same object and returns DialogResult.Yes. The two unit combo
 * boxes work differently: their SelectedIndexChanged handlers write LenUnit and AreaUnit as soon
 * as the selection changes. The combo item order and the index-to-unit mappings in the setter and
 * the handlers must therefore stay in step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using QUADATIA.GIS;

namespace SyveTra
{
    public class OptionForm : System.Windows.Forms.Form
    {
        System.ComponentModel.IContainer components;
        CheckBox chBox_Toolbar;
        CheckBox chBox_BirdEye;
        CheckBox chBox_Scale;
        CheckBox chBox_Arrow;
        RadioButton rbtn_xyh;
        RadioButton rbtn_dfm;
        RadioButton rbtn_degree;
        Button btn_cancel;
        Button btn_OK;
        GroupBox groupBox1;
        GroupBox groupBox2;
        GroupBox groupBox3;
        Label label1;
        NumericUpDown num_Snap;
        CheckBox chBox_Snap;
        ToolTip toolTip1;
        GroupBox groupBox4;
        NumericUpDown num_selectSense;
        Label label2;
        QUADATIA_GIS_File.MySeparatorLine mySeparatorLine6;
        RadioButton rbtn_DM;
        CheckBox chbox_drawBar;
        CheckBox chbox_mousehovershowPro;
        CheckBox chBox_ShowVertex;
        GroupBox groupBox5;
        Label label3;
        ComboBox cmbox_areaUnit;
        Label label4;
        ComboBox cmbox_disUnit;

        /// <summary>
        /// The getter returns this same reference, so the changes applied on OK are seen by whoever
        /// supplied or read the object.
        /// </summary>
        private MyWorkOption m_WorkOption = new MyWorkOption();

        public MyWorkOption WorkOption
        {
            get { return m_WorkOption; }
            // m_WorkOption is replaced first because setting the combo SelectedIndex below fires
            // the unit handlers, and those must write into the new object. SnapSense and
            // SelectSense must lie between 1 and 20, the spin boxes' range, or the Value
            // assignment throws ArgumentOutOfRangeException.
            set
            {
                m_WorkOption = value;
                chBox_Arrow.Checked = value.ShowArrow;
                chBox_BirdEye.Checked = value.ShowBirdEye;
                chBox_Scale.Checked = value.ShowScale;
                chBox_Toolbar.Checked = value.ShowToolBar;
                chBox_Snap.Checked = value.NeedSnap;
                chBox_ShowVertex.Checked = value.ShowVertexCoordWhileSnaped;
                chbox_drawBar.Checked = value.ShowDrawBar;
                chbox_mousehovershowPro.Checked = value.ShowProWhenMouseHover;
                num_Snap.Value = value.SnapSense;
                num_selectSense.Value = value.SelectSense;
                // Any style other than Degree, DegreeFM or DMM checks the XY button.
                if (value.ShowCoordStyle == ShowCoordStyle.Degree)
                    rbtn_degree.Checked = true;
                else if (value.ShowCoordStyle == ShowCoordStyle.DegreeFM)
                    rbtn_dfm.Checked = true;
                else if (value.ShowCoordStyle == ShowCoordStyle.DMM)
                    rbtn_DM.Checked = true;
                else
                    rbtn_xyh.Checked = true;
                // An area unit that matches no branch leaves the combo box on its previous
                // selection.
                if (value.AreaUnit == AreaUnit.SquareMeter)
                    cmbox_areaUnit.SelectedIndex = 0;
                else if (value.AreaUnit == AreaUnit.SuqareKilometer)
                    cmbox_areaUnit.SelectedIndex = 1;
                else  if (value.AreaUnit == AreaUnit.Mu)
                    cmbox_areaUnit.SelectedIndex = 2;
                else if (value.AreaUnit == AreaUnit.GongQing)
                    cmbox_areaUnit.SelectedIndex = 3;

                // A length unit that matches no branch leaves the combo box on its previous
                // selection.
                if (value.LenUnit == LengthUnit.Kilometer) { cmbox_disUnit.SelectedIndex = 0; return; }
                else if (value.LenUnit == LengthUnit.Meter) { cmbox_disUnit.SelectedIndex = 1; return; }
               else if (value.LenUnit == LengthUnit.Decimeter) { cmbox_disUnit.SelectedIndex = 2; return; }
                else if (value.LenUnit == LengthUnit.Centimeter) { cmbox_disUnit.SelectedIndex = 3; return; }
                else if (value.LenUnit == LengthUnit.Mllimeter) cmbox_disUnit.SelectedIndex = 4;
                else return;
            }
        }

        public OptionForm()
        {
            InitializeComponent();
            // These assignments fire the unit handlers, so the default object starts with index 1
            // mapped to LenUnit Meter and index 0 mapped to AreaUnit SquareMeter.
            cmbox_disUnit.SelectedIndex = 1;
            cmbox_areaUnit.SelectedIndex = 0;
        }

        /// <summary>
        /// Units are not copied here because the combo handlers have already written them when the
        /// selection changed, even if the dialog is later cancelled. Callers must test for
        /// DialogResult.Yes rather than OK.
        /// </summary>
        private void btn_OK_Click(object sender, EventArgs e)
        {
            m_WorkOption.ShowArrow = this.chBox_Arrow.Checked;
            m_WorkOption.ShowBirdEye = this.chBox_BirdEye.Checked;
            m_WorkOption.ShowScale = this.chBox_Scale.Checked;
            m_WorkOption.ShowToolBar = chBox_Toolbar.Checked;
            m_WorkOption.NeedSnap = chBox_Snap.Checked;
            m_WorkOption.ShowVertexCoordWhileSnaped = this.chBox_ShowVertex.Checked;
            m_WorkOption.SelectSense = (byte)num_selectSense.Value;
            m_WorkOption.SnapSense = (byte)num_Snap.Value;
            m_WorkOption.ShowDrawBar = chbox_drawBar.Checked;
            m_WorkOption.ShowProWhenMouseHover = chbox_mousehovershowPro.Checked;
            // If no coordinate button is checked, the previous ShowCoordStyle is kept.
            if (rbtn_xyh.Checked)
                m_WorkOption.ShowCoordStyle = ShowCoordStyle.XY;
            else if (rbtn_dfm.Checked)
                m_WorkOption.ShowCoordStyle = ShowCoordStyle.DegreeFM;
            else if (rbtn_degree.Checked)
                m_WorkOption.ShowCoordStyle = ShowCoordStyle.Degree;
            else if (rbtn_DM.Checked)
                m_WorkOption.ShowCoordStyle = ShowCoordStyle.DMM;
            DialogResult = DialogResult.Yes;
        }

        private void btn_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// This handler is also wired to chBox_ShowVertex, so toggling either box re-syncs the spin
        /// box's Enabled state, which always comes from chBox_Snap.
        /// </summary>
        private void chBox_Snap_CheckedChanged(object sender, EventArgs e)
        {
            num_Snap.Enabled = chBox_Snap.Checked;
        }

        /// <summary>
        /// Index -1 (no selection) matches no branch and leaves LenUnit unchanged. Index 2, for
        /// example, sets Decimeter.
        /// </summary>
        private void cmbox_disUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbox_disUnit.SelectedIndex == 0) m_WorkOption.LenUnit = LengthUnit.Kilometer;
            if (cmbox_disUnit.SelectedIndex == 1) m_WorkOption.LenUnit = LengthUnit.Meter;
            if (cmbox_disUnit.SelectedIndex == 2) m_WorkOption.LenUnit = LengthUnit.Decimeter;
            if (cmbox_disUnit.SelectedIndex == 3) m_WorkOption.LenUnit = LengthUnit.Centimeter;
            if (cmbox_disUnit.SelectedIndex == 4) m_WorkOption.LenUnit = LengthUnit.Mllimeter;
        }

        /// <summary>
        /// Indexes 0 to 3 map in combo order to SquareMeter, SuqareKilometer, Mu and GongQing.
        /// Index -1 leaves AreaUnit unchanged.
        /// </summary>
        private void cmbox_areaUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbox_areaUnit.SelectedIndex == 0)
                m_WorkOption.AreaUnit = AreaUnit.SquareMeter;
            if (cmbox_areaUnit.SelectedIndex == 1)
                m_WorkOption.AreaUnit = AreaUnit.SuqareKilometer;
            if (cmbox_areaUnit.SelectedIndex == 2)
                m_WorkOption.AreaUnit = AreaUnit.Mu;
            if (cmbox_areaUnit.SelectedIndex == 3)
                m_WorkOption.AreaUnit = AreaUnit.GongQing;
        }

        private void OptionForm_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The container disposed here owns toolTip1 and mySeparatorLine6, since both were created
        /// with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls, taking their texts and positions from the localized resources. Both
        /// spin boxes are limited to 1 to 20, with starting values 8 and 6 that match MyWorkOption.
        /// Enter and Esc trigger OK and Cancel through AcceptButton and CancelButton. The combo
        /// items are added in the order that the index mappings depend on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionForm));
            this.chBox_Toolbar = new System.Windows.Forms.CheckBox();
            this.chBox_BirdEye = new System.Windows.Forms.CheckBox();
            this.chBox_Scale = new System.Windows.Forms.CheckBox();
            this.chBox_Arrow = new System.Windows.Forms.CheckBox();
            this.rbtn_xyh = new System.Windows.Forms.RadioButton();
            this.rbtn_dfm = new System.Windows.Forms.RadioButton();
            this.rbtn_degree = new System.Windows.Forms.RadioButton();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.btn_OK = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chbox_drawBar = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rbtn_DM = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.num_Snap = new System.Windows.Forms.NumericUpDown();
            this.chBox_Snap = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.chBox_ShowVertex = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.chbox_mousehovershowPro = new System.Windows.Forms.CheckBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.num_selectSense = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.cmbox_areaUnit = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cmbox_disUnit = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.mySeparatorLine6 = new QUADATIA_GIS_File.MySeparatorLine(this.components);
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.num_Snap)).BeginInit();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.num_selectSense)).BeginInit();
            this.groupBox5.SuspendLayout();
            this.SuspendLayout();
            // 
            // chBox_Toolbar
            // 
            resources.ApplyResources(this.chBox_Toolbar, "chBox_Toolbar");
            this.chBox_Toolbar.Checked = true;
            this.chBox_Toolbar.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chBox_Toolbar.Name = "chBox_Toolbar";
            this.chBox_Toolbar.UseVisualStyleBackColor = true;
            // 
            // chBox_BirdEye
            // 
            resources.ApplyResources(this.chBox_BirdEye, "chBox_BirdEye");
            this.chBox_BirdEye.Checked = true;
            this.chBox_BirdEye.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chBox_BirdEye.Name = "chBox_BirdEye";
            this.chBox_BirdEye.UseVisualStyleBackColor = true;
            // 
            // chBox_Scale
            // 
            resources.ApplyResources(this.chBox_Scale, "chBox_Scale");
            this.chBox_Scale.Checked = true;
            this.chBox_Scale.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chBox_Scale.Name = "chBox_Scale";
            this.chBox_Scale.UseVisualStyleBackColor = true;
            // 
            // chBox_Arrow
            // 
            resources.ApplyResources(this.chBox_Arrow, "chBox_Arrow");
            this.chBox_Arrow.Checked = true;
            this.chBox_Arrow.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chBox_Arrow.Name = "chBox_Arrow";
            this.chBox_Arrow.UseVisualStyleBackColor = true;
            // 
            // rbtn_xyh
            // 
            resources.ApplyResources(this.rbtn_xyh, "rbtn_xyh");
            this.rbtn_xyh.Name = "rbtn_xyh";
            this.rbtn_xyh.UseVisualStyleBackColor = true;
            // 
            // rbtn_dfm
            // 
            resources.ApplyResources(this.rbtn_dfm, "rbtn_dfm");
            this.rbtn_dfm.Checked = true;
            this.rbtn_dfm.Name = "rbtn_dfm";
            this.rbtn_dfm.TabStop = true;
            this.rbtn_dfm.UseVisualStyleBackColor = true;
            // 
            // rbtn_degree
            // 
            resources.ApplyResources(this.rbtn_degree, "rbtn_degree");
            this.rbtn_degree.Name = "rbtn_degree";
            this.rbtn_degree.UseVisualStyleBackColor = true;
            // 
            // btn_cancel
            // 
            resources.ApplyResources(this.btn_cancel, "btn_cancel");
            this.btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_cancel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.UseVisualStyleBackColor = true;
            this.btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
            // 
            // btn_OK
            // 
            resources.ApplyResources(this.btn_OK, "btn_OK");
            this.btn_OK.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.UseVisualStyleBackColor = true;
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chbox_drawBar);
            this.groupBox1.Controls.Add(this.chBox_Toolbar);
            this.groupBox1.Controls.Add(this.chBox_BirdEye);
            this.groupBox1.Controls.Add(this.chBox_Scale);
            this.groupBox1.Controls.Add(this.chBox_Arrow);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // chbox_drawBar
            // 
            resources.ApplyResources(this.chbox_drawBar, "chbox_drawBar");
            this.chbox_drawBar.Checked = true;
            this.chbox_drawBar.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbox_drawBar.Name = "chbox_drawBar";
            this.chbox_drawBar.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rbtn_DM);
            this.groupBox2.Controls.Add(this.rbtn_degree);
            this.groupBox2.Controls.Add(this.rbtn_dfm);
            this.groupBox2.Controls.Add(this.rbtn_xyh);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // rbtn_DM
            // 
            resources.ApplyResources(this.rbtn_DM, "rbtn_DM");
            this.rbtn_DM.Name = "rbtn_DM";
            this.rbtn_DM.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.num_Snap);
            this.groupBox3.Controls.Add(this.chBox_Snap);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.chBox_ShowVertex);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // num_Snap
            // 
            resources.ApplyResources(this.num_Snap, "num_Snap");
            this.num_Snap.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.num_Snap.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.num_Snap.Name = "num_Snap";
            this.num_Snap.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
            // 
            // chBox_Snap
            // 
            resources.ApplyResources(this.chBox_Snap, "chBox_Snap");
            this.chBox_Snap.Name = "chBox_Snap";
            this.chBox_Snap.UseVisualStyleBackColor = true;
            this.chBox_Snap.CheckedChanged += new System.EventHandler(this.chBox_Snap_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // chBox_ShowVertex
            // 
            resources.ApplyResources(this.chBox_ShowVertex, "chBox_ShowVertex");
            this.chBox_ShowVertex.Name = "chBox_ShowVertex";
            this.toolTip1.SetToolTip(this.chBox_ShowVertex, resources.GetString("chBox_ShowVertex.ToolTip"));
            this.chBox_ShowVertex.UseVisualStyleBackColor = true;
            this.chBox_ShowVertex.CheckedChanged += new System.EventHandler(this.chBox_Snap_CheckedChanged);
            // 
            // chbox_mousehovershowPro
            // 
            resources.ApplyResources(this.chbox_mousehovershowPro, "chbox_mousehovershowPro");
            this.chbox_mousehovershowPro.Checked = true;
            this.chbox_mousehovershowPro.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbox_mousehovershowPro.Name = "chbox_mousehovershowPro";
            this.toolTip1.SetToolTip(this.chbox_mousehovershowPro, resources.GetString("chbox_mousehovershowPro.ToolTip"));
            this.chbox_mousehovershowPro.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.num_selectSense);
            this.groupBox4.Controls.Add(this.label2);
            this.groupBox4.Controls.Add(this.chbox_mousehovershowPro);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // num_selectSense
            // 
            resources.ApplyResources(this.num_selectSense, "num_selectSense");
            this.num_selectSense.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.num_selectSense.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.num_selectSense.Name = "num_selectSense";
            this.num_selectSense.Value = new decimal(new int[] {
            6,
            0,
            0,
            0});
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.cmbox_areaUnit);
            this.groupBox5.Controls.Add(this.label4);
            this.groupBox5.Controls.Add(this.cmbox_disUnit);
            this.groupBox5.Controls.Add(this.label3);
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // cmbox_areaUnit
            // 
            this.cmbox_areaUnit.FormattingEnabled = true;
            this.cmbox_areaUnit.Items.AddRange(new object[] {
            resources.GetString("cmbox_areaUnit.Items"),
            resources.GetString("cmbox_areaUnit.Items1"),
            resources.GetString("cmbox_areaUnit.Items2"),
            resources.GetString("cmbox_areaUnit.Items3")});
            resources.ApplyResources(this.cmbox_areaUnit, "cmbox_areaUnit");
            this.cmbox_areaUnit.Name = "cmbox_areaUnit";
            this.cmbox_areaUnit.SelectedIndexChanged += new System.EventHandler(this.cmbox_areaUnit_SelectedIndexChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // cmbox_disUnit
            // 
            this.cmbox_disUnit.FormattingEnabled = true;
            this.cmbox_disUnit.Items.AddRange(new object[] {
            resources.GetString("cmbox_disUnit.Items"),
            resources.GetString("cmbox_disUnit.Items1"),
            resources.GetString("cmbox_disUnit.Items2"),
            resources.GetString("cmbox_disUnit.Items3"),
            resources.GetString("cmbox_disUnit.Items4")});
            resources.ApplyResources(this.cmbox_disUnit, "cmbox_disUnit");
            this.cmbox_disUnit.Name = "cmbox_disUnit";
            this.cmbox_disUnit.SelectedIndexChanged += new System.EventHandler(this.cmbox_disUnit_SelectedIndexChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // mySeparatorLine6
            // 
            resources.ApplyResources(this.mySeparatorLine6, "mySeparatorLine6");
            this.mySeparatorLine6.BeHorization = true;
            this.mySeparatorLine6.Name = "mySeparatorLine6";
            // 
            // OptionForm
            // 
            this.AcceptButton = this.btn_OK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.btn_cancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.mySeparatorLine6);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.btn_OK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "OptionForm";
            this.Load += new System.EventHandler(this.OptionForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.num_Snap)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.num_selectSense)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
