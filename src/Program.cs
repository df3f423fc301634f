/*
 * Upgrades user settings once, with the Upgraded flag keeping later starts from upgrading again.
 * It then runs the main form and saves all settings after that form closes, so changes made during
 * the run are persisted only at exit.
 */
using System;
using System.Windows.Forms;

namespace StarPrism
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            if (!Properties.Settings.Default.Upgraded)
            {
                Properties.Settings.Default.Upgrade();
                Properties.Settings.Default.Upgraded = true;
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Application.Run(new FormMain());

            Properties.Settings.Default.Save();
        }
    }
}
