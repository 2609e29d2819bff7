using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Memoma2010_0122
{
    static class Program
    {
        public static Stack<Memo> MemoStack = new Stack<Memo>();
        public static int MemoStackCount;

        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // Must run before the first window is created, or Windows Forms throws.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
