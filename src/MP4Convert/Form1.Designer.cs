namespace MP4Convert
{
    partial class Form1
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.panel_MENU = new System.Windows.Forms.Panel();
            this.button_CANCEL = new System.Windows.Forms.Button();
            this.groupBox_OUTPUTDIR = new System.Windows.Forms.GroupBox();
            this.button_OUTPUTOPEN = new System.Windows.Forms.Button();
            this.textBox_OUTPUTDIR = new System.Windows.Forms.TextBox();
            this.button_OUTPUTDIR = new System.Windows.Forms.Button();
            this.groupBox_INPUTDIR = new System.Windows.Forms.GroupBox();
            this.button_INPUTOPEN = new System.Windows.Forms.Button();
            this.textBox_INPUTDIR = new System.Windows.Forms.TextBox();
            this.button_INPUTDIR = new System.Windows.Forms.Button();
            this.button_ALLCANCEL = new System.Windows.Forms.Button();
            this.button_ALLSELECT = new System.Windows.Forms.Button();
            this.button_START = new System.Windows.Forms.Button();
            this.checkedListBox = new System.Windows.Forms.CheckedListBox();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panel_MENU.SuspendLayout();
            this.groupBox_OUTPUTDIR.SuspendLayout();
            this.groupBox_INPUTDIR.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_MENU
            // 
            this.panel_MENU.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel_MENU.BackgroundImage")));
            this.panel_MENU.Controls.Add(this.button_CANCEL);
            this.panel_MENU.Controls.Add(this.groupBox_OUTPUTDIR);
            this.panel_MENU.Controls.Add(this.groupBox_INPUTDIR);
            this.panel_MENU.Controls.Add(this.button_ALLCANCEL);
            this.panel_MENU.Controls.Add(this.button_ALLSELECT);
            this.panel_MENU.Controls.Add(this.button_START);
            this.panel_MENU.Location = new System.Drawing.Point(502, 12);
            this.panel_MENU.Name = "panel_MENU";
            this.panel_MENU.Size = new System.Drawing.Size(270, 327);
            this.panel_MENU.TabIndex = 0;
            // 
            // button_CANCEL
            // 
            this.button_CANCEL.BackColor = System.Drawing.SystemColors.Control;
            this.button_CANCEL.Enabled = false;
            this.button_CANCEL.Location = new System.Drawing.Point(181, 291);
            this.button_CANCEL.Name = "button_CANCEL";
            this.button_CANCEL.Size = new System.Drawing.Size(75, 23);
            this.button_CANCEL.TabIndex = 9;
            this.button_CANCEL.Text = "中止";
            this.toolTip1.SetToolTip(this.button_CANCEL, "MP4変換を中止する");
            this.button_CANCEL.UseVisualStyleBackColor = false;
            this.button_CANCEL.Click += new System.EventHandler(this.button_CANCEL_Click);
            // 
            // groupBox_OUTPUTDIR
            // 
            this.groupBox_OUTPUTDIR.BackColor = System.Drawing.Color.Transparent;
            this.groupBox_OUTPUTDIR.Controls.Add(this.button_OUTPUTOPEN);
            this.groupBox_OUTPUTDIR.Controls.Add(this.textBox_OUTPUTDIR);
            this.groupBox_OUTPUTDIR.Controls.Add(this.button_OUTPUTDIR);
            this.groupBox_OUTPUTDIR.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(197)))), ((int)(((byte)(90)))));
            this.groupBox_OUTPUTDIR.Location = new System.Drawing.Point(8, 100);
            this.groupBox_OUTPUTDIR.Margin = new System.Windows.Forms.Padding(8);
            this.groupBox_OUTPUTDIR.Name = "groupBox_OUTPUTDIR";
            this.groupBox_OUTPUTDIR.Size = new System.Drawing.Size(254, 76);
            this.groupBox_OUTPUTDIR.TabIndex = 8;
            this.groupBox_OUTPUTDIR.TabStop = false;
            this.groupBox_OUTPUTDIR.Text = "出力ディレクトリ";
            this.toolTip1.SetToolTip(this.groupBox_OUTPUTDIR, "変換したファイルの出力ディレクトリを入力");
            // 
            // button_OUTPUTOPEN
            // 
            this.button_OUTPUTOPEN.BackColor = System.Drawing.SystemColors.Control;
            this.button_OUTPUTOPEN.Enabled = false;
            this.button_OUTPUTOPEN.ForeColor = System.Drawing.SystemColors.ControlText;
            this.button_OUTPUTOPEN.Location = new System.Drawing.Point(92, 43);
            this.button_OUTPUTOPEN.Name = "button_OUTPUTOPEN";
            this.button_OUTPUTOPEN.Size = new System.Drawing.Size(75, 23);
            this.button_OUTPUTOPEN.TabIndex = 4;
            this.button_OUTPUTOPEN.Text = "開く";
            this.button_OUTPUTOPEN.UseVisualStyleBackColor = false;
            this.button_OUTPUTOPEN.Click += new System.EventHandler(this.button_OUTPUTOPEN_Click);
            // 
            // textBox_OUTPUTDIR
            // 
            this.textBox_OUTPUTDIR.Location = new System.Drawing.Point(6, 18);
            this.textBox_OUTPUTDIR.Name = "textBox_OUTPUTDIR";
            this.textBox_OUTPUTDIR.Size = new System.Drawing.Size(242, 19);
            this.textBox_OUTPUTDIR.TabIndex = 2;
            this.textBox_OUTPUTDIR.TextChanged += new System.EventHandler(this.textBox_OUTPUTDIR_TextChanged);
            // 
            // button_OUTPUTDIR
            // 
            this.button_OUTPUTDIR.BackColor = System.Drawing.SystemColors.Control;
            this.button_OUTPUTDIR.ForeColor = System.Drawing.SystemColors.ControlText;
            this.button_OUTPUTDIR.Location = new System.Drawing.Point(173, 43);
            this.button_OUTPUTDIR.Name = "button_OUTPUTDIR";
            this.button_OUTPUTDIR.Size = new System.Drawing.Size(75, 23);
            this.button_OUTPUTDIR.TabIndex = 3;
            this.button_OUTPUTDIR.Text = "参照...";
            this.button_OUTPUTDIR.UseVisualStyleBackColor = false;
            this.button_OUTPUTDIR.Click += new System.EventHandler(this.button_OUTPUTDIR_Click);
            // 
            // groupBox_INPUTDIR
            // 
            this.groupBox_INPUTDIR.BackColor = System.Drawing.Color.Transparent;
            this.groupBox_INPUTDIR.Controls.Add(this.button_INPUTOPEN);
            this.groupBox_INPUTDIR.Controls.Add(this.textBox_INPUTDIR);
            this.groupBox_INPUTDIR.Controls.Add(this.button_INPUTDIR);
            this.groupBox_INPUTDIR.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(197)))), ((int)(((byte)(90)))));
            this.groupBox_INPUTDIR.Location = new System.Drawing.Point(8, 8);
            this.groupBox_INPUTDIR.Margin = new System.Windows.Forms.Padding(8);
            this.groupBox_INPUTDIR.Name = "groupBox_INPUTDIR";
            this.groupBox_INPUTDIR.Size = new System.Drawing.Size(254, 76);
            this.groupBox_INPUTDIR.TabIndex = 7;
            this.groupBox_INPUTDIR.TabStop = false;
            this.groupBox_INPUTDIR.Text = "入力ディレクトリ";
            this.toolTip1.SetToolTip(this.groupBox_INPUTDIR, "変換したい\"*.264\"ファイルがあるディレクトリを入力");
            // 
            // button_INPUTOPEN
            // 
            this.button_INPUTOPEN.BackColor = System.Drawing.SystemColors.Control;
            this.button_INPUTOPEN.Enabled = false;
            this.button_INPUTOPEN.ForeColor = System.Drawing.SystemColors.ControlText;
            this.button_INPUTOPEN.Location = new System.Drawing.Point(92, 43);
            this.button_INPUTOPEN.Name = "button_INPUTOPEN";
            this.button_INPUTOPEN.Size = new System.Drawing.Size(75, 23);
            this.button_INPUTOPEN.TabIndex = 2;
            this.button_INPUTOPEN.Text = "開く";
            this.button_INPUTOPEN.UseVisualStyleBackColor = false;
            this.button_INPUTOPEN.Click += new System.EventHandler(this.button_INPUTOPEN_Click);
            // 
            // textBox_INPUTDIR
            // 
            this.textBox_INPUTDIR.Location = new System.Drawing.Point(6, 18);
            this.textBox_INPUTDIR.Name = "textBox_INPUTDIR";
            this.textBox_INPUTDIR.Size = new System.Drawing.Size(242, 19);
            this.textBox_INPUTDIR.TabIndex = 0;
            this.textBox_INPUTDIR.TextChanged += new System.EventHandler(this.textBox_INPUTDIR_TextChanged);
            // 
            // button_INPUTDIR
            // 
            this.button_INPUTDIR.BackColor = System.Drawing.SystemColors.Control;
            this.button_INPUTDIR.ForeColor = System.Drawing.SystemColors.ControlText;
            this.button_INPUTDIR.Location = new System.Drawing.Point(173, 43);
            this.button_INPUTDIR.Name = "button_INPUTDIR";
            this.button_INPUTDIR.Size = new System.Drawing.Size(75, 23);
            this.button_INPUTDIR.TabIndex = 1;
            this.button_INPUTDIR.Text = "参照...";
            this.button_INPUTDIR.UseVisualStyleBackColor = false;
            this.button_INPUTDIR.Click += new System.EventHandler(this.button_INPUTDIR_Click);
            // 
            // button_ALLCANCEL
            // 
            this.button_ALLCANCEL.BackColor = System.Drawing.SystemColors.Control;
            this.button_ALLCANCEL.Location = new System.Drawing.Point(181, 187);
            this.button_ALLCANCEL.Name = "button_ALLCANCEL";
            this.button_ALLCANCEL.Size = new System.Drawing.Size(75, 23);
            this.button_ALLCANCEL.TabIndex = 6;
            this.button_ALLCANCEL.Text = "全て解除";
            this.toolTip1.SetToolTip(this.button_ALLCANCEL, "全てのチェックボックスのチェックを外す");
            this.button_ALLCANCEL.UseVisualStyleBackColor = false;
            this.button_ALLCANCEL.Click += new System.EventHandler(this.button_ALLCANCEL_Click);
            // 
            // button_ALLSELECT
            // 
            this.button_ALLSELECT.BackColor = System.Drawing.SystemColors.Control;
            this.button_ALLSELECT.Location = new System.Drawing.Point(100, 187);
            this.button_ALLSELECT.Name = "button_ALLSELECT";
            this.button_ALLSELECT.Size = new System.Drawing.Size(75, 23);
            this.button_ALLSELECT.TabIndex = 5;
            this.button_ALLSELECT.Text = "全て選択";
            this.toolTip1.SetToolTip(this.button_ALLSELECT, "全てのチェックボックスにチェックを入れる");
            this.button_ALLSELECT.UseVisualStyleBackColor = false;
            this.button_ALLSELECT.Click += new System.EventHandler(this.button_ALLSELECT_Click);
            // 
            // button_START
            // 
            this.button_START.BackColor = System.Drawing.SystemColors.Control;
            this.button_START.Location = new System.Drawing.Point(100, 291);
            this.button_START.Name = "button_START";
            this.button_START.Size = new System.Drawing.Size(75, 23);
            this.button_START.TabIndex = 4;
            this.button_START.Text = "開始";
            this.toolTip1.SetToolTip(this.button_START, "選択されたファイルのMP4変換を開始する");
            this.button_START.UseVisualStyleBackColor = false;
            this.button_START.Click += new System.EventHandler(this.button_START_Click);
            // 
            // checkedListBox
            // 
            this.checkedListBox.CheckOnClick = true;
            this.checkedListBox.Font = new System.Drawing.Font("MS UI Gothic", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.checkedListBox.FormattingEnabled = true;
            this.checkedListBox.HorizontalScrollbar = true;
            this.checkedListBox.Location = new System.Drawing.Point(12, 12);
            this.checkedListBox.Name = "checkedListBox";
            this.checkedListBox.Size = new System.Drawing.Size(484, 327);
            this.checkedListBox.TabIndex = 1;
            this.toolTip1.SetToolTip(this.checkedListBox, "入力ディレクトリ内の\"*.264\"ファイル一覧");
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 5000;
            this.toolTip1.InitialDelay = 1000;
            this.toolTip1.ReshowDelay = 100;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.ClientSize = new System.Drawing.Size(784, 362);
            this.Controls.Add(this.checkedListBox);
            this.Controls.Add(this.panel_MENU);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(800, 400);
            this.MinimumSize = new System.Drawing.Size(800, 400);
            this.Name = "Form1";
            this.Text = "MP4変換ツール";
            this.panel_MENU.ResumeLayout(false);
            this.groupBox_OUTPUTDIR.ResumeLayout(false);
            this.groupBox_OUTPUTDIR.PerformLayout();
            this.groupBox_INPUTDIR.ResumeLayout(false);
            this.groupBox_INPUTDIR.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel_MENU;
        private System.Windows.Forms.Button button_START;
        private System.Windows.Forms.Button button_OUTPUTDIR;
        private System.Windows.Forms.TextBox textBox_OUTPUTDIR;
        private System.Windows.Forms.Button button_INPUTDIR;
        private System.Windows.Forms.TextBox textBox_INPUTDIR;
        private System.Windows.Forms.CheckedListBox checkedListBox;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.Button button_ALLCANCEL;
        private System.Windows.Forms.Button button_ALLSELECT;
        private System.Windows.Forms.GroupBox groupBox_OUTPUTDIR;
        private System.Windows.Forms.GroupBox groupBox_INPUTDIR;
        private System.Windows.Forms.Button button_OUTPUTOPEN;
        private System.Windows.Forms.Button button_INPUTOPEN;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button button_CANCEL;
    }
}
