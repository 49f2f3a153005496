/*
 * Entry point: turns on visual styles and runs Form1 as the main window on a single-threaded
 * apartment thread.
 */
using System;
using System.Windows.Forms;

namespace SNTPTime
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
