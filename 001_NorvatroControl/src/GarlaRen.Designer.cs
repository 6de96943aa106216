namespace Norvatro.Control
{
    partial class GarlaRen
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
            this.SuspendLayout();
            // 
            // GarlaRen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Name = "GarlaRen";
            this.Size = new System.Drawing.Size(116, 16);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GarlaRen_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.GarlaRen_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GarlaRen_MouseUp);
            this.ResumeLayout(false);
        }
    }
}
