/*
 * Keeps the computer clock in step with a network time server, from a window that can hide in the
 * tray. Load fills the server list, reads the startup entry and usage counter from the registry,
 * and may start a fetch at once. A fetch runs on a background thread; timerNTP watches it, and
 * ConnectNTPServerAgain moves down the list after about five seconds. The thread writes dtNTP and
 * raises gbNTPGeted, which timerNow polls each second on the UI thread to show the running time,
 * stop the search and, for automatic runs, call SetNTPTimeToLocal. Closing the window only hides
 * it; the tray menu's exit ends the program.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Management;
using System.Threading;
using System.IO;

namespace SNTPTime
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Mirrors the Win32 SYSTEMTIME layout: eight 16-bit fields in exactly this order. Because
        /// it is a class, it is marshalled as a pointer to the structure, and reordering the fields
        /// would break that layout.
        /// </summary>
        [StructLayoutAttribute(LayoutKind.Sequential)]
        public class SystemTime
        {
            public ushort wYear;
            public ushort wMonth;
            public ushort wDayOfWeek;
            public ushort wDay;
            public ushort wHour;
            public ushort wMinute;
            public ushort wSecond;
            public ushort wMilliseconds;
        };
        [DllImport("Kernel32.dll")]
        public static extern void GetLocalTime(SystemTime st); //获取系统时间
        /// <summary>
        /// The fields are taken as local time.
        /// </summary>
        [DllImport("Kernel32.dll")]
        public static extern void SetLocalTime(SystemTime st); //设置系统时间

        /// <summary>
        /// Latest server time. The fetch thread writes it, and the UI thread then moves it on by
        /// gNTPStopWatch's elapsed time.
        /// </summary>
        DateTime dtNTP;
        /// <summary>
        /// Runs from the moment dtNTP was fetched or last moved on.
        /// </summary>
        private Stopwatch gNTPStopWatch = new Stopwatch();
        /// <summary>
        /// Set by the fetch thread once dtNTP holds a reply. timerNow_Tick acts only while it is
        /// true, and callers clear it before a new fetch so the old time is not used.
        /// </summary>
        static bool gbNTPGeted = false;
        /// <summary>
        /// Makes the one-time work after a reply run on the first tick only: enabling the button,
        /// stopping the search and setting the status text. ConnectNTPServer resets it.
        /// </summary>
        private bool gbClearAfterNTPGetted = false;
        /// <summary>
        /// Times the current attempt. It runs only while a server is being tried, and timerNTP_Tick
        /// reads it to decide when to give up on that server.
        /// </summary>
        private Stopwatch gStopWatch;
        private TimeSpan gTimeSpan;
        /// <summary>
        /// Servers are tried in this order after a failure. The array's length also sizes
        /// gtNTPServerThread, so it bounds gnNum.
        /// </summary>
        private string[] gNTPIPArray;
        /// <summary>
        /// The server the next fetch thread connects to; it is set before that thread starts.
        /// </summary>
        private string gsNTPIP;
        /// <summary>
        /// Index of the current attempt into both gtNTPServerThread and gNTPIPArray, from 0 to the
        /// list length minus one.
        /// </summary>
        private int gnNum;
        private Thread[] gtNTPServerThread;
        /// <summary>
        /// Set by startup and by timerAutoRun_Tick, so the next successful fetch is applied to the
        /// clock without a click. It is cleared when used.
        /// </summary>
        private bool gbAutoSetNTPTime = false;
        /// <summary>
        /// Only a click sets this, so only manual runs show the success dialog.
        /// </summary>
        private bool gbManualSetNTPTime = false;

        //检查注册信息
        private bool bgRegistered = false;
        /// <summary>
        /// Launch count kept in the registry and raised by one on each load. The trial checks allow
        /// uses while it is below 10.
        /// </summary>
        private int ngUseTime = 1;

        public Form1()
        {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            gNTPIPArray = new string[] {"120.25.115.20", "203.107.6.88","61.164.36.105","202.112.29.82","202.120.2.101","210.72.145.44","203.117.180.36","131.107.1.10",
                                                "64.236.96.53", "130.149.17.21",
"66.92.68.246",
"18.145.0.30",
"137.92.140.80",
"133.100.9.2",
"128.118.46.3" };
            // 配置文件中的 NTPServers（逗号分隔）代替内置的服务器列表。
            string sNTPServers = System.Configuration.ConfigurationManager.AppSettings["NTPServers"];
            if (sNTPServers != null) { gNTPIPArray = sNTPServers.Split(','); }

            foreach (string s in gNTPIPArray)
            {
                this.cmbNTPServer.Items.Add(s);
            }
            // Preselects the first server. ConnectNTPServer reads whatever text the combo then
            // holds, so a typed host works too.
            this.cmbNTPServer.Text = gNTPIPArray[0];
            toolStripStatusLabel1.Text = "欢迎使用电脑校时器软件！该软件的校时时差可以达到毫秒级！";


            gStopWatch = new Stopwatch();
            // One slot per server, since each failed attempt moves on to the next index.
            gtNTPServerThread = new Thread[gNTPIPArray.Length];
            // The once-a-second display also notices when a fetch has finished.
            timerNow.Start();

            Microsoft.Win32.RegistryKey theRKey;
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine;
            // Opened for writing under HKLM. This and the later key writes need write access to
            // that hive.
            theRKey = key.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
            if (theRKey == null)
            {
                // A newly created key has no entry, so the box keeps its designed unchecked state.
                theRKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run");
            }
            else
            {
                // A Run entry named after the product means autostart is on. Setting Checked fires
                // checkBoxAutoRun_CheckedChanged, which writes the same entry again.
                if (theRKey.GetValue(Application.ProductName) == null)
                {
                    this.checkBoxAutoRun.Checked = false;
                }
                else
                {
                    this.checkBoxAutoRun.Checked = true;
                    gbAutoSetNTPTime = true;
                    // Must come after the combo text is set above, since the fetch reads its
                    // server from there. With gbAutoSetNTPTime set, the clock is set as soon as
                    // the reply arrives.
                    ConnectNTPServer();
                }
            }
            theRKey.Close();
            key.Close();

            //检查是否注册
            string sLicense;
            Microsoft.Win32.RegistryKey theLicenseKey;
            Microsoft.Win32.RegistryKey licenseKey = Microsoft.Win32.Registry.LocalMachine;
            theLicenseKey = key.OpenSubKey("SOFTWARE\\Prirevik\\SNTPTime", true);
            if (theLicenseKey == null)
            {
                // First launch stores an empty license and a use count of 1.
                theLicenseKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("SOFTWARE\\Prirevik\\SNTPTime");
                theLicenseKey.SetValue("license", "");
                theLicenseKey.SetValue("usetime", "1");
                ngUseTime = 1;

            }
            else
            {
                // Counts as registered when the stored value is longer than seven characters and
                // starts with the fixed prefix checked below.
                sLicense = theLicenseKey.GetValue("license").ToString();
                if (sLicense.Length > 7)
                {
                    if (sLicense.Substring(0, 7) == "1HAIO-U")
                    {
                        bgRegistered = true;
                    }
                }
                string sUseTime = theLicenseKey.GetValue("usetime").ToString();
                // The stored count is raised and written back, so each load counts as one use; for
                // example, "4" becomes 5. A value that is not a number makes int.Parse throw.
                ngUseTime = int.Parse(sUseTime);
                ngUseTime = ngUseTime + 1;
                sUseTime = ngUseTime.ToString();
                theLicenseKey.SetValue("usetime", sUseTime);
            }

            theLicenseKey.Close();
            licenseKey.Close();

            // Runs last, after setup: it applies any pending updater file and starts the updater
            // if one is present.
            StartUpdate();
        }

        private void timerNow_Tick(object sender, EventArgs e)
        {
            DateTime dtHost = System.DateTime.Now;
            // {0:F} is the current culture's full date and long time pattern.
            tbHostTime.Text = string.Format("{0:F}", dtHost);

            // dtNTP is fetched once, then moved on each tick by the time that really passed, so
            // the shown time keeps running. Example: 12:00:00.250, fetched 0.4 s before the first
            // tick, becomes 12:00:00.650.
            if (gbNTPGeted)
            {
                dtNTP = dtNTP.Add(gNTPStopWatch.Elapsed);
                gNTPStopWatch.Restart();
                tbNTP.Text = string.Format("{0:F}", dtNTP);

                // First tick after a reply: stop the search and show which server answered, which
                // may be a fallback rather than the one first chosen.
                if (!gbClearAfterNTPGetted)
                {
                    this.btnSetNTPTime.Enabled = true;
                    this.btnSetNTPTime.Focus();

                    gbClearAfterNTPGetted = true;
                    cmbNTPServer.Text = gsNTPIP;
                    toolStripStatusLabel1.Text = "连接NTP服务器(IP:" + gsNTPIP + ")成功！您现在可以点击【开始校时】按钮对本机时间校时 :-)";

                    ClearAfterNTPGetted();
                }

                // The flag is cleared before the clock is set, so later ticks don't set it again.
                if (gbAutoSetNTPTime)
                {
                    gbAutoSetNTPTime = false;
                    SetNTPTimeToLocal();
                }
            }

        }


        private void timerNTP_Tick(object sender, EventArgs e)
        {
            if (gStopWatch.IsRunning)
            {
                gTimeSpan = gStopWatch.Elapsed;
                // Seconds is the seconds part of the elapsed time. The timer ticks each second and
                // the stopwatch is reset for every attempt, so each server gets about five
                // seconds.
                if (gTimeSpan.Seconds > 4)
                {
                    ConnectNTPServerAgain();
                }
            }
        }

        private void ClearAfterNTPGetted()
        {
            if (gStopWatch.IsRunning)
            {
                gStopWatch.Stop();
                gStopWatch.Reset();
            }
            timerNTP.Stop();

            // Aborts every thread started in this search, up to the current index, then returns
            // the index to 0.
            for (int i = 0; i <= gnNum; i++)
            {
                if (gtNTPServerThread[i] != null)
                {
                    if (gtNTPServerThread[i].IsAlive)
                    {
                        gtNTPServerThread[i].Abort();
                    }
                }
            }
            gnNum = 0;
        }

        private void btnGetNTP_Click(object sender, EventArgs e)
        {
            // While the flag is clear, timerNow stops showing the old time until a new reply
            // arrives.
            gbNTPGeted = false;
            ConnectNTPServer();
        }

        /// <summary>
        /// Starts a new search at slot 0 with the server from the combo. The stopwatch is reset
        /// before it starts, so the timeout counts from this attempt.
        /// </summary>
        private void ConnectNTPServer()
        {
            gbClearAfterNTPGetted = false;
            gnNum = 0;
            if (gStopWatch.IsRunning)
            {
                gStopWatch.Stop();
                gStopWatch.Reset();
            }

            gsNTPIP = this.cmbNTPServer.Text;
            toolStripStatusLabel1.Text = "正在连接NTP服务器(IP:" + gsNTPIP + ")，连接速度由您的网络状况决定，请稍后……";

            gtNTPServerThread[gnNum] = new Thread(new ThreadStart(ThreadConnectNTPServer));
            gtNTPServerThread[gnNum].IsBackground = true;
            gtNTPServerThread[gnNum].Start();

            timerNTP.Start();
            gStopWatch.Start();
        }

        /// <summary>
        /// Runs on a worker thread; 123 is the standard NTP port. On success it stores the reply
        /// time, restarts gNTPStopWatch so the time can be moved on later, and sets the flag last.
        /// Any failure is swallowed, and timerNTP's timeout then moves to the next server.
        /// </summary>
        private void ThreadConnectNTPServer()
        {

            SNTPTimeClient c = new SNTPTimeClient(gsNTPIP, "123");
            try
            {
                c.Connect();
                this.dtNTP = c.ReceiveTimestamp;
                gNTPStopWatch.Restart();
                gbNTPGeted = true;

            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Called when an attempt times out: it aborts that thread and tries the next list entry
        /// with a fresh stopwatch. The next entry is gNTPIPArray[gnNum + 1], so the first retry is
        /// the list's second entry, whatever the combo named.
        /// </summary>
        private void ConnectNTPServerAgain()
        {
            if (gtNTPServerThread[this.gnNum].IsAlive)
            {
                gtNTPServerThread[this.gnNum].Abort();
            }
            gStopWatch.Stop();
            gStopWatch.Reset();

            // With the 15 built-in servers, the search ends once index 14 fails. The stopwatch
            // stays stopped, so timerNTP_Tick then does nothing until the next search.
            if (gnNum >= gNTPIPArray.Length - 1)
            {
                toolStripStatusLabel1.Text = "连接NTP服务器失败！无法获取标准时间 :-(";
                return;
            }

            this.gnNum = this.gnNum + 1;
            toolStripStatusLabel1.Text = "连接NTP服务器(IP:" + this.gsNTPIP + ")失败，继续连接下一个NTP服务器(IP:" + gNTPIPArray[gnNum] + ")";
            this.gsNTPIP = gNTPIPArray[gnNum];

            gtNTPServerThread[gnNum] = new Thread(new ThreadStart(ThreadConnectNTPServer));
            gtNTPServerThread[gnNum].IsBackground = true;
            gtNTPServerThread[gnNum].Start();

            gStopWatch.Start();
        }

        /// <summary>
        /// Unregistered copies show the uses left: 10 minus the launch count, never below 0. On the
        /// 3rd launch it shows 7; at 0 the clock is not set.
        /// </summary>
        private void btnSetNTPTime_Click(object sender, EventArgs e)
        {
            /////////判断是否注册
            if (!bgRegistered)
            {
                int nLastTime = 0;
                if (ngUseTime < 10) { nLastTime = 10 - ngUseTime; }
                MessageBox.Show("该软件还没有注册！您还可以使用" + nLastTime.ToString() + "次！", "消息提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                if (nLastTime == 0)
                {
                    return;
                }
            }
            //////////

            gbManualSetNTPTime = true;
            SetNTPTimeToLocal();
        }

        private void SetNTPTimeToLocal()
        {
            // The host time is read before the clock changes, for the before-and-after message.
            string sHostTime = tbHostTime.Text;
            // Moved on to this moment, as in timerNow_Tick.
            dtNTP = dtNTP.Add(gNTPStopWatch.Elapsed);
            gNTPStopWatch.Restart();
            tbNTP.Text = string.Format("{0:F}", dtNTP);

            // Copies the server time field by field. The 0–6 DayOfWeek value, counted from Sunday,
            // matches SYSTEMTIME's numbering.
            SystemTime st = new SystemTime();
            st.wYear = (ushort)dtNTP.Year;
            st.wMonth = (ushort)dtNTP.Month;
            st.wDay = (ushort)dtNTP.Day;
            st.wDayOfWeek = (ushort)dtNTP.DayOfWeek;

            st.wHour = (ushort)dtNTP.Hour;
            st.wMinute = (ushort)dtNTP.Minute;
            st.wSecond = (ushort)dtNTP.Second;
            st.wMilliseconds = (ushort)dtNTP.Millisecond;

            SetLocalTime(st);

            if (gbManualSetNTPTime)
            {
                MessageBox.Show(string.Format("本机时间校时成功！\n校准前：{0}\n校准后：{1}", sHostTime, tbNTP.Text), "成功信息!", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                gbManualSetNTPTime = false;
            }
            // The status line is updated on automatic runs too.
            toolStripStatusLabel1.Text = string.Format("本机时间校时成功！校准前：{0} 校准后：{1}", sHostTime, tbNTP.Text);
        }

        private void checkBoxAutoRun_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Runs whenever Checked changes, including when Form1_Load sets it. Errors and the
                // false result are ignored, so the box can show a state the registry does not
                // hold.
                runWhenStart(this.checkBoxAutoRun.Checked, Application.ProductName, Application.ExecutablePath);
            }
            catch
            {

            }

        }
        /// <summary>
        /// Adds or removes the HKLM Run entry named exeName. It returns false if the write or
        /// delete throws, for example when deleting an entry that does not exist.
        /// </summary>
        public static bool runWhenStart(bool started, string exeName, string path)
        {
            Microsoft.Win32.RegistryKey HKLM = Microsoft.Win32.Registry.LocalMachine;
            Microsoft.Win32.RegistryKey Run = HKLM.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
            if (Run == null)
                Run = HKLM.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run");
            if (started == true)
            {
                try { Run.SetValue(exeName, path); Run.Close(); }
                catch { Run.Close(); return false; }
            }
            else
            {
                try { Run.DeleteValue(exeName); Run.Close(); }
                catch { Run.Close(); return false; }
            }
            return true;
        }

        #region 程序自动更新
        /// <summary>
        /// First renames a pending update.exe.new over update.exe. If update.exe then exists, it
        /// starts minimized in the program folder; a failed start is ignored.
        /// </summary>
        protected void StartUpdate()
        {
            //获得文件的路径
            string sOldPath;
            sOldPath = Application.StartupPath;

            string sUpdateFile = sOldPath + @"\\update.exe";
            //检查是否有写文件update.new.exe
            RenameNewFile("update.exe");
            if (!File.Exists(sUpdateFile))
            {
                return;
            }
            ProcessStartInfo myInfo = new ProcessStartInfo();
            myInfo.FileName = sUpdateFile;
            myInfo.Arguments = "电脑自动关机软件:AutoShutdown";
            myInfo.WindowStyle = ProcessWindowStyle.Minimized;
            myInfo.WorkingDirectory = sOldPath;
            try
            {
                Process.Start(myInfo);
            }
            catch (System.ComponentModel.Win32Exception)
            {
            }
        }



        /// <summary>
        /// If sFileName.new exists in the startup folder, it replaces sFileName. The old file is
        /// deleted first, because MoveTo throws when the target already exists.
        /// </summary>
        protected void RenameNewFile(string sFileName)
        {
            string sNewFile = sFileName + @".new";
            if (!File.Exists(Application.StartupPath + @"\" + sNewFile))
            {
                return;
            }
            bool bExist = System.IO.File.Exists(Application.StartupPath + @"\" + sFileName);
            //获得文件的路径
            string sOldPath = Application.StartupPath;
            string sOldFile = sOldPath + @"\" + sFileName;
            string sNewFileP = sOldPath + @"\" + sNewFile;
            if (!bExist)
            {
                FileInfo fi = new FileInfo(sNewFileP);
                fi.MoveTo(sOldFile);
            }
            else
            {
                System.IO.File.Delete(sOldFile);

                FileInfo fi = new FileInfo(sNewFileP);
                fi.MoveTo(sOldFile);
            }
        }

        #endregion

        /// <summary>
        /// Same trial check as btnSetNTPTime_Click. With no uses left, it returns before the timer
        /// is started or stopped.
        /// </summary>
        private void checkBoxTimerAutoRun_CheckedChanged(object sender, EventArgs e)
        {
            ////////判断是否注册
            if (!bgRegistered)
            {
                int nLastTime = 0;
                if (ngUseTime < 10) { nLastTime = 10 - ngUseTime; }
                MessageBox.Show("该软件还没有注册！您还可以使用" + nLastTime.ToString() + "次！", "消息提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                if (nLastTime == 0)
                {
                    return;
                }
            }
            //////////

            if (checkBoxTimerAutoRun.Checked)
            {
                int nHours = decimal.ToInt32(nudHours.Value);
                // Hours to milliseconds: 1 hour gives 3,600,000. The interval is read only when
                // the box becomes ticked, so a later change to nudHours has no effect until the
                // box is ticked again.
                this.timerAutoRun.Interval = nHours * 60 * 60 * 1000;
                timerAutoRun.Start();
            }
            else
            {
                timerAutoRun.Stop();
            }
        }

        private void timerAutoRun_Tick(object sender, EventArgs e)
        {
            // As in btnGetNTP_Click, the time of the last fetch is not taken as the new result.
            gbNTPGeted = false;
            gbAutoSetNTPTime = true;
            ConnectNTPServer();
        }

        /// <summary>
        /// Aborts any fetch threads. When the user closes the window, the close is cancelled and
        /// the form hidden, so the program stays in the tray; other reasons, such as
        /// Application.Exit, close normally.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            for (int i = 0; i <= this.gnNum; i++)
            {
                if (gtNTPServerThread[i] != null)
                {
                    if (gtNTPServerThread[i].IsAlive)
                    {
                        gtNTPServerThread[i].Abort();
                    }
                }
            }

            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.ShowInTaskbar = false;
                this.Hide();
            }
        }

        /// <summary>
        /// Shows the hidden window again; ShowInTaskbar stays false after a close to the tray.
        /// </summary>
        private void 显示ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Visible)
            { }
            else
            { this.Visible = true; }

        }

        private void 关于ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shown modeless and owned by this form.
            About frmAbout = new About();
            frmAbout.Owner = this;
            frmAbout.Show();
        }

        private void 注册RToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Register frmRegister = new Register();
            frmRegister.Owner = this;
            frmRegister.Show();
        }

        private void 退出XToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The tray icon is taken down while the window system still runs.
            notifyIcon1.Visible = false;
            Application.Exit();
        }

        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (Visible)
            { }
            else
            { this.Visible = true; }
        }




    }
}
