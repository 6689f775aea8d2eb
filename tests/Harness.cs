using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The tests change the process's working directory, where the program keeps its files.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ImageTool.Tests
{
    /// <summary>
    /// A temporary working folder holding the flash loader, made the current directory, with a
    /// board stand-in linked as COM3 there when asked for.
    /// </summary>
    sealed class Workspace : IDisposable
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "imagetool-" + Guid.NewGuid().ToString("N"));
        private readonly string oldDir = Directory.GetCurrentDirectory();
        private Process board;

        public Workspace()
        {
            Directory.CreateDirectory(Dir);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "imgtool_flashloader_ram_1.bin"),
                Path.Combine(Dir, "imgtool_flashloader_ram_1.bin"));
            Directory.SetCurrentDirectory(Dir);
        }

        public string Port { get { return Path.Combine(Dir, "COM3"); } }
        public string FlashFile { get { return Path.Combine(Dir, "flash.bin"); } }

        public void StartBoard()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "board.py")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            board = Process.Start(new ProcessStartInfo("python3",
                string.Format("\"{0}\" \"{1}\" \"{2}\"", Path.Combine(dir, "stubs", "board.py"), Port, FlashFile)) { UseShellExecute = false });
            Ui.Until(() => File.Exists(Port), 10);
        }

        public byte[] Flash(int offset, int length)
        {
            byte[] all = File.ReadAllBytes(FlashFile);
            byte[] part = new byte[length];
            Array.Copy(all, offset, part, 0, length);
            return part;
        }

        public string Write(string name, byte[] data)
        {
            string path = Path.Combine(Dir, name);
            File.WriteAllBytes(path, data);
            return path;
        }

        public void Dispose()
        {
            if (board != null && !board.HasExited)
                board.Kill();
            Directory.SetCurrentDirectory(oldDir);
        }
    }

    static class Ui
    {
        public static T Get<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);
        }

        public static void Click(object form, string name)
        {
            Get<Button>(form, name).PerformClick();
        }

        /// <summary>
        /// Keeps the UI thread pumping until done holds, as the program's message loop would.
        /// </summary>
        public static void Until(Func<bool> done, int seconds = 120)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done() && sw.Elapsed.TotalSeconds < seconds)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(done(), "timed out");
        }

        public static byte[] Random(int length, int seed)
        {
            byte[] data = new byte[length];
            new Random(seed).NextBytes(data);
            return data;
        }

        /// <summary>
        /// Starts the main window in the current folder and opens the board's port with the
        /// Open button.
        /// </summary>
        public static ImageTool OpenWithBoard(Workspace ws)
        {
            ws.StartBoard();
            ImageTool form = new ImageTool();
            form.Show();
            Get<ComboBox>(form, "comboBox_COM").Text = ws.Port;
            Click(form, "button_Connect");
            Assert.Contains("is open successfully!", form.richTextBox1.Text);
            return form;
        }
    }
}
