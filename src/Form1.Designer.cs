namespace RedUtility
{
    partial class Form1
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.label1 = new System.Windows.Forms.Label();
            this.reportPathTB = new System.Windows.Forms.TextBox();
            this.browseBtn = new System.Windows.Forms.Button();
            this.outputDirectoryLbl = new System.Windows.Forms.Label();
            this.outPutDirectoryTB = new System.Windows.Forms.TextBox();
            this.outputDirectoryBtn = new System.Windows.Forms.Button();
            this.submitBtn = new System.Windows.Forms.Button();
            this.useFxDirectoryCB = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // reportPathTB
            // 
            resources.ApplyResources(this.reportPathTB, "reportPathTB");
            this.reportPathTB.Name = "reportPathTB";
            // 
            // browseBtn
            // 
            resources.ApplyResources(this.browseBtn, "browseBtn");
            this.browseBtn.Name = "browseBtn";
            this.browseBtn.UseVisualStyleBackColor = true;
            this.browseBtn.Click += new System.EventHandler(this.BrowseBtn_Click);
            // 
            // outputDirectoryLbl
            // 
            resources.ApplyResources(this.outputDirectoryLbl, "outputDirectoryLbl");
            this.outputDirectoryLbl.Name = "outputDirectoryLbl";
            // 
            // outPutDirectoryTB
            // 
            resources.ApplyResources(this.outPutDirectoryTB, "outPutDirectoryTB");
            this.outPutDirectoryTB.Name = "outPutDirectoryTB";
            // 
            // outputDirectoryBtn
            // 
            resources.ApplyResources(this.outputDirectoryBtn, "outputDirectoryBtn");
            this.outputDirectoryBtn.Name = "outputDirectoryBtn";
            this.outputDirectoryBtn.UseVisualStyleBackColor = true;
            this.outputDirectoryBtn.Click += new System.EventHandler(this.OutputDirectoryBtn_Click);
            // 
            // submitBtn
            // 
            resources.ApplyResources(this.submitBtn, "submitBtn");
            this.submitBtn.Name = "submitBtn";
            this.submitBtn.UseVisualStyleBackColor = true;
            this.submitBtn.Click += new System.EventHandler(this.SubmitBtn_Click);
            // 
            // useFxDirectoryCB
            // 
            resources.ApplyResources(this.useFxDirectoryCB, "useFxDirectoryCB");
            this.useFxDirectoryCB.Name = "useFxDirectoryCB";
            this.useFxDirectoryCB.UseVisualStyleBackColor = true;
            this.useFxDirectoryCB.CheckedChanged += new System.EventHandler(this.UseFxDirectoryCB_CheckedChanged);
            // 
            // Form1
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.useFxDirectoryCB);
            this.Controls.Add(this.submitBtn);
            this.Controls.Add(this.outputDirectoryBtn);
            this.Controls.Add(this.outPutDirectoryTB);
            this.Controls.Add(this.outputDirectoryLbl);
            this.Controls.Add(this.browseBtn);
            this.Controls.Add(this.reportPathTB);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox reportPathTB;
        private System.Windows.Forms.Button browseBtn;
        private System.Windows.Forms.Label outputDirectoryLbl;
        private System.Windows.Forms.Button outputDirectoryBtn;
        private System.Windows.Forms.Button submitBtn;
        private System.Windows.Forms.CheckBox useFxDirectoryCB;
        private System.Windows.Forms.TextBox outPutDirectoryTB;
    }
}
