namespace SNTPTime
{
    partial class Form1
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.btnGetNTP = new System.Windows.Forms.Button();
            this.timerNow = new System.Windows.Forms.Timer(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tbNTP = new System.Windows.Forms.TextBox();
            this.tbHostTime = new System.Windows.Forms.TextBox();
            this.btnSetNTPTime = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cmbNTPServer = new System.Windows.Forms.ComboBox();
            this.checkBoxAutoRun = new System.Windows.Forms.CheckBox();
            this.timerNTP = new System.Windows.Forms.Timer(this.components);
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.checkBoxTimerAutoRun = new System.Windows.Forms.CheckBox();
            this.nudHours = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.timerAutoRun = new System.Windows.Forms.Timer(this.components);
            this.contextMenuStripNI = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.显示ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.关于ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.退出XToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.注册RToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudHours)).BeginInit();
            this.contextMenuStripNI.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnGetNTP
            // 
            this.btnGetNTP.Location = new System.Drawing.Point(365, 63);
            this.btnGetNTP.Name = "btnGetNTP";
            this.btnGetNTP.Size = new System.Drawing.Size(99, 23);
            this.btnGetNTP.TabIndex = 0;
            this.btnGetNTP.Text = "获取标准时间";
            this.btnGetNTP.UseVisualStyleBackColor = true;
            this.btnGetNTP.Click += new System.EventHandler(this.btnGetNTP_Click);
            // 
            // timerNow
            // 
            this.timerNow.Interval = 1000;
            this.timerNow.Tick += new System.EventHandler(this.timerNow_Tick);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(97, 68);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "标准时间:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(97, 111);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "本机时间:";
            // 
            // tbNTP
            // 
            this.tbNTP.Location = new System.Drawing.Point(162, 64);
            this.tbNTP.Name = "tbNTP";
            this.tbNTP.Size = new System.Drawing.Size(186, 21);
            this.tbNTP.TabIndex = 3;
            // 
            // tbHostTime
            // 
            this.tbHostTime.Location = new System.Drawing.Point(162, 106);
            this.tbHostTime.Name = "tbHostTime";
            this.tbHostTime.Size = new System.Drawing.Size(186, 21);
            this.tbHostTime.TabIndex = 4;
            // 
            // btnSetNTPTime
            // 
            this.btnSetNTPTime.Enabled = false;
            this.btnSetNTPTime.Location = new System.Drawing.Point(365, 106);
            this.btnSetNTPTime.Name = "btnSetNTPTime";
            this.btnSetNTPTime.Size = new System.Drawing.Size(99, 23);
            this.btnSetNTPTime.TabIndex = 5;
            this.btnSetNTPTime.Text = "开始校时";
            this.btnSetNTPTime.UseVisualStyleBackColor = true;
            this.btnSetNTPTime.Click += new System.EventHandler(this.btnSetNTPTime_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.Location = new System.Drawing.Point(53, 156);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(455, 12);
            this.label3.TabIndex = 6;
            this.label3.Text = "                                                                           ";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(85, 199);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(71, 12);
            this.label4.TabIndex = 7;
            this.label4.Text = "时间服务器:";
            // 
            // cmbNTPServer
            // 
            this.cmbNTPServer.FormattingEnabled = true;
            this.cmbNTPServer.Location = new System.Drawing.Point(162, 196);
            this.cmbNTPServer.Name = "cmbNTPServer";
            this.cmbNTPServer.Size = new System.Drawing.Size(186, 20);
            this.cmbNTPServer.TabIndex = 8;
            // 
            // checkBoxAutoRun
            // 
            this.checkBoxAutoRun.AutoSize = true;
            this.checkBoxAutoRun.Location = new System.Drawing.Point(73, 257);
            this.checkBoxAutoRun.Name = "checkBoxAutoRun";
            this.checkBoxAutoRun.Size = new System.Drawing.Size(132, 16);
            this.checkBoxAutoRun.TabIndex = 10;
            this.checkBoxAutoRun.Text = "开机后自动校时一次";
            this.checkBoxAutoRun.UseVisualStyleBackColor = true;
            this.checkBoxAutoRun.CheckedChanged += new System.EventHandler(this.checkBoxAutoRun_CheckedChanged);
            // 
            // timerNTP
            // 
            this.timerNTP.Interval = 1000;
            this.timerNTP.Tick += new System.EventHandler(this.timerNTP_Tick);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 293);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(561, 22);
            this.statusStrip1.TabIndex = 13;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(0, 17);
            // 
            // checkBoxTimerAutoRun
            // 
            this.checkBoxTimerAutoRun.AutoSize = true;
            this.checkBoxTimerAutoRun.Location = new System.Drawing.Point(245, 257);
            this.checkBoxTimerAutoRun.Name = "checkBoxTimerAutoRun";
            this.checkBoxTimerAutoRun.Size = new System.Drawing.Size(48, 16);
            this.checkBoxTimerAutoRun.TabIndex = 14;
            this.checkBoxTimerAutoRun.Text = "每隔";
            this.checkBoxTimerAutoRun.UseVisualStyleBackColor = true;
            this.checkBoxTimerAutoRun.CheckedChanged += new System.EventHandler(this.checkBoxTimerAutoRun_CheckedChanged);
            // 
            // nudHours
            // 
            this.nudHours.Location = new System.Drawing.Point(290, 254);
            this.nudHours.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudHours.Name = "nudHours";
            this.nudHours.Size = new System.Drawing.Size(38, 21);
            this.nudHours.TabIndex = 15;
            this.nudHours.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(331, 259);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(77, 12);
            this.label5.TabIndex = 16;
            this.label5.Text = "小时校时一次";
            // 
            // timerAutoRun
            // 
            this.timerAutoRun.Tick += new System.EventHandler(this.timerAutoRun_Tick);
            // 
            // contextMenuStripNI
            // 
            this.contextMenuStripNI.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.显示ToolStripMenuItem,
            this.关于ToolStripMenuItem,
            this.注册RToolStripMenuItem,
            this.退出XToolStripMenuItem});
            this.contextMenuStripNI.Name = "contextMenuStripNI";
            this.contextMenuStripNI.Size = new System.Drawing.Size(117, 92);
            // 
            // 显示ToolStripMenuItem
            // 
            this.显示ToolStripMenuItem.Name = "显示ToolStripMenuItem";
            this.显示ToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.显示ToolStripMenuItem.Text = "显示(&S)";
            this.显示ToolStripMenuItem.Click += new System.EventHandler(this.显示ToolStripMenuItem_Click);
            // 
            // 关于ToolStripMenuItem
            // 
            this.关于ToolStripMenuItem.Name = "关于ToolStripMenuItem";
            this.关于ToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.关于ToolStripMenuItem.Text = "关于(&A)";
            this.关于ToolStripMenuItem.Click += new System.EventHandler(this.关于ToolStripMenuItem_Click);
            // 
            // 退出XToolStripMenuItem
            // 
            this.退出XToolStripMenuItem.Name = "退出XToolStripMenuItem";
            this.退出XToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.退出XToolStripMenuItem.Text = "退出(&X)";
            this.退出XToolStripMenuItem.Click += new System.EventHandler(this.退出XToolStripMenuItem_Click);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStripNI;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "电脑自动校时器";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDoubleClick);
            // 
            // 注册RToolStripMenuItem
            // 
            this.注册RToolStripMenuItem.Name = "注册RToolStripMenuItem";
            this.注册RToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.注册RToolStripMenuItem.Text = "注册(&R)";
            this.注册RToolStripMenuItem.Click += new System.EventHandler(this.注册RToolStripMenuItem_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Ivory;
            this.ClientSize = new System.Drawing.Size(561, 315);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.nudHours);
            this.Controls.Add(this.checkBoxTimerAutoRun);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.checkBoxAutoRun);
            this.Controls.Add(this.cmbNTPServer);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnSetNTPTime);
            this.Controls.Add(this.tbHostTime);
            this.Controls.Add(this.tbNTP);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnGetNTP);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "北京时间电脑自动校时器v3.0";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudHours)).EndInit();
            this.contextMenuStripNI.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnGetNTP;
        private System.Windows.Forms.Timer timerNow;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbNTP;
        private System.Windows.Forms.TextBox tbHostTime;
        private System.Windows.Forms.Button btnSetNTPTime;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cmbNTPServer;
        private System.Windows.Forms.CheckBox checkBoxAutoRun;
        private System.Windows.Forms.Timer timerNTP;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.CheckBox checkBoxTimerAutoRun;
        private System.Windows.Forms.NumericUpDown nudHours;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Timer timerAutoRun;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripNI;
        private System.Windows.Forms.ToolStripMenuItem 显示ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 关于ToolStripMenuItem;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ToolStripMenuItem 退出XToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 注册RToolStripMenuItem;
    }
}
