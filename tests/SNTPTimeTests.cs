/*
 * Drives the real forms in-process: each test constructs and shows Form1 without Application.Run
 * and pumps messages through Run, which also closes every message box and collects its text.
 * FreshStart removes the program's registry key and startup entry, clears the static fetch flag
 * and sets the clock to NotSet, so each test begins as a first launch and any clock change is
 * visible. Controls, private fields and handlers are reached by name through reflection, so
 * renaming them in Form1 breaks these tests.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using NUnit.Framework;

namespace SNTPTime.Tests
{
    /// <summary>
    /// Run by stubs/sandbox.sh test: under Xvfb, in a network namespace with chronyd on
    /// 127.0.0.1:123, libKernel32.so preloaded and a fresh registry folder. App.config lists
    /// 127.0.0.2 (no answer) then 127.0.0.1.
    /// </summary>
    [TestFixture]
    public class SNTPTimeTests
    {
        const string RunKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
        const string ProgramKey = @"SOFTWARE\Prirevik\SNTPTime";
        // Application.ProductName as the program's own code sees it (AssemblyProduct).
        const string ProductName = "SNTPTime";
        /// <summary>
        /// Instance members only; static fields need BindingFlags.Static, as Fetched shows.
        /// </summary>
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// The clock value FreshStart sets; a clock still equal to it was not set by the program.
        /// </summary>
        static readonly DateTime NotSet = new DateTime(2000, 1, 1);
        static readonly FieldInfo Fetched = typeof(Form1).GetField("gbNTPGeted", BindingFlags.NonPublic | BindingFlags.Static);

        [SetUp]
        public void FreshStart()
        {
            // Passing false keeps both deletions quiet when nothing is there yet.
            Registry.LocalMachine.DeleteSubKeyTree(ProgramKey, false);
            using (RegistryKey run = Registry.LocalMachine.CreateSubKey(RunKey))
            {
                run.DeleteValue(ProductName, false);
            }
            // One Form1 a process in the program; here the static flag of an earlier test is cleared.
            Fetched.SetValue(null, false);
            // Only the date is given, so the time fields stay zero and the clock reads NotSet.
            Form1.SetLocalTime(new Form1.SystemTime { wYear = 2000, wMonth = 1, wDay = 1 });
        }

        [TearDown]
        public void CloseForms()
        {
            // Copied first, since disposing a form removes it from OpenForms.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                f.Dispose();
            }
        }

        static Form1 Launch()
        {
            Form1 f = new Form1();
            f.Show();
            return f;
        }

        static object Get(object o, string field)
        {
            // Searches only the runtime type's own instance non-public fields; static and
            // base-class private fields are not found.
            return o.GetType().GetField(field, Private).GetValue(o);
        }

        static T Find<T>(Form f, string name) where T : Control
        {
            // Only direct children of the form, matched by Name; controls inside containers are
            // not found.
            return (T)f.Controls[name];
        }

        static string Status(Form1 f)
        {
            // A ToolStripStatusLabel is not a Control, so it is read through its field.
            return ((ToolStripStatusLabel)Get(f, "toolStripStatusLabel1")).Text;
        }

        static DateTime Clock()
        {
            Form1.SystemTime st = new Form1.SystemTime();
            Form1.GetLocalTime(st);
            return new DateTime(st.wYear, st.wMonth, st.wDay, st.wHour, st.wMinute, st.wSecond, st.wMilliseconds);
        }

        /// <summary>
        /// Calls action, then runs the message loop until done() or the time is up. Every message
        /// box shown meanwhile is closed, and its text returned.
        /// </summary>
        static List<string> Run(Action action, Func<bool> done, double seconds)
        {
            List<string> texts = new List<string>();
            System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer();
            closer.Interval = 200;
            // MessageBox.Show runs its own modal loop, where this timer still ticks, so boxes
            // raised inside action are closed even when seconds is zero.
            closer.Tick += delegate
            {
                // MessageBoxForm and msgbox_text are the runtime Windows Forms implementation's
                // own names; ToList copies the set before Close changes it.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(b => b.GetType().Name == "MessageBoxForm").ToList())
                {
                    texts.Add((string)Get(box, "msgbox_text"));
                    box.Close();
                }
            };
            closer.Start();
            action();
            DateTime end = DateTime.Now.AddSeconds(seconds);
            // With done already true the loop is skipped, so only boxes raised inside action are
            // collected.
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            // A box shown after this point is no longer closed.
            closer.Dispose();
            return texts;
        }

        static void Fetch(Form1 f, string server, double seconds)
        {
            // Null keeps the current selection, the first configured server after launch.
            if (server != null)
            {
                Find<ComboBox>(f, "cmbNTPServer").Text = server;
            }
            Button set = Find<Button>(f, "btnSetNTPTime");
            // Waits for the set button to become enabled; after a failed fetch the loop just runs
            // out its seconds.
            Run(() => Find<Button>(f, "btnGetNTP").PerformClick(), () => set.Enabled, seconds);
        }

        static string ProgramValue(string name)
        {
            // OpenSubKey gives null for a missing key, so call this only after a launch has
            // created it.
            using (RegistryKey k = Registry.LocalMachine.OpenSubKey(ProgramKey))
            {
                return (string)k.GetValue(name);
            }
        }

        static object RunValue()
        {
            using (RegistryKey k = Registry.LocalMachine.OpenSubKey(RunKey))
            {
                return k.GetValue(ProductName);
            }
        }

        [Test]
        public void StartShowsHostTimeAndServerAndCountsLaunches()
        {
            Form1 f = Launch();
            TextBox host = Find<TextBox>(f, "tbHostTime");
            Run(() => { }, () => host.Text != "", 3);

            Assert.That(DateTime.Parse(host.Text), Is.EqualTo(DateTime.Now).Within(3).Seconds);
            Assert.AreEqual("127.0.0.2", Find<ComboBox>(f, "cmbNTPServer").Text);
            // Each launch adds one to usetime: 1 after the first, 2 after the second.
            Assert.AreEqual("1", ProgramValue("usetime"));
            Launch();
            Assert.AreEqual("2", ProgramValue("usetime"));
        }

        [Test]
        public void UpdateCheckReplacesUpdateExeAndStartsIt()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            File.Copy(typeof(Form1).Assembly.Location, Path.Combine(dir, "SNTPTime.exe"));
            File.Copy(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, Path.Combine(dir, "SNTPTime.exe.config"));
            File.WriteAllText(Path.Combine(dir, "update.exe"), "old");
            // The replacement script writes its arguments to started, proving it ran and with
            // what.
            File.WriteAllText(Path.Combine(dir, "update.exe.new"), "#!/bin/sh\necho \"$@\" > started\n");
            Process.Start("chmod", "+x " + Path.Combine(dir, "update.exe.new")).WaitForExit();

            ProcessStartInfo info = new ProcessStartInfo("mono", "SNTPTime.exe");
            info.WorkingDirectory = dir;
            info.UseShellExecute = false;
            // A separate registry folder keeps the child's writes out of this test process's
            // registry.
            info.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(dir, "registry");
            string started = Path.Combine(dir, "started");
            using (Process p = Process.Start(info))
            {
                // Polls up to 30 s (300 × 100 ms); the program keeps running, so it is killed
                // afterwards.
                for (int i = 0; i < 300 && !File.Exists(started); i++)
                {
                    Thread.Sleep(100);
                }
                p.Kill();
            }

            // update.exe.new must be moved over update.exe, not copied, before it is started.
            Assert.IsFalse(File.Exists(Path.Combine(dir, "update.exe.new")));
            StringAssert.StartsWith("#!/bin/sh", File.ReadAllText(Path.Combine(dir, "update.exe")));
            Assert.AreEqual("电脑自动关机软件:AutoShutdown", File.ReadAllText(started).Trim());
        }

        [Test]
        public void ClientReadsReceiveTimestampAndThrowsWithoutAnswer()
        {
            // 250 ms matches the fraction 0x40000000 sent below.
            DateTime sent = new DateTime(2030, 5, 6, 7, 8, 9, 250, DateTimeKind.Utc);
            byte[] request = null;
            int port;
            using (UdpClient server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                port = ((IPEndPoint)server.Client.LocalEndPoint).Port;
                Thread responder = new Thread(() =>
                {
                    IPEndPoint client = null;
                    request = server.Receive(ref client);
                    byte[] reply = new byte[48];
                    // 0x1C puts 4, server, in the low three mode bits.
                    reply[0] = 0x1C;
                    uint seconds = (uint)(sent - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
                    // The int cast keeps the same 32 bits, so a count above int.MaxValue still
                    // goes out as its unsigned value.
                    BitConverter.GetBytes(IPAddress.HostToNetworkOrder((int)seconds)).CopyTo(reply, 32);
                    // A quarter of 2^32: (0x40000000 × 10,000,000) >> 32 = 2,500,000 ticks, the
                    // 250 ms of sent.
                    BitConverter.GetBytes(IPAddress.HostToNetworkOrder(0x40000000)).CopyTo(reply, 36);
                    server.Send(reply, reply.Length, client);
                });
                responder.Start();

                SNTPTimeClient c = new SNTPTimeClient("127.0.0.1", port.ToString());
                c.Connect();
                Assert.AreEqual(sent.ToLocalTime(), c.ReceiveTimestamp);
            }
            Assert.AreEqual(48, request.Length);
            // The mode sits in the low three bits of the first byte; 3 is client.
            Assert.AreEqual(3, request[0] & 7);
            // The server socket is gone, so no answer comes and Connect must throw by timeout or
            // socket error.
            Assert.Catch(() => new SNTPTimeClient("127.0.0.1", port.ToString()).Connect());
        }

        [Test]
        public void FetchShowsStandardTimeAndEnablesSetting()
        {
            Form1 f = Launch();
            Fetch(f, "127.0.0.1", 4);

            Assert.IsTrue(Find<Button>(f, "btnSetNTPTime").Enabled);
            Assert.That(DateTime.Parse(Find<TextBox>(f, "tbNTP").Text), Is.EqualTo(DateTime.Now).Within(3).Seconds);
            StringAssert.Contains("127.0.0.1", Status(f));
        }

        [Test]
        public void FallbackMovesToNextServerThenFailsAfterLast()
        {
            Form1 f = Launch();
            Stopwatch watch = Stopwatch.StartNew();
            Fetch(f, null, 12);

            // The silent first server costs the 5 s receive timeout before the second answers,
            // hence 4 to 8 s.
            Assert.That(watch.Elapsed.TotalSeconds, Is.InRange(4, 8));
            Assert.AreEqual("127.0.0.1", Find<ComboBox>(f, "cmbNTPServer").Text);
            StringAssert.Contains("127.0.0.1", Status(f));

            // With only the silent server listed, the fallback has nowhere to go and must report
            // failure.
            typeof(Form1).GetField("gNTPIPArray", Private).SetValue(f, new string[] { "127.0.0.2" });
            Find<ComboBox>(f, "cmbNTPServer").Text = "127.0.0.2";
            Run(() => Find<Button>(f, "btnGetNTP").PerformClick(), () => Status(f).StartsWith("连接NTP服务器失败"), 10);
            Assert.AreEqual("连接NTP服务器失败！无法获取标准时间 :-(", Status(f));
        }

        [Test]
        public void SetByHandOnlyWhileTrialUsesLeft()
        {
            Form1 f = Launch();
            // The answer comes just before a tick of the shown time, and is applied a little later:
            // the clock gets the time that really passed since, not a whole second more.
            ((System.Windows.Forms.Timer)Get(f, "timerNow")).Stop();
            Find<ComboBox>(f, "cmbNTPServer").Text = "127.0.0.1";
            Run(() => Find<Button>(f, "btnGetNTP").PerformClick(), () => (bool)Fetched.GetValue(null), 4);
            typeof(Form1).GetMethod("timerNow_Tick", Private).Invoke(f, new object[] { null, EventArgs.Empty });
            DateTime before = DateTime.Now;
            // Zero seconds: only the modal boxes raised by the click are closed and collected.
            List<string> boxes = Run(() => Find<Button>(f, "btnSetNTPTime").PerformClick(), () => true, 0);

            Assert.AreEqual(2, boxes.Count);
            StringAssert.Contains("您还可以使用9次", boxes[0]);
            // Adding 4 skips the four-character label before the time.
            string after = boxes[1].Substring(boxes[1].IndexOf("校准后：") + 4);
            // The shown time has no milliseconds, so the clock is compared cut to the whole
            // second.
            Assert.AreEqual(DateTime.Parse(after), Clock().AddMilliseconds(-Clock().Millisecond));
            // Within 50 ms of the click window means no extra second was added.
            Assert.That(Clock(), Is.InRange(before.AddMilliseconds(-50), DateTime.Now.AddMilliseconds(50)));
            StringAssert.StartsWith("本机时间校时成功", Status(f));

            // The tenth launch: no uses left, and the clock is not set.
            Registry.LocalMachine.CreateSubKey(ProgramKey).SetValue("usetime", "9");
            Form1.SetLocalTime(new Form1.SystemTime { wYear = 2000, wMonth = 1, wDay = 1 });
            // usetime 9 becomes 10 at this launch, so the box reports 0 uses left.
            Form1 g = Launch();
            Fetch(g, "127.0.0.1", 4);
            boxes = Run(() => Find<Button>(g, "btnSetNTPTime").PerformClick(), () => true, 0);

            Assert.AreEqual(1, boxes.Count);
            StringAssert.Contains("您还可以使用0次", boxes[0]);
            Assert.AreEqual(NotSet, Clock());
        }

        [Test]
        public void StartupSyncIsStoredInRunAndSetsClockAtNextLaunch()
        {
            Form1 f = Launch();
            CheckBox autoRun = Find<CheckBox>(f, "checkBoxAutoRun");
            autoRun.Checked = true;
            Assert.AreEqual(Application.ExecutablePath, RunValue());
            autoRun.Checked = false;
            Assert.IsNull(RunValue());
            // Expected false when removing an entry that is already gone.
            Assert.IsFalse(Form1.runWhenStart(false, ProductName, Application.ExecutablePath));

            autoRun.Checked = true;
            Form1 g = Launch();
            // Twelve seconds cover the silent first server's 5 s timeout; the startup path must
            // show no box.
            List<string> boxes = Run(() => { }, () => Clock() != NotSet, 12);

            Assert.IsTrue(Find<CheckBox>(g, "checkBoxAutoRun").Checked);
            Assert.That(Clock(), Is.EqualTo(DateTime.Now).Within(3).Seconds);
            Assert.IsEmpty(boxes);
        }

        [Test]
        public void TimerSyncEveryNHoursFetchesAnewAndSetsClock()
        {
            Form1 f = Launch();
            CheckBox every = Find<CheckBox>(f, "checkBoxTimerAutoRun");
            System.Windows.Forms.Timer timer = (System.Windows.Forms.Timer)Get(f, "timerAutoRun");
            // 2 h × 3,600 s × 1,000 ms gives the 7,200,000 ms interval checked below.
            Find<NumericUpDown>(f, "nudHours").Value = 2;
            Run(() => every.Checked = true, () => true, 0);
            Assert.IsTrue(timer.Enabled);
            Assert.AreEqual(7200000, timer.Interval);

            // A tick hours after an earlier fetch asks the servers again, waiting out a dead one.
            Fetch(f, "127.0.0.1", 4);
            typeof(Form1).GetField("dtNTP", Private).SetValue(f, new DateTime(2001, 1, 1));
            // Starting on the silent server makes the tick wait out its timeout before the
            // answering one.
            Find<ComboBox>(f, "cmbNTPServer").Text = "127.0.0.2";
            MethodInfo tick = typeof(Form1).GetMethod("timerAutoRun_Tick", Private);
            // The handler is invoked directly with the real timer as sender rather than waiting
            // two hours.
            List<string> boxes = Run(() => tick.Invoke(f, new object[] { timer, EventArgs.Empty }), () => Clock() != NotSet, 10);
            Assert.That(Clock(), Is.EqualTo(DateTime.Now).Within(3).Seconds);
            Assert.IsEmpty(boxes);

            Run(() => every.Checked = false, () => true, 0);
            Assert.IsFalse(timer.Enabled);
        }

        [Test]
        public void RegisterStoresCodeThatLoadRuleJudges()
        {
            Form1 f = Launch();
            ((ToolStripMenuItem)Get(f, "注册RToolStripMenuItem")).PerformClick();
            Register r = Application.OpenForms.OfType<Register>().Single();
            Button register = Find<Button>(r, "btnRegister");

            List<string> boxes = Run(() => register.PerformClick(), () => true, 0);
            Assert.AreEqual(1, boxes.Count);
            // The blank click stores nothing, so this empty license was written by the launch.
            Assert.AreEqual("", ProgramValue("license"));
            Assert.IsFalse(r.IsDisposed);

            Find<TextBox>(r, "tbLicense").Text = "TEST-0000-0000";
            Run(() => register.PerformClick(), () => true, 0);
            Assert.AreEqual("TEST-0000-0000", ProgramValue("license"));
            Assert.IsTrue(r.IsDisposed);

            Form1 g = Launch();
            // The stored test code does not count as a registration, so enabling timer sync shows
            // the single unregistered-software box.
            boxes = Run(() => Find<CheckBox>(g, "checkBoxTimerAutoRun").Checked = true, () => true, 0);
            StringAssert.StartsWith("该软件还没有注册", boxes.Single());
        }

        [Test]
        public void AboutShowsNameAndVersionOwnedByMainWindow()
        {
            Form1 f = Launch();
            ((ToolStripMenuItem)Get(f, "关于ToolStripMenuItem")).PerformClick();
            // PerformClick returned with the dialog still up, so it is shown without a modal loop.
            About a = Application.OpenForms.OfType<About>().Single();

            Assert.AreSame(f, a.Owner);
            Assert.IsTrue(a.Visible);
            Assert.AreEqual("北京时间电脑自动校时器 v3.0", Find<Label>(a, "lblName").Text);
        }

        [Test]
        public void CloseHidesToTrayAndShowBringsBack()
        {
            Form1 f = Launch();
            // Close is expected to hide the window to the tray, not dispose it.
            f.Close();
            Assert.IsFalse(f.Visible);
            Assert.IsFalse(f.IsDisposed);

            ((ToolStripMenuItem)Get(f, "显示ToolStripMenuItem")).PerformClick();
            Assert.IsTrue(f.Visible);
        }
    }
}
