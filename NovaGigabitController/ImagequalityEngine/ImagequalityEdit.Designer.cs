namespace ImagequalityEngine
{
    partial class ImagequalityEdit
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblScreen = new System.Windows.Forms.Label();
            this.comboScreen = new System.Windows.Forms.ComboBox();
            this.btnRecoveryGamma = new System.Windows.Forms.Button();
            this.btnGammaTo1 = new System.Windows.Forms.Button();
            this.chkGrayCoefficientEN = new System.Windows.Forms.CheckBox();
            this.btnGetGrayCoefficientEN = new System.Windows.Forms.Button();
            this.btnSetGrayCoefficientEN = new System.Windows.Forms.Button();
            this.lblTestMode = new System.Windows.Forms.Label();
            this.numTestMode = new System.Windows.Forms.NumericUpDown();
            this.btnSetSelfTestMode = new System.Windows.Forms.Button();
            this.lblColor = new System.Windows.Forms.Label();
            this.numColorR = new System.Windows.Forms.NumericUpDown();
            this.numColorG = new System.Windows.Forms.NumericUpDown();
            this.numColorB = new System.Windows.Forms.NumericUpDown();
            this.btnSetScannerRGBColor = new System.Windows.Forms.Button();
            this.lblBrightness = new System.Windows.Forms.Label();
            this.numBrightness = new System.Windows.Forms.NumericUpDown();
            this.numRBrightness = new System.Windows.Forms.NumericUpDown();
            this.numGBrightness = new System.Windows.Forms.NumericUpDown();
            this.numBBrightness = new System.Windows.Forms.NumericUpDown();
            this.btnSetBrightness = new System.Windows.Forms.Button();
            this.chkHWCorrection = new System.Windows.Forms.CheckBox();
            this.btnSetHWCorrection = new System.Windows.Forms.Button();
            this.lblGray = new System.Windows.Forms.Label();
            this.comboGrayColor = new System.Windows.Forms.ComboBox();
            this.numGrayValue = new System.Windows.Forms.NumericUpDown();
            this.btnGrayScale = new System.Windows.Forms.Button();
            this.txtRecv = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblScreen
            // 
            this.lblScreen.Location = new System.Drawing.Point(12, 15);
            this.lblScreen.Name = "lblScreen";
            this.lblScreen.Size = new System.Drawing.Size(90, 20);
            this.lblScreen.Text = "显示屏";
            // 
            // comboScreen
            // 
            this.comboScreen.Location = new System.Drawing.Point(110, 12);
            this.comboScreen.Name = "comboScreen";
            this.comboScreen.Size = new System.Drawing.Size(150, 21);
            this.comboScreen.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboScreen.SelectedIndexChanged += new System.EventHandler(this.comboScreen_SelectedIndexChanged);
            // 
            // btnRecoveryGamma
            // 
            this.btnRecoveryGamma.Location = new System.Drawing.Point(280, 10);
            this.btnRecoveryGamma.Name = "btnRecoveryGamma";
            this.btnRecoveryGamma.Size = new System.Drawing.Size(110, 25);
            this.btnRecoveryGamma.Text = "恢复Gamma";
            this.btnRecoveryGamma.Click += new System.EventHandler(this.btnRecoveryGamma_Click);
            // 
            // btnGammaTo1
            // 
            this.btnGammaTo1.Location = new System.Drawing.Point(400, 10);
            this.btnGammaTo1.Name = "btnGammaTo1";
            this.btnGammaTo1.Size = new System.Drawing.Size(110, 25);
            this.btnGammaTo1.Text = "Gamma置1";
            this.btnGammaTo1.Click += new System.EventHandler(this.btnGammaTo1_Click);
            // 
            // chkGrayCoefficientEN
            // 
            this.chkGrayCoefficientEN.Location = new System.Drawing.Point(12, 47);
            this.chkGrayCoefficientEN.Name = "chkGrayCoefficientEN";
            this.chkGrayCoefficientEN.Size = new System.Drawing.Size(150, 20);
            this.chkGrayCoefficientEN.Text = "精细灰度使能";
            // 
            // btnGetGrayCoefficientEN
            // 
            this.btnGetGrayCoefficientEN.Location = new System.Drawing.Point(280, 45);
            this.btnGetGrayCoefficientEN.Name = "btnGetGrayCoefficientEN";
            this.btnGetGrayCoefficientEN.Size = new System.Drawing.Size(110, 25);
            this.btnGetGrayCoefficientEN.Text = "读取";
            this.btnGetGrayCoefficientEN.Click += new System.EventHandler(this.btnGetGrayCoefficientEN_Click);
            // 
            // btnSetGrayCoefficientEN
            // 
            this.btnSetGrayCoefficientEN.Location = new System.Drawing.Point(400, 45);
            this.btnSetGrayCoefficientEN.Name = "btnSetGrayCoefficientEN";
            this.btnSetGrayCoefficientEN.Size = new System.Drawing.Size(110, 25);
            this.btnSetGrayCoefficientEN.Text = "设置";
            this.btnSetGrayCoefficientEN.Click += new System.EventHandler(this.btnSetGrayCoefficientEN_Click);
            // 
            // lblTestMode
            // 
            this.lblTestMode.Location = new System.Drawing.Point(12, 82);
            this.lblTestMode.Name = "lblTestMode";
            this.lblTestMode.Size = new System.Drawing.Size(90, 20);
            this.lblTestMode.Text = "自测试模式";
            // 
            // numTestMode
            // 
            this.numTestMode.Location = new System.Drawing.Point(110, 80);
            this.numTestMode.Name = "numTestMode";
            this.numTestMode.Size = new System.Drawing.Size(60, 20);
            this.numTestMode.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            // 
            // btnSetSelfTestMode
            // 
            this.btnSetSelfTestMode.Location = new System.Drawing.Point(400, 78);
            this.btnSetSelfTestMode.Name = "btnSetSelfTestMode";
            this.btnSetSelfTestMode.Size = new System.Drawing.Size(110, 25);
            this.btnSetSelfTestMode.Text = "设置自测试模式";
            this.btnSetSelfTestMode.Click += new System.EventHandler(this.btnSetSelfTestMode_Click);
            // 
            // lblColor
            // 
            this.lblColor.Location = new System.Drawing.Point(12, 115);
            this.lblColor.Name = "lblColor";
            this.lblColor.Size = new System.Drawing.Size(90, 20);
            this.lblColor.Text = "自测试颜色RGB";
            // 
            // numColorR
            // 
            this.numColorR.Location = new System.Drawing.Point(110, 113);
            this.numColorR.Name = "numColorR";
            this.numColorR.Size = new System.Drawing.Size(50, 20);
            this.numColorR.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            // 
            // numColorG
            // 
            this.numColorG.Location = new System.Drawing.Point(165, 113);
            this.numColorG.Name = "numColorG";
            this.numColorG.Size = new System.Drawing.Size(50, 20);
            this.numColorG.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            // 
            // numColorB
            // 
            this.numColorB.Location = new System.Drawing.Point(220, 113);
            this.numColorB.Name = "numColorB";
            this.numColorB.Size = new System.Drawing.Size(50, 20);
            this.numColorB.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            // 
            // btnSetScannerRGBColor
            // 
            this.btnSetScannerRGBColor.Location = new System.Drawing.Point(400, 111);
            this.btnSetScannerRGBColor.Name = "btnSetScannerRGBColor";
            this.btnSetScannerRGBColor.Size = new System.Drawing.Size(110, 25);
            this.btnSetScannerRGBColor.Text = "设置自测试颜色";
            this.btnSetScannerRGBColor.Click += new System.EventHandler(this.btnSetScannerRGBColor_Click);
            // 
            // lblBrightness
            // 
            this.lblBrightness.Location = new System.Drawing.Point(12, 148);
            this.lblBrightness.Name = "lblBrightness";
            this.lblBrightness.Size = new System.Drawing.Size(90, 20);
            this.lblBrightness.Text = "亮度/R/G/B";
            // 
            // numBrightness
            // 
            this.numBrightness.Location = new System.Drawing.Point(110, 146);
            this.numBrightness.Name = "numBrightness";
            this.numBrightness.Size = new System.Drawing.Size(50, 20);
            this.numBrightness.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            // 
            // numRBrightness
            // 
            this.numRBrightness.Location = new System.Drawing.Point(165, 146);
            this.numRBrightness.Name = "numRBrightness";
            this.numRBrightness.Size = new System.Drawing.Size(50, 20);
            this.numRBrightness.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            // 
            // numGBrightness
            // 
            this.numGBrightness.Location = new System.Drawing.Point(220, 146);
            this.numGBrightness.Name = "numGBrightness";
            this.numGBrightness.Size = new System.Drawing.Size(50, 20);
            this.numGBrightness.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            // 
            // numBBrightness
            // 
            this.numBBrightness.Location = new System.Drawing.Point(275, 146);
            this.numBBrightness.Name = "numBBrightness";
            this.numBBrightness.Size = new System.Drawing.Size(50, 20);
            this.numBBrightness.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            // 
            // btnSetBrightness
            // 
            this.btnSetBrightness.Location = new System.Drawing.Point(400, 144);
            this.btnSetBrightness.Name = "btnSetBrightness";
            this.btnSetBrightness.Size = new System.Drawing.Size(110, 25);
            this.btnSetBrightness.Text = "设置亮度";
            this.btnSetBrightness.Click += new System.EventHandler(this.btnSetBrightness_Click);
            // 
            // chkHWCorrection
            // 
            this.chkHWCorrection.Location = new System.Drawing.Point(12, 179);
            this.chkHWCorrection.Name = "chkHWCorrection";
            this.chkHWCorrection.Size = new System.Drawing.Size(150, 20);
            this.chkHWCorrection.Text = "硬件校正";
            // 
            // btnSetHWCorrection
            // 
            this.btnSetHWCorrection.Location = new System.Drawing.Point(400, 177);
            this.btnSetHWCorrection.Name = "btnSetHWCorrection";
            this.btnSetHWCorrection.Size = new System.Drawing.Size(110, 25);
            this.btnSetHWCorrection.Text = "设置校正开关";
            this.btnSetHWCorrection.Click += new System.EventHandler(this.btnSetHWCorrection_Click);
            // 
            // lblGray
            // 
            this.lblGray.Location = new System.Drawing.Point(12, 214);
            this.lblGray.Name = "lblGray";
            this.lblGray.Size = new System.Drawing.Size(90, 20);
            this.lblGray.Text = "灰度测试图";
            // 
            // comboGrayColor
            // 
            this.comboGrayColor.Location = new System.Drawing.Point(110, 212);
            this.comboGrayColor.Name = "comboGrayColor";
            this.comboGrayColor.Size = new System.Drawing.Size(80, 21);
            this.comboGrayColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboGrayColor.Items.AddRange(new object[] { "Red", "Green", "Blue", "White" });
            // 
            // numGrayValue
            // 
            this.numGrayValue.Location = new System.Drawing.Point(195, 212);
            this.numGrayValue.Name = "numGrayValue";
            this.numGrayValue.Size = new System.Drawing.Size(90, 20);
            this.numGrayValue.Maximum = new decimal(new int[] { 16777215, 0, 0, 0 });
            // 
            // btnGrayScale
            // 
            this.btnGrayScale.Location = new System.Drawing.Point(400, 210);
            this.btnGrayScale.Name = "btnGrayScale";
            this.btnGrayScale.Size = new System.Drawing.Size(110, 25);
            this.btnGrayScale.Text = "灰度测试图";
            this.btnGrayScale.Click += new System.EventHandler(this.btnGrayScale_Click);
            // 
            // txtRecv
            // 
            this.txtRecv.Location = new System.Drawing.Point(12, 245);
            this.txtRecv.Name = "txtRecv";
            this.txtRecv.Size = new System.Drawing.Size(498, 150);
            this.txtRecv.Multiline = true;
            this.txtRecv.ReadOnly = true;
            this.txtRecv.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            // 
            // ImagequalityEdit
            // 
            this.ClientSize = new System.Drawing.Size(524, 407);
            this.Controls.Add(this.lblScreen);
            this.Controls.Add(this.comboScreen);
            this.Controls.Add(this.btnRecoveryGamma);
            this.Controls.Add(this.btnGammaTo1);
            this.Controls.Add(this.chkGrayCoefficientEN);
            this.Controls.Add(this.btnGetGrayCoefficientEN);
            this.Controls.Add(this.btnSetGrayCoefficientEN);
            this.Controls.Add(this.lblTestMode);
            this.Controls.Add(this.numTestMode);
            this.Controls.Add(this.btnSetSelfTestMode);
            this.Controls.Add(this.lblColor);
            this.Controls.Add(this.numColorR);
            this.Controls.Add(this.numColorG);
            this.Controls.Add(this.numColorB);
            this.Controls.Add(this.btnSetScannerRGBColor);
            this.Controls.Add(this.lblBrightness);
            this.Controls.Add(this.numBrightness);
            this.Controls.Add(this.numRBrightness);
            this.Controls.Add(this.numGBrightness);
            this.Controls.Add(this.numBBrightness);
            this.Controls.Add(this.btnSetBrightness);
            this.Controls.Add(this.chkHWCorrection);
            this.Controls.Add(this.btnSetHWCorrection);
            this.Controls.Add(this.lblGray);
            this.Controls.Add(this.comboGrayColor);
            this.Controls.Add(this.numGrayValue);
            this.Controls.Add(this.btnGrayScale);
            this.Controls.Add(this.txtRecv);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "ImagequalityEdit";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "画质调节";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblScreen;
        private System.Windows.Forms.ComboBox comboScreen;
        private System.Windows.Forms.Button btnRecoveryGamma;
        private System.Windows.Forms.Button btnGammaTo1;
        private System.Windows.Forms.CheckBox chkGrayCoefficientEN;
        private System.Windows.Forms.Button btnGetGrayCoefficientEN;
        private System.Windows.Forms.Button btnSetGrayCoefficientEN;
        private System.Windows.Forms.Label lblTestMode;
        private System.Windows.Forms.NumericUpDown numTestMode;
        private System.Windows.Forms.Button btnSetSelfTestMode;
        private System.Windows.Forms.Label lblColor;
        private System.Windows.Forms.NumericUpDown numColorR;
        private System.Windows.Forms.NumericUpDown numColorG;
        private System.Windows.Forms.NumericUpDown numColorB;
        private System.Windows.Forms.Button btnSetScannerRGBColor;
        private System.Windows.Forms.Label lblBrightness;
        private System.Windows.Forms.NumericUpDown numBrightness;
        private System.Windows.Forms.NumericUpDown numRBrightness;
        private System.Windows.Forms.NumericUpDown numGBrightness;
        private System.Windows.Forms.NumericUpDown numBBrightness;
        private System.Windows.Forms.Button btnSetBrightness;
        private System.Windows.Forms.CheckBox chkHWCorrection;
        private System.Windows.Forms.Button btnSetHWCorrection;
        private System.Windows.Forms.Label lblGray;
        private System.Windows.Forms.ComboBox comboGrayColor;
        private System.Windows.Forms.NumericUpDown numGrayValue;
        private System.Windows.Forms.Button btnGrayScale;
        private System.Windows.Forms.TextBox txtRecv;
    }
}
