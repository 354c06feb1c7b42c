/*
 * Turns on visual styles and runs Form1 on the STA main thread until the window closes.
 */
using System;
using System.Windows.Forms;

namespace MP4Convert
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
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
