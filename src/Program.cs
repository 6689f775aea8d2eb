/*
 * Starts the Windows Forms message loop on the main ImageTool window.
 */
using System;
using System.Windows.Forms;

namespace ImageTool
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new ImageTool());
        }
    }
}
