using System;
using System.Windows.Forms;
using Velneto.RISr2.Lib;

namespace r2Atalasoft
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // The first argument is taken as the server when present; otherwise the server is
            // null.
            string server = "";
            if (args.Length > 0)
                server = args[0];
            else
                server = null;
        }
    }
}
