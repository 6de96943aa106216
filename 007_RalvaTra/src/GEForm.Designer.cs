namespace RalvaTra
{
    partial class GEForm
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GEForm));
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.slb_state = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsp = new System.Windows.Forms.ToolStrip();
            this.pn_Mark = new System.Windows.Forms.Panel();
            this.tv_mark = new System.Windows.Forms.TreeView();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.pbox_Canvas = new System.Windows.Forms.PictureBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.statusStrip1.SuspendLayout();
            this.pn_Mark.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbox_Canvas)).BeginInit();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.AccessibleDescription = null;
            this.statusStrip1.AccessibleName = null;
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(186)))), ((int)(((byte)(210)))), ((int)(((byte)(249)))));
            this.statusStrip1.BackgroundImage = null;
            this.statusStrip1.Font = null;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.slb_state});
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            // 
            // slb_state
            // 
            this.slb_state.AccessibleDescription = null;
            this.slb_state.AccessibleName = null;
            resources.ApplyResources(this.slb_state, "slb_state");
            this.slb_state.BackgroundImage = null;
            this.slb_state.Name = "slb_state";
            // 
            // tsp
            // 
            this.tsp.AccessibleDescription = null;
            this.tsp.AccessibleName = null;
            resources.ApplyResources(this.tsp, "tsp");
            this.tsp.BackgroundImage = null;
            this.tsp.Font = null;
            this.tsp.Name = "tsp";
            // 
            // pn_Mark
            // 
            this.pn_Mark.AccessibleDescription = null;
            this.pn_Mark.AccessibleName = null;
            resources.ApplyResources(this.pn_Mark, "pn_Mark");
            this.pn_Mark.BackgroundImage = null;
            this.pn_Mark.Controls.Add(this.tv_mark);
            this.pn_Mark.Font = null;
            this.pn_Mark.Name = "pn_Mark";
            // 
            // tv_mark
            // 
            this.tv_mark.AccessibleDescription = null;
            this.tv_mark.AccessibleName = null;
            resources.ApplyResources(this.tv_mark, "tv_mark");
            this.tv_mark.BackgroundImage = null;
            this.tv_mark.Font = null;
            this.tv_mark.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(255)))));
            this.tv_mark.Name = "tv_mark";
            this.tv_mark.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tv_mark.Nodes"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tv_mark.Nodes1"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tv_mark.Nodes2")))});
            this.tv_mark.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tv_mark_AfterSelect);
            // 
            // splitter1
            // 
            this.splitter1.AccessibleDescription = null;
            this.splitter1.AccessibleName = null;
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.BackgroundImage = null;
            this.splitter1.Font = null;
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // pbox_Canvas
            // 
            this.pbox_Canvas.AccessibleDescription = null;
            this.pbox_Canvas.AccessibleName = null;
            resources.ApplyResources(this.pbox_Canvas, "pbox_Canvas");
            this.pbox_Canvas.BackgroundImage = null;
            this.pbox_Canvas.Font = null;
            this.pbox_Canvas.ImageLocation = null;
            this.pbox_Canvas.Name = "pbox_Canvas";
            this.pbox_Canvas.TabStop = false;
            this.pbox_Canvas.SizeChanged += new System.EventHandler(this.pbox_Canvas_SizeChanged);
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // GEForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(249)))), ((int)(((byte)(254)))));
            this.BackgroundImage = null;
            this.Controls.Add(this.pbox_Canvas);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.pn_Mark);
            this.Controls.Add(this.tsp);
            this.Controls.Add(this.statusStrip1);
            this.Font = null;
            this.Icon = null;
            this.Name = "GEForm";
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.pn_Mark.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbox_Canvas)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel slb_state;
        private System.Windows.Forms.ToolStrip tsp;
        private System.Windows.Forms.Panel pn_Mark;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.PictureBox pbox_Canvas;
        private System.Windows.Forms.TreeView tv_mark;
        private System.Windows.Forms.Timer timer1;
    }
}
