using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace SyveTra{
	public class LayerCtrlForm : System.Windows.Forms.Form
	{
		#region Windows 窗体设计器生成的代码
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		/// 
		private System.ComponentModel.IContainer components;
		private Label label1;
		private PictureBox pbox_preview;
		private Button btn_cancel;
		
		private Button btn_ok;
		
		private ColumnHeader columnHeader5;
		private ColumnHeader columnHeader6;
		
		private ColumnHeader columnHeader8;
		private ImageList imageList1;
		private Label label2;
		private GroupBox groupBox1;
		private ToolTip toolTip1;
		private Button btn_remove;

		private Button btn_Add;
		private DataGridView dgv_lyr;
		private DataGridViewImageColumn column_shapeType;
		private DataGridViewTextBoxColumn Column_LyrName;
		private DataGridViewCheckBoxColumn Column_visiable;
		private DataGridViewCheckBoxColumn Column_editable;
		private DataGridViewCheckBoxColumn Column_Selectable;
		private DataGridViewComboBoxColumn Column_Mark;
		private Button btn_visiable;
		private Button btn_selectable;
		private Label label3;
		private DataGridViewComboBoxColumn dataGridViewComboBoxColumn1;
		private Button btn_new;
		private QUADATIA.ComponentsForm.Dictionary.MyMoveButton btn_top;
		private QUADATIA.ComponentsForm.Dictionary.MyMoveButton btn_bottom;
		private QUADATIA.ComponentsForm.Dictionary.MyMoveButton btn_down;
		private QUADATIA.ComponentsForm.Dictionary.MyMoveButton btn_up;
		private Label label4;
		private TextBox tbox_find;
		private Button btn_Find;

		/// <summary> Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            if (previewImg != null) previewImg.Dispose();
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayerCtrlForm));
            this.label1 = new System.Windows.Forms.Label();
            this.pbox_preview = new System.Windows.Forms.PictureBox();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.btn_ok = new System.Windows.Forms.Button();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btn_remove = new System.Windows.Forms.Button();
            this.btn_Add = new System.Windows.Forms.Button();
            this.btn_visiable = new System.Windows.Forms.Button();
            this.btn_selectable = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.btn_new = new System.Windows.Forms.Button();
            this.btn_top = new QUADATIA.ComponentsForm.Dictionary.MyMoveButton();
            this.btn_bottom = new QUADATIA.ComponentsForm.Dictionary.MyMoveButton();
            this.btn_down = new QUADATIA.ComponentsForm.Dictionary.MyMoveButton();
            this.btn_up = new QUADATIA.ComponentsForm.Dictionary.MyMoveButton();
            this.btn_Find = new System.Windows.Forms.Button();
            this.dgv_lyr = new System.Windows.Forms.DataGridView();
            this.column_shapeType = new System.Windows.Forms.DataGridViewImageColumn();
            this.Column_LyrName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_visiable = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Column_editable = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Column_Selectable = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Column_Mark = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.label4 = new System.Windows.Forms.Label();
            this.tbox_find = new System.Windows.Forms.TextBox();
            this.dataGridViewComboBoxColumn1 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.pbox_preview)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_lyr)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            this.toolTip1.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // pbox_preview
            // 
            this.pbox_preview.AccessibleDescription = null;
            this.pbox_preview.AccessibleName = null;
            resources.ApplyResources(this.pbox_preview, "pbox_preview");
            this.pbox_preview.BackgroundImage = null;
            this.pbox_preview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbox_preview.Font = null;
            this.pbox_preview.ImageLocation = null;
            this.pbox_preview.Name = "pbox_preview";
            this.pbox_preview.TabStop = false;
            this.toolTip1.SetToolTip(this.pbox_preview, resources.GetString("pbox_preview.ToolTip"));
            this.pbox_preview.Click += new System.EventHandler(this.pbox_preview_Click);
            // 
            // btn_cancel
            // 
            this.btn_cancel.AccessibleDescription = null;
            this.btn_cancel.AccessibleName = null;
            resources.ApplyResources(this.btn_cancel, "btn_cancel");
            this.btn_cancel.BackgroundImage = null;
            this.btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_cancel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((byte)(128)), ((byte)(128)), ((byte)(255)));
            this.btn_cancel.Name = "btn_cancel";
            this.toolTip1.SetToolTip(this.btn_cancel, resources.GetString("btn_cancel.ToolTip"));
            this.btn_cancel.UseVisualStyleBackColor = true;
            this.btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
            // 
            // btn_ok
            // 
            this.btn_ok.AccessibleDescription = null;
            this.btn_ok.AccessibleName = null;
            resources.ApplyResources(this.btn_ok, "btn_ok");
            this.btn_ok.BackgroundImage = null;
            this.btn_ok.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((byte)(128)), ((byte)(128)), ((byte)(255)));
            this.btn_ok.Name = "btn_ok";
            this.toolTip1.SetToolTip(this.btn_ok, resources.GetString("btn_ok.ToolTip"));
            this.btn_ok.UseVisualStyleBackColor = true;
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // columnHeader5
            // 
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            // 
            // columnHeader6
            // 
            resources.ApplyResources(this.columnHeader6, "columnHeader6");
            // 
            // columnHeader8
            // 
            resources.ApplyResources(this.columnHeader8, "columnHeader8");
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imageList1, "imageList1");
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((byte)(192)), ((byte)(0)), ((byte)(0)));
            this.label2.Name = "label2";
            this.toolTip1.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
            // 
            // groupBox1
            // 
            this.groupBox1.AccessibleDescription = null;
            this.groupBox1.AccessibleName = null;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackgroundImage = null;
            this.groupBox1.Controls.Add(this.pbox_preview);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Font = null;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            this.toolTip1.SetToolTip(this.groupBox1, resources.GetString("groupBox1.ToolTip"));
            // 
            // btn_remove
            // 
            this.btn_remove.AccessibleDescription = null;
            this.btn_remove.AccessibleName = null;
            resources.ApplyResources(this.btn_remove, "btn_remove");
            this.btn_remove.BackgroundImage = null;
            this.btn_remove.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(128)), ((byte)(0)));
            this.btn_remove.Name = "btn_remove";
            this.toolTip1.SetToolTip(this.btn_remove, resources.GetString("btn_remove.ToolTip"));
            this.btn_remove.UseVisualStyleBackColor = true;
            this.btn_remove.Click += new System.EventHandler(this.btn_remove_Click);
            // 
            // btn_Add
            // 
            this.btn_Add.AccessibleDescription = null;
            this.btn_Add.AccessibleName = null;
            resources.ApplyResources(this.btn_Add, "btn_Add");
            this.btn_Add.BackgroundImage = null;
            this.btn_Add.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(128)), ((byte)(0)));
            this.btn_Add.Name = "btn_Add";
            this.toolTip1.SetToolTip(this.btn_Add, resources.GetString("btn_Add.ToolTip"));
            this.btn_Add.UseVisualStyleBackColor = true;
            this.btn_Add.Click += new System.EventHandler(this.btn_Add_Click);
            // 
            // btn_visiable
            // 
            this.btn_visiable.AccessibleDescription = null;
            this.btn_visiable.AccessibleName = null;
            resources.ApplyResources(this.btn_visiable, "btn_visiable");
            this.btn_visiable.BackColor = System.Drawing.SystemColors.Control;
            this.btn_visiable.BackgroundImage = null;
            this.btn_visiable.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.btn_visiable.Font = null;
            this.btn_visiable.Image = global::SyveTra.Properties.Resources.visiable;
            this.btn_visiable.Name = "btn_visiable";
            this.toolTip1.SetToolTip(this.btn_visiable, resources.GetString("btn_visiable.ToolTip"));
            this.btn_visiable.UseVisualStyleBackColor = false;
            this.btn_visiable.Click += new System.EventHandler(this.btn_visiable_Click);
            // 
            // btn_selectable
            // 
            this.btn_selectable.AccessibleDescription = null;
            this.btn_selectable.AccessibleName = null;
            resources.ApplyResources(this.btn_selectable, "btn_selectable");
            this.btn_selectable.BackColor = System.Drawing.SystemColors.Control;
            this.btn_selectable.BackgroundImage = null;
            this.btn_selectable.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.btn_selectable.Font = null;
            this.btn_selectable.Image = global::SyveTra.Properties.Resources.selectable;
            this.btn_selectable.Name = "btn_selectable";
            this.toolTip1.SetToolTip(this.btn_selectable, resources.GetString("btn_selectable.ToolTip"));
            this.btn_selectable.UseVisualStyleBackColor = false;
            this.btn_selectable.Click += new System.EventHandler(this.btn_selectable_Click);
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.SystemColors.Control;
            this.label3.Font = null;
            this.label3.Image = global::SyveTra.Properties.Resources.editable;
            this.label3.Name = "label3";
            this.toolTip1.SetToolTip(this.label3, resources.GetString("label3.ToolTip"));
            // 
            // btn_new
            // 
            this.btn_new.AccessibleDescription = null;
            this.btn_new.AccessibleName = null;
            resources.ApplyResources(this.btn_new, "btn_new");
            this.btn_new.BackgroundImage = null;
            this.btn_new.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(128)), ((byte)(0)));
            this.btn_new.Name = "btn_new";
            this.toolTip1.SetToolTip(this.btn_new, resources.GetString("btn_new.ToolTip"));
            this.btn_new.UseVisualStyleBackColor = true;
            this.btn_new.Click += new System.EventHandler(this.btn_new_Click);
            // 
            // btn_top
            // 
            this.btn_top.AccessibleDescription = null;
            this.btn_top.AccessibleName = null;
            resources.ApplyResources(this.btn_top, "btn_top");
            this.btn_top.BackgroundImage = null;
            this.btn_top.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(128)), ((byte)(0)));
            this.btn_top.Font = null;
            this.btn_top.MinimumSize = new System.Drawing.Size(9, 9);
            this.btn_top.MyStyle = QUADATIA.ComponentsForm.Dictionary.MyMoveButton.Style.Top;
            this.btn_top.Name = "btn_top";
            this.toolTip1.SetToolTip(this.btn_top, resources.GetString("btn_top.ToolTip"));
            this.btn_top.UseVisualStyleBackColor = true;
            this.btn_top.Click += new System.EventHandler(this.btn_top_Click);
            // 
            // btn_bottom
            // 
            this.btn_bottom.AccessibleDescription = null;
            this.btn_bottom.AccessibleName = null;
            resources.ApplyResources(this.btn_bottom, "btn_bottom");
            this.btn_bottom.BackgroundImage = null;
            this.btn_bottom.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(128)), ((byte)(0)));
            this.btn_bottom.Font = null;
            this.btn_bottom.MinimumSize = new System.Drawing.Size(9, 9);
            this.btn_bottom.MyStyle = QUADATIA.ComponentsForm.Dictionary.MyMoveButton.Style.Bottom;
            this.btn_bottom.Name = "btn_bottom";
            this.toolTip1.SetToolTip(this.btn_bottom, resources.GetString("btn_bottom.ToolTip"));
            this.btn_bottom.UseVisualStyleBackColor = true;
            this.btn_bottom.Click += new System.EventHandler(this.btn_bottom_Click);
            // 
            // btn_down
            // 
            this.btn_down.AccessibleDescription = null;
            this.btn_down.AccessibleName = null;
            resources.ApplyResources(this.btn_down, "btn_down");
            this.btn_down.BackgroundImage = null;
            this.btn_down.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(128)), ((byte)(0)));
            this.btn_down.Font = null;
            this.btn_down.MinimumSize = new System.Drawing.Size(9, 9);
            this.btn_down.MyStyle = QUADATIA.ComponentsForm.Dictionary.MyMoveButton.Style.Down;
            this.btn_down.Name = "btn_down";
            this.toolTip1.SetToolTip(this.btn_down, resources.GetString("btn_down.ToolTip"));
            this.btn_down.UseVisualStyleBackColor = true;
            this.btn_down.Click += new System.EventHandler(this.btn_down_Click);
            // 
            // btn_up
            // 
            this.btn_up.AccessibleDescription = null;
            this.btn_up.AccessibleName = null;
            resources.ApplyResources(this.btn_up, "btn_up");
            this.btn_up.BackgroundImage = null;
            this.btn_up.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(128)), ((byte)(0)));
            this.btn_up.Font = null;
            this.btn_up.MinimumSize = new System.Drawing.Size(9, 9);
            this.btn_up.MyStyle = QUADATIA.ComponentsForm.Dictionary.MyMoveButton.Style.Up;
            this.btn_up.Name = "btn_up";
            this.toolTip1.SetToolTip(this.btn_up, resources.GetString("btn_up.ToolTip"));
            this.btn_up.UseVisualStyleBackColor = true;
            this.btn_up.Click += new System.EventHandler(this.btn_up_Click);
            // 
            // btn_Find
            // 
            this.btn_Find.AccessibleDescription = null;
            this.btn_Find.AccessibleName = null;
            resources.ApplyResources(this.btn_Find, "btn_Find");
            this.btn_Find.BackgroundImage = null;
            this.btn_Find.Font = null;
            this.btn_Find.Name = "btn_Find";
            this.toolTip1.SetToolTip(this.btn_Find, resources.GetString("btn_Find.ToolTip"));
            this.btn_Find.UseVisualStyleBackColor = true;
            this.btn_Find.Click += new System.EventHandler(this.btn_Find_Click);
            // 
            // dgv_lyr
            // 
            this.dgv_lyr.AccessibleDescription = null;
            this.dgv_lyr.AccessibleName = null;
            this.dgv_lyr.AllowUserToAddRows = false;
            this.dgv_lyr.AllowUserToDeleteRows = false;
            this.dgv_lyr.AllowUserToResizeColumns = false;
            this.dgv_lyr.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dgv_lyr, "dgv_lyr");
            this.dgv_lyr.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgv_lyr.BackgroundImage = null;
            this.dgv_lyr.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_lyr.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.column_shapeType,
            this.Column_LyrName,
            this.Column_visiable,
            this.Column_editable,
            this.Column_Selectable,
            this.Column_Mark});
            this.dgv_lyr.Font = null;
            this.dgv_lyr.MultiSelect = false;
            this.dgv_lyr.Name = "dgv_lyr";
            this.dgv_lyr.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dgv_lyr.RowHeadersVisible = false;
            this.dgv_lyr.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgv_lyr.RowTemplate.Height = 23;
            this.dgv_lyr.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.toolTip1.SetToolTip(this.dgv_lyr, resources.GetString("dgv_lyr.ToolTip"));
            this.dgv_lyr.SelectionChanged += new System.EventHandler(this.dgv_lyr_SelectionChanged);
            this.dgv_lyr.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_lyr_CellContentClick);
            // 
            // column_shapeType
            // 
            resources.ApplyResources(this.column_shapeType, "column_shapeType");
            this.column_shapeType.Name = "column_shapeType";
            this.column_shapeType.ReadOnly = true;
            this.column_shapeType.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // Column_LyrName
            // 
            resources.ApplyResources(this.Column_LyrName, "Column_LyrName");
            this.Column_LyrName.Name = "Column_LyrName";
            this.Column_LyrName.ReadOnly = true;
            this.Column_LyrName.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Column_LyrName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column_visiable
            // 
            resources.ApplyResources(this.Column_visiable, "Column_visiable");
            this.Column_visiable.Name = "Column_visiable";
            this.Column_visiable.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // Column_editable
            // 
            resources.ApplyResources(this.Column_editable, "Column_editable");
            this.Column_editable.Name = "Column_editable";
            this.Column_editable.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // Column_Selectable
            // 
            resources.ApplyResources(this.Column_Selectable, "Column_Selectable");
            this.Column_Selectable.Name = "Column_Selectable";
            this.Column_Selectable.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // Column_Mark
            // 
            this.Column_Mark.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            resources.ApplyResources(this.Column_Mark, "Column_Mark");
            this.Column_Mark.MaxDropDownItems = 100;
            this.Column_Mark.Name = "Column_Mark";
            this.Column_Mark.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // label4
            // 
            this.label4.AccessibleDescription = null;
            this.label4.AccessibleName = null;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Font = null;
            this.label4.Name = "label4";
            this.toolTip1.SetToolTip(this.label4, resources.GetString("label4.ToolTip"));
            // 
            // tbox_find
            // 
            this.tbox_find.AccessibleDescription = null;
            this.tbox_find.AccessibleName = null;
            resources.ApplyResources(this.tbox_find, "tbox_find");
            this.tbox_find.BackgroundImage = null;
            this.tbox_find.Font = null;
            this.tbox_find.Name = "tbox_find";
            this.toolTip1.SetToolTip(this.tbox_find, resources.GetString("tbox_find.ToolTip"));
            this.tbox_find.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbox_find_KeyDown);
            // 
            // dataGridViewComboBoxColumn1
            // 
            this.dataGridViewComboBoxColumn1.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            resources.ApplyResources(this.dataGridViewComboBoxColumn1, "dataGridViewComboBoxColumn1");
            this.dataGridViewComboBoxColumn1.MaxDropDownItems = 100;
            this.dataGridViewComboBoxColumn1.Name = "dataGridViewComboBoxColumn1";
            this.dataGridViewComboBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // LayerCtrlForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImage = null;
            this.Controls.Add(this.btn_Find);
            this.Controls.Add(this.tbox_find);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.btn_top);
            this.Controls.Add(this.btn_bottom);
            this.Controls.Add(this.btn_down);
            this.Controls.Add(this.btn_up);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btn_selectable);
            this.Controls.Add(this.btn_visiable);
            this.Controls.Add(this.dgv_lyr);
            this.Controls.Add(this.btn_new);
            this.Controls.Add(this.btn_Add);
            this.Controls.Add(this.btn_remove);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.btn_ok);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = null;
            this.Name = "LayerCtrlForm";
            this.ShowInTaskbar = false;
            this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
            ((System.ComponentModel.ISupportInitialize)(this.pbox_preview)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_lyr)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
		#endregion

		#region 变量
		Image previewImg;//该图形用于显示预览图片
		bool isChanged = false;//该变量用于判断是否有了改变
		List<QUADATIA.GIS.ShowStyle> m_ShowStyles = new List<QUADATIA.GIS.ShowStyle>();//当前图层信息
		List<QUADATIA.GIS.ShowStyle> m_TmpStyles = new List<QUADATIA.GIS.ShowStyle>();//临时图层信息
		List<string> m_AddFiles=new List<string>();//存储从外部添加的图层的路径
		bool bSelectAll=true;//是否可选状态设置为"全部可选"
		bool bVisiableAll=true;//是否可见状态设置为"全部可见"
        bool bCanChangeCellValue = true;//当设置DataGridView的值时应该设置为false，然后设置为true

        public string prjPath = "";//当前项目的路径
		#endregion

		public LayerCtrlForm()
		{
			InitializeComponent();
			previewImg = new Bitmap(pbox_preview.Width, pbox_preview.Height);
		}

		#region 属性函数
		/// <summary>
		/// 返回对话框产生的添加图层的路径 
		/// </summary>
		public List<string> AddFiles
		{
			get{return m_AddFiles;}
		}
        public bool IsChanged
        {
            get { return isChanged; }
        }
		/// <summary>
		/// 当前图层显示设置信息的类
        /// 必须在set属性函数之前配置LayerName,ShapeType,Visiable,Selectable,Editable,FileType
		/// </summary>
		public List<QUADATIA.GIS.ShowStyle> ShowStyles
		{
			get{return m_ShowStyles;}
			set
			{
				int i;
				for(i=0;i<value.Count;i++)
				{
					m_ShowStyles.Add(new QUADATIA.GIS.ShowStyle(value[i]));
					m_TmpStyles.Add(new QUADATIA.GIS.ShowStyle(value[i]));
				}
				SetLV();
			}
		}
		#endregion


		#region 将图层显示信息配置到DataGridView中
		/// <summary>
		/// 将图层显示信息配置到DataGridView中
		/// </summary>
		private void SetLV()
		{
            dgv_lyr.Rows.Clear();
            bCanChangeCellValue = false;

            int index = 0;
			foreach(QUADATIA.GIS.ShowStyle ss in m_ShowStyles)
			{
                dgv_lyr.Rows.Add();
                dgv_lyr.Rows[index].Cells[0].Value = St2Image(ss.ShapeType);
                dgv_lyr.Rows[index].Cells[1].Value = ss.LayerName;
                dgv_lyr.Rows[index].Cells[2].Value = ss.Visiable;
                dgv_lyr.Rows[index].Cells[3].Value = ss.Editable;
                dgv_lyr.Rows[index].Cells[4].Value = ss.Selectable;
                if (ss.FieldNames != null)
                {
                    ((DataGridViewComboBoxCell)dgv_lyr.Rows[index].Cells[5]).Items.Add(Properties.Resources.Str_CBoxNoMark);
                    ((DataGridViewComboBoxCell)dgv_lyr.Rows[index].Cells[5]).Items.AddRange(ss.FieldNames.ToArray());
                    if (ss.MarkFieldIndex == 255)
                        dgv_lyr.Rows[index].Cells[5].Value = Properties.Resources.Str_CBoxNoMark;
                    else
                        dgv_lyr.Rows[index].Cells[5].Value = ss.FieldNames[ss.MarkFieldIndex];
                }
                index++;
			}

            if (dgv_lyr.Rows.Count != 0)
            {
                dgv_lyr.Rows[0].Selected = true;
                dgv_lyr_SelectionChanged(new Object(), new EventArgs());
            }
			bCanChangeCellValue=true;
		}
		#endregion
		#region 获取几何类型
		private string ST2String(ZenroLor.ShapeType st)
		{
			if(st==ZenroLor.ShapeType.Dot) return SyveTra.Properties.Resources.Str_ShapeType_Point;
			else if(st==ZenroLor.ShapeType.Polyline) return SyveTra.Properties.Resources.Str_ShapeType_Line;
			else if(st==ZenroLor.ShapeType.Polygon) return SyveTra.Properties.Resources.Str_ShapeType_Area;
			else if(st==ZenroLor.ShapeType.Text) return SyveTra.Properties.Resources.Str_ShapeType_Text;
			else return SyveTra.Properties.Resources.Str_ShapeType_Image;
		}
		#endregion

        private Image St2Image(ZenroLor.ShapeType st)
        {
            if (st == ZenroLor.ShapeType.Dot) return Properties.Resources.tool_AddPoint1;
            else if (st == ZenroLor.ShapeType.Polyline) return Properties.Resources.tool_AddPolyline;
            else if (st == ZenroLor.ShapeType.Polygon) return Properties.Resources.tool_AddPolygon;
            else return Properties.Resources.grid;
        }

		#region 将选中行移动至最上端
		private void btn_top_Click(object sender, System.EventArgs e)
		{
			if(dgv_lyr.SelectedRows.Count==0) return;
            int srcIndex = dgv_lyr.SelectedRows[0].Index;
			
			m_ShowStyles[srcIndex].LayerIndex=0;
            for (int i = 0; i < srcIndex; i++) m_ShowStyles[i].LayerIndex++;

			SortShowLayer();

            DataGridViewRow selectedRow = dgv_lyr.SelectedRows[0];
            dgv_lyr.Rows.RemoveAt(srcIndex);
            dgv_lyr.Rows.Insert(0, selectedRow);
            dgv_lyr.Rows[0].Selected = true;
			isChanged=true;
		}
		#endregion
		#region 将选中行往上移动一位
		private void btn_up_Click(object sender, System.EventArgs e)
		{
			//取当前选中行的索引
			if(dgv_lyr.SelectedRows.Count==0) return;
            int srcIndex = dgv_lyr.SelectedRows[0].Index;
			m_ShowStyles[srcIndex].LayerIndex--;
			m_ShowStyles[srcIndex-1].LayerIndex++;
			SortShowLayer();

            DataGridViewRow selectedRow = dgv_lyr.SelectedRows[0];
            dgv_lyr.Rows.RemoveAt(srcIndex);
            dgv_lyr.Rows.Insert(srcIndex - 1, selectedRow);
            dgv_lyr.Focus();
            dgv_lyr.Rows[srcIndex - 1].Selected = true;
			isChanged=true;
		}
		#endregion
		#region 将选中行往下移动一位
		private void btn_down_Click(object sender, System.EventArgs e)
		{
			//取当前选中行的索引
			if(dgv_lyr.SelectedRows.Count==0) return;
			int srcIndex = dgv_lyr.SelectedRows[0].Index;
			m_ShowStyles[srcIndex].LayerIndex++;
			m_ShowStyles[srcIndex+1].LayerIndex--;
			SortShowLayer();

            DataGridViewRow selectedRow = dgv_lyr.SelectedRows[0];
            dgv_lyr.Rows.RemoveAt(srcIndex);
            dgv_lyr.Rows.Insert(srcIndex + 1, selectedRow);
            dgv_lyr.Focus();
            dgv_lyr.Rows[srcIndex + 1].Selected = true;
			isChanged=true;
		}
		#endregion
		#region 将选中行移动至最下端
		private void btn_bottom_Click(object sender, System.EventArgs e)
		{
			//取当前选中行的索引
			if(dgv_lyr.SelectedRows.Count==0) return;
            int srcIndex = dgv_lyr.SelectedRows[0].Index;
			m_ShowStyles[srcIndex].LayerIndex =(byte)(m_ShowStyles.Count-1);
			for(int i=srcIndex+1;i<m_ShowStyles.Count;i++)
				m_ShowStyles[i].LayerIndex--;

			SortShowLayer();

            DataGridViewRow selectedRow = dgv_lyr.SelectedRows[0];
            dgv_lyr.Rows.RemoveAt(srcIndex);
            dgv_lyr.Rows.Add(selectedRow);
            dgv_lyr.Focus();
            dgv_lyr.Rows[dgv_lyr.Rows.Count - 1].Selected = true;
			isChanged=true;
		}
		#endregion

		#region 添加选定的图层
		private void btn_Add_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog openDlg = new OpenFileDialog(); 
            openDlg.Filter = SyveTra.Properties.Resources.Str_AllFilter;
			openDlg.Title = SyveTra.Properties.Resources.Str_AddLayer;
			openDlg.Multiselect=true;//可以多选
			openDlg.FileName="";
			if(openDlg.ShowDialog() != DialogResult.Cancel)
			{
				isChanged=true;
				//判断是否已经存在图层名
				foreach(string s in openDlg.FileNames)
				{
					if(!m_AddFiles.Contains(s))
					{
						//判断是否存在图层名已经存在
						bool b=false;
						foreach(QUADATIA.GIS.ShowStyle ss in m_ShowStyles)
						{
							if(ss.LayerName==System.IO.Path.GetFileNameWithoutExtension(s))
							{
                                System.Windows.Forms.MessageBox.Show(Properties.Resources.Msg_ExitLayer + ":" + ss.LayerName);
								b=true;break;
							}
						}
						if(b==false)
						{
							//判断当前项目是否已经包括了该图层
							foreach(QUADATIA.GIS.ShowStyle ss in m_TmpStyles)
							{
								if(ss.LayerFullPath==s)
								{
									if(GridImageData.IsImageFile(s))
									{
										m_ShowStyles.Add(new QUADATIA.GIS.ShowStyle(ss));
										m_ShowStyles[m_ShowStyles.Count-1].LayerIndex=(byte)(m_ShowStyles.Count-1);
									}
									else
									{
										for (int i = 0; i < m_ShowStyles.Count; i++) m_ShowStyles[i].LayerIndex++;
										m_ShowStyles.Insert(0,new QUADATIA.GIS.ShowStyle(ss));
										m_ShowStyles[0].LayerIndex=0;
									}
									
									b=true;break;
								}
							}
							//当该文件不在本项目列表中时，需要打开这个文件以获得它的信息
							if(b==false)
							{
                                if (GridImageData.IsImageFile(s))
                                {
                                    GridImageData gif = new GridImageData();
                                    if (!gif.OpenFile(s))
                                    {
                                        continue;
                                    }
                                    gif.Dispose();
                                    QUADATIA.GIS.ShowStyle ss = new QUADATIA.GIS.ShowStyle(QUADATIA.GIS.MyDateStyle.MD_IMAGE);
                                    ss.LayerName = System.IO.Path.GetFileNameWithoutExtension(s);
                                    ss.LayerIndex = (byte)m_ShowStyles.Count;
                                    ss.Visiable = true;
                                    ss.Editable = false;
                                    ss.Selectable = false;
                                    m_ShowStyles.Add(ss);
                                }
                                else
                                {
                                    ZenroLor.VectorLayer vectorLay = new ZenroLor.VectorLayer();
                                    vectorLay.OpenFile(s);
                                    QUADATIA.GIS.ShowStyle ss = new QUADATIA.GIS.ShowStyle(QUADATIA.GIS.MyDateStyle.MD_VECTOR);
                                    ss.LayerName = System.IO.Path.GetFileNameWithoutExtension(s);
                                    ss.LayerIndex = 0;
                                    ss.Sign = new QUADATIA.GIS.XSign();
                                    ss.Visiable = true;
                                    ss.Selectable = true;
                                    ss.Editable = false;
                                    ss.FieldNames = vectorLay.FieldName;
                                    ss.ShapeType = vectorLay.ShapeType;
                                    ss.FileType = vectorLay.LayerType;
                                    for (int i = 0; i < m_ShowStyles.Count; i++) m_ShowStyles[i].LayerIndex++;
                                    m_ShowStyles.Insert(0, ss);
                                    vectorLay.Close();
                                }
								m_AddFiles.Add(s);
							}
						}
					}
				}
				SetLV();
			}
		}
		#endregion

		#region 删除当前图层
		private void btn_remove_Click(object sender, System.EventArgs e)
		{
			if(dgv_lyr.Rows.Count>0)
			{
                int srcIndex = dgv_lyr.SelectedRows[0].Index;
				// A layer added in this dialog is not opened after all.
				m_AddFiles.RemoveAll(f => System.IO.Path.GetFileNameWithoutExtension(f) == m_ShowStyles[srcIndex].LayerName);
				for(int i=srcIndex+1;i<m_ShowStyles.Count;i++) m_ShowStyles[i].LayerIndex--;
				m_ShowStyles.RemoveAt(srcIndex);
                dgv_lyr.Rows.RemoveAt(srcIndex);
                if (dgv_lyr.Rows.Count > 0)
                    if (srcIndex >= dgv_lyr.Rows.Count)
                        dgv_lyr.Rows[srcIndex - 1].Selected = true;
                    else
                        dgv_lyr.Rows[srcIndex].Selected = true;
				isChanged=true;
			}
		}
		#endregion

		#region 根据ShowStyle的LayerIndex属性对其排序
		private void SortShowLayer()
		{
			List<QUADATIA.GIS.ShowStyle> lst=new List<QUADATIA.GIS.ShowStyle>();
			for(int i=0;i<m_ShowStyles.Count;i++)
			{
				for(int j=0;j<m_ShowStyles.Count;j++)
				{
					if(m_ShowStyles[j].LayerIndex==i)
					{
						lst.Add(m_ShowStyles[j]);
						break;
					}
				}
			}
			 m_ShowStyles=lst;
		}
		#endregion

		#region 单击预览图修改该图层的Sign属性
		private void pbox_preview_Click(object sender, System.EventArgs e)
		{
            if (dgv_lyr.SelectedRows.Count == 0) return;
            if (m_ShowStyles[dgv_lyr.SelectedRows[0].Index].DateStyle == QUADATIA.GIS.MyDateStyle.MD_IMAGE) return;//如果是栅格则不能修改

            QUADATIA.GIS.XSign tmpGSign=new QUADATIA.GIS.XSign(m_ShowStyles[dgv_lyr.SelectedRows[0].Index].Sign);
            ZenroLor.ShapeType tmpST=m_ShowStyles[dgv_lyr.SelectedRows[0].Index].ShapeType;
			QUADATIA.ComponentsForm.SymbolForm frm=new QUADATIA.ComponentsForm.SymbolForm(tmpGSign, tmpST);
			if(frm.ShowDialog()!= DialogResult.Cancel)//确定跳出就将类型重绘
			{
				m_ShowStyles[dgv_lyr.SelectedRows[0].Index].Sign=frm.Sign;
				ShowPreview(m_ShowStyles[dgv_lyr.SelectedRows[0].Index]);//重新绘图
				isChanged=true;
			}
		}
		#endregion
        #region 绘制符号风格图
        private void ShowPreview(QUADATIA.GIS.ShowStyle ss)
        {
            Graphics g = Graphics.FromImage(previewImg);
            g.Clear(Color.White);
            if (ss.ShapeType == ZenroLor.ShapeType.Dot)
                QUADATIA.GIS.DrawSymbol.ShowPointSymbol(g, ss.Sign, pbox_preview.ClientRectangle);//绘制点符号
            else if (ss.ShapeType == ZenroLor.ShapeType.Polyline)
                QUADATIA.GIS.DrawSymbol.ShowLineStyle(g, ss.Sign, pbox_preview.ClientRectangle);//绘制线符号
            else if (ss.ShapeType == ZenroLor.ShapeType.Polygon)
                QUADATIA.GIS.DrawSymbol.ShowAreaStyle(g, ss.Sign, pbox_preview.ClientRectangle);//绘制面符号
            pbox_preview.BackgroundImage = previewImg;
            pbox_preview.Refresh();
            g.Dispose();
        }
        #endregion

		#region 按下OK按钮
		private void btn_ok_Click(object sender, System.EventArgs e)
		{
			SetState();
			SetMark();
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
        #endregion

        #region 应用显示状态
        private void SetState()
		{
			for(int i=0;i<dgv_lyr.Rows.Count;i++)
			{
                m_ShowStyles[i].Visiable = (bool)dgv_lyr.Rows[i].Cells[2].Value;
                m_ShowStyles[i].Editable = (bool)dgv_lyr.Rows[i].Cells[3].Value;
                m_ShowStyles[i].Selectable = (bool)dgv_lyr.Rows[i].Cells[4].Value;
			}
		}
        #endregion
        #region 配置掩码
        /// <summary>
		/// 配置掩码
		/// </summary>
		private void SetMark()
		{
			bool b=false;
			for(int i=0;i<dgv_lyr.Rows.Count;i++)
			{
                b = false;
                if (m_ShowStyles[i].FieldNames != null)
                {
                    for (int j = 0; j < m_ShowStyles[i].FieldNames.Count; j++)
                        if (m_ShowStyles[i].FieldNames[j] == dgv_lyr.Rows[i].Cells[5].Value.ToString())
                        {
                            b = true;
                            if (m_ShowStyles[i].MarkFieldIndex == j) break;

                            m_ShowStyles[i].MarkFieldIndex = (byte)j;
                            isChanged = true;
                            break;
                        }
                    if (b == false)
                    {
                        if (m_ShowStyles[i].MarkFieldIndex != 255)
                            isChanged = true;

                        m_ShowStyles[i].MarkFieldIndex = 255;
                    }
                }
			}
		}
		#endregion

		#region 按了取消按钮，关闭对话框
		private void btn_cancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
        #endregion

		#region 改写窗口事件，忽略双击标题栏
		protected override void WndProc(ref Message m)
		{
			//双击标题栏不做处理
			if(m.Msg==0xA3)
				return;
			base.WndProc (ref m);
		}
		#endregion

		#region 当选择行改变时处理一些事件
		private void dgv_lyr_SelectionChanged(object sender, System.EventArgs e)
		{
            if (dgv_lyr.SelectedRows.Count != 0)
            {
                int index = dgv_lyr.SelectedRows[0].Index;

                if (index == 0 && dgv_lyr.Rows.Count != 1)
                {
                    btn_top.Enabled = false;
                    btn_up.Enabled = false;
                    btn_down.Enabled = true;
                    btn_bottom.Enabled = true;
                }
                else if (index > 0 && index < dgv_lyr.Rows.Count - 1)
                {
                    btn_top.Enabled = true;
                    btn_up.Enabled = true;
                    btn_down.Enabled = true;
                    btn_bottom.Enabled = true;
                }
                else if (index == dgv_lyr.Rows.Count - 1 && dgv_lyr.Rows.Count != 1)
                {
                    btn_top.Enabled = true;
                    btn_up.Enabled = true;
                    btn_down.Enabled = false;
                    btn_bottom.Enabled = false;
                }
                else
                {
                    btn_up.Enabled = false;
                    btn_down.Enabled = false;
                    btn_bottom.Enabled = false;
                    btn_remove.Enabled = false;
                }

                btn_remove.Enabled = true;

                pbox_preview.Enabled = true;
                ShowPreview(m_ShowStyles[index]);

            }
            else
            {
                pbox_preview.Enabled = false;

                btn_top.Enabled = false;
                btn_up.Enabled = false;
                btn_down.Enabled = false;
                btn_bottom.Enabled = false;
                btn_remove.Enabled = false;
            }
		}
		#endregion		

		#region 按下"是否可见按钮"
		private void btn_visiable_Click(object sender, System.EventArgs e)
		{
			bVisiableAll=!bVisiableAll;
			bCanChangeCellValue=false;
			if(bVisiableAll==false)
			{
				for(int i=0;i<dgv_lyr.Rows.Count;i++)
				{
                    dgv_lyr.Rows[i].Cells[2].Value = bVisiableAll;
					m_ShowStyles[i].Visiable=bVisiableAll;
                    dgv_lyr.Rows[i].Cells[3].Value = false;
					m_ShowStyles[i].Editable=false;
                    dgv_lyr.Rows[i].Cells[4].Value = false;
					m_ShowStyles[i].Selectable=false;
				}
			}
			else
			{
				for(int i=0;i<dgv_lyr.Rows.Count;i++)
				{
                    dgv_lyr.Rows[i].Cells[2].Value = bVisiableAll;
					m_ShowStyles[i].Visiable=bVisiableAll;
				}
			}
			bCanChangeCellValue=true;
		}
		#endregion
		#region 按下"是否可选按钮"
		private void btn_selectable_Click(object sender, System.EventArgs e)
		{
			bSelectAll=!bSelectAll;
			bCanChangeCellValue=false;
			if(bSelectAll==true)
			{
				for(int i=0;i<dgv_lyr.Rows.Count;i++)
				{
                    dgv_lyr.Rows[i].Cells[4].Value = bSelectAll;
					m_ShowStyles[i].Selectable=bSelectAll;
                    dgv_lyr.Rows[i].Cells[2].Value = true;
					m_ShowStyles[i].Visiable=true;
				}
			}
			else
			{
				for(int i=0;i<dgv_lyr.Rows.Count;i++)
				{
                    dgv_lyr.Rows[i].Cells[4].Value = bSelectAll;
					m_ShowStyles[i].Selectable=bSelectAll;
                    dgv_lyr.Rows[i].Cells[3].Value = false;
					m_ShowStyles[i].Editable=false;
				}			
			}
			bCanChangeCellValue=true;
		}
		#endregion

		#region DataGridView中某一个单元格被按下的事件处理
		/// <summary>
		/// 当某单元格按下时，改变是否可见或是否可选或是否可编辑状态
		/// </summary>
        bool reClick = false;
        int editRowIndex, editColumnIndex;
		private void dgv_lyr_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
            if (m_ShowStyles == null || m_ShowStyles.Count == 0) return;
            else
            {
                if (!bCanChangeCellValue || reClick) return;
                editColumnIndex = e.ColumnIndex;
                editRowIndex = e.RowIndex;
                if (editColumnIndex == 2)
                {
                    m_ShowStyles[editRowIndex].Visiable = !m_ShowStyles[editRowIndex].Visiable;
                    dgv_lyr.Rows[editRowIndex].Cells[2].Value = m_ShowStyles[editRowIndex].Visiable;
                    if (m_ShowStyles[editRowIndex].Visiable == false)
                    {
                        dgv_lyr.Rows[editRowIndex].Cells[3].Value = false;
                        m_ShowStyles[editRowIndex].Editable = false;
                        dgv_lyr.Rows[editRowIndex].Cells[4].Value = false;
                        m_ShowStyles[editRowIndex].Selectable = false;
                    }
                    return;
                }
                if (editColumnIndex == 3)
                {
                    if (m_ShowStyles[editRowIndex].ShapeType == ZenroLor.ShapeType.Image)
                    {
                        dgv_lyr.EndEdit();
                        return;
                    }
                    m_ShowStyles[editRowIndex].Editable = !m_ShowStyles[editRowIndex].Editable;
                    dgv_lyr.Rows[editRowIndex].Cells[3].Value = m_ShowStyles[editRowIndex].Editable;
                    if (m_ShowStyles[editRowIndex].Editable == true)
                    {
                        dgv_lyr.Rows[editRowIndex].Cells[2].Value = true;
                        m_ShowStyles[editRowIndex].Visiable = true;
                        dgv_lyr.Rows[editRowIndex].Cells[4].Value = true;
                        m_ShowStyles[editRowIndex].Selectable = true;
                    }

                    for (int i = 0; i < dgv_lyr.Rows.Count; i++)
                        if (i != editRowIndex)
                        {
                            m_ShowStyles[i].Editable = false;
                            dgv_lyr.Rows[i].Cells[3].Value = false;
                        }
                    dgv_lyr.RefreshEdit();
                    return;
                }
                if (editColumnIndex == 4)
                {
                    if (m_ShowStyles[editRowIndex].ShapeType == ZenroLor.ShapeType.Image)
                    {
                        dgv_lyr.EndEdit();
                        return;
                    }
                    m_ShowStyles[editRowIndex].Selectable = !m_ShowStyles[editRowIndex].Selectable;
                    dgv_lyr.Rows[editRowIndex].Cells[4].Value = m_ShowStyles[editRowIndex].Selectable;
                    if (m_ShowStyles[editRowIndex].Selectable == true)
                    {
                        dgv_lyr.Rows[editRowIndex].Cells[2].Value = true;
                        m_ShowStyles[editRowIndex].Visiable = true;
                    }
                    else
                    {
                        dgv_lyr.Rows[editRowIndex].Cells[3].Value = false;
                        m_ShowStyles[editRowIndex].Editable = false;
                    }

                    dgv_lyr.RefreshEdit();
                }

            }
		}
		#endregion
		#region 当新建图层时的事件处理
		/// <summary>
		///新建图层时的事件处理
		/// </summary>
		private void btn_new_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog pathDlg=new FolderBrowserDialog();
			if(prjPath!="") pathDlg.SelectedPath=prjPath;
            if (pathDlg.ShowDialog() != DialogResult.Cancel)
            {
                List<QUADATIA.GIS.XEssential> xEss = QUADATIA.GIS.FileIO.CreateNewEssential();
                if (xEss != null)
                {
                    isChanged = true;//该变量用于判断是否有了改变
                    foreach (QUADATIA.GIS.XEssential xL in xEss)
                    {
                        //先查找该图层是否已存在
                        bool find = false;
                        foreach (QUADATIA.GIS.ShowStyle ss in m_ShowStyles)
                        {
                            if (ss.LayerName == xL.EssName)
                            {
                                MessageBox.Show(Properties.Resources.Msg_ExitLayer + ":" + xL.EssName);
                                find = true;
                                break;
                            }
                        }
                        if (find) continue;

                        QUADATIA.GIS.ShowStyle newSs = new QUADATIA.GIS.ShowStyle(QUADATIA.GIS.MyDateStyle.MD_VECTOR);
                        newSs.FileType = ZenroLor.CoordFileType.CFT_HZD;
                        newSs.LayerName = xL.EssName;
                        newSs.LayerIndex = 0;
                        newSs.Sign = xL.EssSign;
                        newSs.Visiable = true;
                        newSs.Selectable = true;
                        newSs.Editable = false;
                        for (int i = 0; i < xL.EssFields.Count; i++)
                            newSs.FieldNames.Add(xL.EssFields[i].NAME);
                        newSs.ShapeType = xL.EssType;
                        dgv_lyr.Rows.Insert(0, 1);
                        dgv_lyr.Rows[0].Cells[0].Value = St2Image(xL.EssType);
                        dgv_lyr.Rows[0].Cells[1].Value = newSs.LayerName;

                        dgv_lyr.Rows[0].Cells[2].Value = newSs.Visiable;
                        dgv_lyr.Rows[0].Cells[3].Value = newSs.Editable;
                        dgv_lyr.Rows[0].Cells[4].Value = newSs.Selectable;
                        ((DataGridViewComboBoxCell)dgv_lyr.Rows[0].Cells[5]).Items.Add(Properties.Resources.Str_CBoxNoMark);
                        ((DataGridViewComboBoxCell)dgv_lyr.Rows[0].Cells[5]).Items.AddRange(newSs.FieldNames.ToArray());
                        dgv_lyr.Rows[0].Cells[5].Value = Properties.Resources.Str_CBoxNoMark;

                        for (int i = 0; i < m_ShowStyles.Count; i++) m_ShowStyles[i].LayerIndex++;
                        m_ShowStyles.Insert(0, newSs);//添加到树控件的显示设置中
                        //在所选目录下创建该图层
                        string path = pathDlg.SelectedPath + @"\" + newSs.LayerName + QUADATIA.GIS.GlobeClass.strNewLayerSfx;
                        ZenroLor.VectorLayer cvl = new ZenroLor.VectorLayer();
                        List<string> vFieldName = new List<string>();
                        List<int> vFieldLength = new List<int>();
                        List<ZenroLor.FieldType> vFieldType = new List<ZenroLor.FieldType>();
                        foreach (QUADATIA.GIS.XField xF in xL.EssFields)
                        {
                            vFieldName.Add(xF.NAME);
                            vFieldLength.Add(xF.Length);
                            vFieldType.Add(xF.TYPE);
                        }
                        cvl.CreateFile(path, newSs.ShapeType, ZenroLor.CoordFileType.CFT_HZD,
                            new ZenroLor.EdgeBox(), vFieldName, vFieldType, vFieldLength);
                        cvl.Close();
                        m_AddFiles.Add(path);//转入对新建图层的处理

                    }
                }
            }
		}
		#endregion

		#region 按下查找按钮
		private void btn_Find_Click(object sender, EventArgs e)
		{
			toolTip1.Hide(this.tbox_find);
			if(tbox_find.Text=="" || dgv_lyr.Rows==null || dgv_lyr.Rows.Count==0) return;
			string layerName="";
			string findText=tbox_find.Text.ToLower();
			int index=-1;
            if (dgv_lyr.SelectedRows.Count > 0) index = dgv_lyr.SelectedRows[0].Index;
			bool b=false;

			index++;
			if(index>0) b=true;
			while(index<dgv_lyr.Rows.Count)
			{
                layerName = dgv_lyr.Rows[index].Cells[1].Value.ToString().ToLower();
				if(layerName.Contains(findText))
				{
                    dgv_lyr.Rows[index].Selected = true;
                    dgv_lyr.FirstDisplayedScrollingRowIndex = index;
					return;
				}
				index++;
			}
			if(b)
			{
				b=false;
				index=0;
				while(index<dgv_lyr.Rows.Count)
				{
                    layerName = dgv_lyr.Rows[index].Cells[1].Value.ToString().ToLower();
					if(layerName.Contains(findText))
					{
                        dgv_lyr.Rows[index].Selected = true;
                        dgv_lyr.FirstDisplayedScrollingRowIndex = index;
						return;
					}
					index++;
				}
			}
			toolTip1.Show(SyveTra.Properties.Resources.Str_NoLyr,this.tbox_find,5000);
		}
		#endregion

		#region 按回车键触发Find按钮的Click事件
		private void tbox_find_KeyDown(object sender, KeyEventArgs e)
		{
			if(e.KeyCode==Keys.Return) btn_Find_Click(new Object(), new EventArgs());
		}
		#endregion

	}
}
