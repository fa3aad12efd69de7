namespace Xadvertisement
{
    partial class Banner1
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Timer timer1;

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
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 999999;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // Banner1
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.DoubleBuffered = true;
            this.Name = "Banner1";
            this.Size = new System.Drawing.Size(284, 264);
            this.Load += new System.EventHandler(this.Banner1_Load);
            this.ResumeLayout(false);
        }
    }
}
