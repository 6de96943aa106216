using System.Drawing;
using System.Windows.Forms;

namespace SyveTra
{
    partial class TablesForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TablesForm));
            this.tc_Table = new Crownwood.Magic.Controls.TabControl();
            this.btn_find = new System.Windows.Forms.Button();
            this.btn_next = new System.Windows.Forms.Button();
            this.cbox_Field = new System.Windows.Forms.ComboBox();
            this.cbox_Table = new System.Windows.Forms.ComboBox();
            this.tbox_contein = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btn_option = new System.Windows.Forms.Button();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmi_big = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_up = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tc_Table
            // 
            this.tc_Table.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.tc_Table, "tc_Table");
            this.tc_Table.HideTabsMode = Crownwood.Magic.Controls.TabControl.HideTabsModes.ShowAlways;
            this.tc_Table.Name = "tc_Table";
            this.tc_Table.ShowArrows = true;
            this.tc_Table.SelectionChanged += new System.EventHandler(this.tc_Table_SelectionChanged);
            // 
            // btn_find
            // 
            this.btn_find.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(186, 210, 249);
            resources.ApplyResources(this.btn_find, "btn_find");
            this.btn_find.Name = "btn_find";
            this.btn_find.UseVisualStyleBackColor = true;
            this.btn_find.Click += new System.EventHandler(this.btn_find_Click);
            // 
            // btn_next
            // 
            this.btn_next.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(186, 210, 249);
            resources.ApplyResources(this.btn_next, "btn_next");
            this.btn_next.Name = "btn_next";
            this.btn_next.UseVisualStyleBackColor = true;
            this.btn_next.Click += new System.EventHandler(this.btn_next_Click);
            // 
            // cbox_Field
            // 
            this.cbox_Field.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbox_Field.FormattingEnabled = true;
            resources.ApplyResources(this.cbox_Field, "cbox_Field");
            this.cbox_Field.Name = "cbox_Field";
            // 
            // cbox_Table
            // 
            this.cbox_Table.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbox_Table.FormattingEnabled = true;
            resources.ApplyResources(this.cbox_Table, "cbox_Table");
            this.cbox_Table.Name = "cbox_Table";
            this.cbox_Table.SelectedIndexChanged += new System.EventHandler(this.cbox_Table_SelectedIndexChanged);
            // 
            // tbox_contein
            // 
            resources.ApplyResources(this.tbox_contein, "tbox_contein");
            this.tbox_contein.Name = "tbox_contein";
            this.tbox_contein.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbox_contein_KeyDown);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.FromArgb(186, 210, 249);
            this.panel1.Controls.Add(this.btn_option);
            this.panel1.Controls.Add(this.btn_find);
            this.panel1.Controls.Add(this.tbox_contein);
            this.panel1.Controls.Add(this.btn_next);
            this.panel1.Controls.Add(this.cbox_Table);
            this.panel1.Controls.Add(this.cbox_Field);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Name = "panel1";
            // 
            // btn_option
            // 
            this.btn_option.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(186, 210, 249);
            resources.ApplyResources(this.btn_option, "btn_option");
            this.btn_option.ForeColor = System.Drawing.Color.Blue;
            this.btn_option.Name = "btn_option";
            this.btn_option.UseVisualStyleBackColor = true;
            this.btn_option.Click += new System.EventHandler(this.btn_option_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmi_big,
            this.tsmi_up});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // tsmi_big
            // 
            this.tsmi_big.Name = "tsmi_big";
            resources.ApplyResources(this.tsmi_big, "tsmi_big");
            this.tsmi_big.Click += new System.EventHandler(this.tsmi_Click);
            // 
            // tsmi_up
            // 
            this.tsmi_up.Name = "tsmi_up";
            resources.ApplyResources(this.tsmi_up, "tsmi_up");
            this.tsmi_up.Click += new System.EventHandler(this.tsmi_Click);
            // 
            // TablesForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tc_Table);
            this.Controls.Add(this.panel1);
            this.Name = "TablesForm";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public Crownwood.Magic.Controls.TabControl tc_Table;
        private System.Windows.Forms.TextBox tbox_contein;
        private System.Windows.Forms.ComboBox cbox_Field;
        private System.Windows.Forms.ComboBox cbox_Table;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btn_next;
        private System.Windows.Forms.Button btn_find;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.Button btn_option;
        private System.Windows.Forms.ToolStripMenuItem tsmi_big;
        private System.Windows.Forms.ToolStripMenuItem tsmi_up;
    }
}
