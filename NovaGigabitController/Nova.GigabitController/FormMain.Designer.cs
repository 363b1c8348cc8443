namespace Nova.GigabitController
{
    partial class FormMain
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.menuStrip_Main = new System.Windows.Forms.MenuStrip();
            this.ToolStripMenuItem_ScreenConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_ImageQuality = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Information = new System.Windows.Forms.ToolStripMenuItem();
            this.listView_Equipment = new System.Windows.Forms.ListView();
            this.menuStrip_Main.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip_Main
            // 
            this.menuStrip_Main.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem_ScreenConfig,
            this.ToolStripMenuItem_ImageQuality,
            this.ToolStripMenuItem_Information});
            this.menuStrip_Main.Location = new System.Drawing.Point(0, 0);
            this.menuStrip_Main.Name = "menuStrip_Main";
            this.menuStrip_Main.Size = new System.Drawing.Size(640, 24);
            // 
            // ToolStripMenuItem_ScreenConfig
            // 
            this.ToolStripMenuItem_ScreenConfig.Name = "ToolStripMenuItem_ScreenConfig";
            this.ToolStripMenuItem_ScreenConfig.Text = "显示屏配置";
            this.ToolStripMenuItem_ScreenConfig.Click += new System.EventHandler(this.ToolStripMenuItem_ScreenConfig_Click);
            // 
            // ToolStripMenuItem_ImageQuality
            // 
            this.ToolStripMenuItem_ImageQuality.Name = "ToolStripMenuItem_ImageQuality";
            this.ToolStripMenuItem_ImageQuality.Text = "画质引擎";
            this.ToolStripMenuItem_ImageQuality.Click += new System.EventHandler(this.ToolStripMenuItem_ImageQuality_Click);
            // 
            // ToolStripMenuItem_Information
            // 
            this.ToolStripMenuItem_Information.Name = "ToolStripMenuItem_Information";
            this.ToolStripMenuItem_Information.Text = "自定义指令";
            this.ToolStripMenuItem_Information.Visible = false;
            // 
            // listView_Equipment
            // 
            this.listView_Equipment.Columns.Add("端口", 120);
            this.listView_Equipment.Columns.Add("型号", 160);
            this.listView_Equipment.Columns.Add("SN", 200);
            this.listView_Equipment.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView_Equipment.Name = "listView_Equipment";
            this.listView_Equipment.View = System.Windows.Forms.View.Details;
            // 
            // FormMain
            // 
            this.ClientSize = new System.Drawing.Size(640, 400);
            this.Controls.Add(this.listView_Equipment);
            this.Controls.Add(this.menuStrip_Main);
            this.MainMenuStrip = this.menuStrip_Main;
            this.Name = "FormMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "NovaGigabitController";
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormMain_FormClosed);
            this.menuStrip_Main.ResumeLayout(false);
            this.menuStrip_Main.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip_Main;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_ScreenConfig;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_ImageQuality;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Information;
        private System.Windows.Forms.ListView listView_Equipment;
    }
}
