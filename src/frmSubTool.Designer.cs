namespace SubTool
{
    partial class frmSubTool
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gbFileName = new System.Windows.Forms.GroupBox();
            this.btnFileName = new System.Windows.Forms.Button();
            this.tbFileName = new System.Windows.Forms.TextBox();
            this.tcContents = new System.Windows.Forms.TabControl();
            this.tpSubInfo = new System.Windows.Forms.TabPage();
            this.gbPlugins = new System.Windows.Forms.GroupBox();
            this.cbPlugins = new System.Windows.Forms.CheckedListBox();
            this.btnExtractSubtitle = new System.Windows.Forms.Button();
            this.gbOption = new System.Windows.Forms.GroupBox();
            this.cbUseDiffTool = new System.Windows.Forms.CheckBox();
            this.cbUseUnicode = new System.Windows.Forms.CheckBox();
            this.cbAutoSaveSubtitle = new System.Windows.Forms.CheckBox();
            this.cbBackupSubtitle = new System.Windows.Forms.CheckBox();
            this.cbReGenerateID = new System.Windows.Forms.CheckBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.tpAbout = new System.Windows.Forms.TabPage();
            this.lblInfo = new System.Windows.Forms.Label();
            this.lblProjectName = new System.Windows.Forms.Label();
            this.lblAuthor = new System.Windows.Forms.Label();
            this.dlgOpen = new System.Windows.Forms.OpenFileDialog();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.gbFileName.SuspendLayout();
            this.tcContents.SuspendLayout();
            this.tpSubInfo.SuspendLayout();
            this.gbPlugins.SuspendLayout();
            this.gbOption.SuspendLayout();
            this.tpAbout.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbFileName
            // 
            this.gbFileName.BackColor = System.Drawing.Color.Transparent;
            this.gbFileName.Controls.Add(this.btnFileName);
            this.gbFileName.Controls.Add(this.tbFileName);
            this.gbFileName.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.gbFileName.Location = new System.Drawing.Point(12, 12);
            this.gbFileName.Name = "gbFileName";
            this.gbFileName.Size = new System.Drawing.Size(470, 50);
            this.gbFileName.TabIndex = 0;
            this.gbFileName.TabStop = false;
            this.gbFileName.Text = "文件名";
            // 
            // btnFileName
            // 
            this.btnFileName.Location = new System.Drawing.Point(433, 19);
            this.btnFileName.Name = "btnFileName";
            this.btnFileName.Size = new System.Drawing.Size(31, 23);
            this.btnFileName.TabIndex = 2;
            this.btnFileName.Text = "...";
            this.btnFileName.UseVisualStyleBackColor = false;
            this.btnFileName.Click += new System.EventHandler(this.btnFileName_Click);
            // 
            // tbFileName
            // 
            this.tbFileName.Location = new System.Drawing.Point(11, 19);
            this.tbFileName.Name = "tbFileName";
            this.tbFileName.ReadOnly = true;
            this.tbFileName.Size = new System.Drawing.Size(416, 21);
            this.tbFileName.TabIndex = 1;
            // 
            // tcContents
            // 
            this.tcContents.Controls.Add(this.tpSubInfo);
            this.tcContents.Controls.Add(this.tpAbout);
            this.tcContents.HotTrack = true;
            this.tcContents.Location = new System.Drawing.Point(12, 68);
            this.tcContents.Name = "tcContents";
            this.tcContents.SelectedIndex = 0;
            this.tcContents.Size = new System.Drawing.Size(470, 288);
            this.tcContents.TabIndex = 0;
            // 
            // tpSubInfo
            // 
            this.tpSubInfo.Controls.Add(this.gbPlugins);
            this.tpSubInfo.Controls.Add(this.btnExtractSubtitle);
            this.tpSubInfo.Controls.Add(this.gbOption);
            this.tpSubInfo.Controls.Add(this.btnSave);
            this.tpSubInfo.ForeColor = System.Drawing.SystemColors.WindowText;
            this.tpSubInfo.Location = new System.Drawing.Point(4, 22);
            this.tpSubInfo.Name = "tpSubInfo";
            this.tpSubInfo.Padding = new System.Windows.Forms.Padding(3);
            this.tpSubInfo.Size = new System.Drawing.Size(462, 262);
            this.tpSubInfo.TabIndex = 0;
            this.tpSubInfo.Text = "字幕处理";
            this.tpSubInfo.UseVisualStyleBackColor = true;
            // 
            // gbPlugins
            // 
            this.gbPlugins.Controls.Add(this.cbPlugins);
            this.gbPlugins.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gbPlugins.Location = new System.Drawing.Point(9, 6);
            this.gbPlugins.Name = "gbPlugins";
            this.gbPlugins.Size = new System.Drawing.Size(443, 128);
            this.gbPlugins.TabIndex = 0;
            this.gbPlugins.TabStop = false;
            this.gbPlugins.Text = "插件";
            // 
            // cbPlugins
            // 
            this.cbPlugins.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.cbPlugins.CheckOnClick = true;
            this.cbPlugins.FormattingEnabled = true;
            this.cbPlugins.Location = new System.Drawing.Point(11, 21);
            this.cbPlugins.Margin = new System.Windows.Forms.Padding(8);
            this.cbPlugins.Name = "cbPlugins";
            this.cbPlugins.Size = new System.Drawing.Size(421, 96);
            this.cbPlugins.TabIndex = 0;
            this.cbPlugins.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.cbPlugins_ItemCheck);
            // 
            // btnExtractSubtitle
            // 
            this.btnExtractSubtitle.AutoSize = true;
            this.btnExtractSubtitle.Enabled = false;
            this.btnExtractSubtitle.Location = new System.Drawing.Point(11, 234);
            this.btnExtractSubtitle.Name = "btnExtractSubtitle";
            this.btnExtractSubtitle.Size = new System.Drawing.Size(207, 23);
            this.btnExtractSubtitle.TabIndex = 2;
            this.btnExtractSubtitle.Text = "从中英文双语字幕中释放出单语字幕";
            this.btnExtractSubtitle.UseVisualStyleBackColor = true;
            this.btnExtractSubtitle.Click += new System.EventHandler(this.btnExtractSubtitle_Click);
            // 
            // gbOption
            // 
            this.gbOption.Controls.Add(this.cbUseDiffTool);
            this.gbOption.Controls.Add(this.cbUseUnicode);
            this.gbOption.Controls.Add(this.cbAutoSaveSubtitle);
            this.gbOption.Controls.Add(this.cbBackupSubtitle);
            this.gbOption.Controls.Add(this.cbReGenerateID);
            this.gbOption.Location = new System.Drawing.Point(11, 145);
            this.gbOption.Margin = new System.Windows.Forms.Padding(8);
            this.gbOption.Name = "gbOption";
            this.gbOption.Size = new System.Drawing.Size(440, 78);
            this.gbOption.TabIndex = 1;
            this.gbOption.TabStop = false;
            this.gbOption.Text = "选项";
            // 
            // cbUseDiffTool
            // 
            this.cbUseDiffTool.AutoSize = true;
            this.cbUseDiffTool.Enabled = false;
            this.cbUseDiffTool.Location = new System.Drawing.Point(234, 38);
            this.cbUseDiffTool.Name = "cbUseDiffTool";
            this.cbUseDiffTool.Size = new System.Drawing.Size(168, 16);
            this.cbUseDiffTool.TabIndex = 3;
            this.cbUseDiffTool.Text = "保存后自动与备份字幕比较";
            this.cbUseDiffTool.UseVisualStyleBackColor = true;
            this.cbUseDiffTool.CheckedChanged += new System.EventHandler(this.OptionChanged);
            // 
            // cbUseUnicode
            // 
            this.cbUseUnicode.AutoSize = true;
            this.cbUseUnicode.Location = new System.Drawing.Point(15, 16);
            this.cbUseUnicode.Name = "cbUseUnicode";
            this.cbUseUnicode.Size = new System.Drawing.Size(174, 16);
            this.cbUseUnicode.TabIndex = 0;
            this.cbUseUnicode.Text = "保存字幕为Unicode编码格式";
            this.cbUseUnicode.UseVisualStyleBackColor = true;
            this.cbUseUnicode.CheckedChanged += new System.EventHandler(this.OptionChanged);
            // 
            // cbAutoSaveSubtitle
            // 
            this.cbAutoSaveSubtitle.AutoSize = true;
            this.cbAutoSaveSubtitle.Location = new System.Drawing.Point(15, 60);
            this.cbAutoSaveSubtitle.Name = "cbAutoSaveSubtitle";
            this.cbAutoSaveSubtitle.Size = new System.Drawing.Size(252, 16);
            this.cbAutoSaveSubtitle.TabIndex = 4;
            this.cbAutoSaveSubtitle.Text = "打开字幕时自动应用插件并按选项保存字幕";
            this.cbAutoSaveSubtitle.UseVisualStyleBackColor = true;
            this.cbAutoSaveSubtitle.CheckedChanged += new System.EventHandler(this.OptionChanged);
            // 
            // cbBackupSubtitle
            // 
            this.cbBackupSubtitle.AutoSize = true;
            this.cbBackupSubtitle.Location = new System.Drawing.Point(234, 16);
            this.cbBackupSubtitle.Name = "cbBackupSubtitle";
            this.cbBackupSubtitle.Size = new System.Drawing.Size(120, 16);
            this.cbBackupSubtitle.TabIndex = 1;
            this.cbBackupSubtitle.Text = "保存时备份原字幕";
            this.cbBackupSubtitle.UseVisualStyleBackColor = true;
            this.cbBackupSubtitle.CheckedChanged += new System.EventHandler(this.OptionChanged);
            // 
            // cbReGenerateID
            // 
            this.cbReGenerateID.AutoSize = true;
            this.cbReGenerateID.Location = new System.Drawing.Point(15, 38);
            this.cbReGenerateID.Name = "cbReGenerateID";
            this.cbReGenerateID.Size = new System.Drawing.Size(132, 16);
            this.cbReGenerateID.TabIndex = 2;
            this.cbReGenerateID.Text = "重新生成字幕顺序号";
            this.cbReGenerateID.UseVisualStyleBackColor = true;
            this.cbReGenerateID.CheckedChanged += new System.EventHandler(this.OptionChanged);
            // 
            // btnSave
            // 
            this.btnSave.AutoSize = true;
            this.btnSave.Enabled = false;
            this.btnSave.Location = new System.Drawing.Point(267, 234);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(184, 23);
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = "应用插件并按选项保存字幕";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // tpAbout
            // 
            this.tpAbout.Controls.Add(this.lblInfo);
            this.tpAbout.Controls.Add(this.lblProjectName);
            this.tpAbout.Controls.Add(this.lblAuthor);
            this.tpAbout.ForeColor = System.Drawing.SystemColors.WindowText;
            this.tpAbout.Location = new System.Drawing.Point(4, 22);
            this.tpAbout.Name = "tpAbout";
            this.tpAbout.Padding = new System.Windows.Forms.Padding(3);
            this.tpAbout.Size = new System.Drawing.Size(462, 262);
            this.tpAbout.TabIndex = 1;
            this.tpAbout.Text = "关于...";
            this.tpAbout.UseVisualStyleBackColor = true;
            // 
            // lblInfo
            // 
            this.lblInfo.AutoSize = true;
            this.lblInfo.Location = new System.Drawing.Point(148, 159);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(143, 12);
            this.lblInfo.TabIndex = 2;
            this.lblInfo.Text = "目前仅支持srt格式的字幕";
            // 
            // lblProjectName
            // 
            this.lblProjectName.AutoSize = true;
            this.lblProjectName.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProjectName.ForeColor = System.Drawing.Color.DodgerBlue;
            this.lblProjectName.Location = new System.Drawing.Point(62, 23);
            this.lblProjectName.Name = "lblProjectName";
            this.lblProjectName.Size = new System.Drawing.Size(182, 29);
            this.lblProjectName.TabIndex = 0;
            this.lblProjectName.Text = "Subtitle Tool";
            // 
            // lblAuthor
            // 
            this.lblAuthor.AutoSize = true;
            this.lblAuthor.Location = new System.Drawing.Point(166, 74);
            this.lblAuthor.Name = "lblAuthor";
            this.lblAuthor.Size = new System.Drawing.Size(125, 12);
            this.lblAuthor.TabIndex = 1;
            this.lblAuthor.Text = "作者：Velroto@cnblog";
            // 
            // dlgOpen
            // 
            this.dlgOpen.DefaultExt = "srt";
            this.dlgOpen.Filter = "字幕文件(*.srt)|*.srt|所有文件(*.*)|*.*";
            this.dlgOpen.Title = "请选择字幕文件";
            // 
            // frmSubTool
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(494, 368);
            this.Controls.Add(this.tcContents);
            this.Controls.Add(this.gbFileName);
            this.ForeColor = System.Drawing.SystemColors.Highlight;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "frmSubTool";
            this.Text = "Subtitle Tool (c) 2007 by Velroto";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmSubTool_FormClosed);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.frmSubTool_DragDrop);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmSubTool_Paint);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.frmSubTool_DragEnter);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmSubTool_KeyDown);
            this.gbFileName.ResumeLayout(false);
            this.gbFileName.PerformLayout();
            this.tcContents.ResumeLayout(false);
            this.tpSubInfo.ResumeLayout(false);
            this.tpSubInfo.PerformLayout();
            this.gbPlugins.ResumeLayout(false);
            this.gbOption.ResumeLayout(false);
            this.gbOption.PerformLayout();
            this.tpAbout.ResumeLayout(false);
            this.tpAbout.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbFileName;
        private System.Windows.Forms.TextBox tbFileName;
        private System.Windows.Forms.Button btnFileName;
        private System.Windows.Forms.TabControl tcContents;
        private System.Windows.Forms.TabPage tpSubInfo;
        private System.Windows.Forms.TabPage tpAbout;
        private System.Windows.Forms.OpenFileDialog dlgOpen;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label lblAuthor;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label lblProjectName;
        private System.Windows.Forms.GroupBox gbOption;
        private System.Windows.Forms.Button btnExtractSubtitle;
        private System.Windows.Forms.CheckBox cbAutoSaveSubtitle;
        private System.Windows.Forms.CheckBox cbBackupSubtitle;
        private System.Windows.Forms.CheckBox cbReGenerateID;
        private System.Windows.Forms.GroupBox gbPlugins;
        private System.Windows.Forms.CheckBox cbUseUnicode;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.CheckedListBox cbPlugins;
        private System.Windows.Forms.CheckBox cbUseDiffTool;
    }
}
