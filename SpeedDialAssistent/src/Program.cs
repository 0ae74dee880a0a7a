/*
 * Runs frmMain as the main window of a single-threaded-apartment Windows Forms application.
 */
using System;
using System.Windows.Forms;

namespace SpeedDialAssistent
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.Run(new frmMain());
        }
    }
}
