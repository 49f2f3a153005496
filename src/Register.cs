/*
 * Dialog that trims the typed registration code and writes it to the program's HKLM key as the
 * license value; blank input only shows a prompt and leaves the dialog open.
 */
using System;
using System.Windows.Forms;

namespace SNTPTime
{
    public partial class Register : Form
    {
        public Register()
        {
            InitializeComponent();
        }

        private void btnRegister_Click(object sender, EventArgs e)
        {
            string sLicense = tbLicense.Text.Trim();
            // Whitespace-only input is empty after Trim, so nothing is written and the dialog
            // stays open.
            if (sLicense == "")
            {
                MessageBox.Show("请输入注册码！", "消息提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // Stored where Form1_Load reads it. Form1_Load decides at the next launch whether it
            // counts.
            Microsoft.Win32.RegistryKey theLicenseKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("SOFTWARE\\Prirevik\\SNTPTime");
            theLicenseKey.SetValue("license", sLicense);
            theLicenseKey.Close();

            MessageBox.Show("注册码已保存，下次启动本软件时生效！", "消息提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            this.Close();
        }
    }
}
