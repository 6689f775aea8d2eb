/*
 * Tests the main window and the advanced-settings window by setting controls through reflection
 * and pressing buttons as a user would. They cover saved settings, flash erase and read over the
 * board stub, status-register writes and reads, and ECB and CTR image encryption. Each test runs
 * in its own Workspace, so settings files and outputs land in a fresh current folder. Long
 * operations run on the form's background workers, so the tests pump messages with Ui.Until until
 * a worker is idle or a log line appears. Encryption output is compared with .NET's own Aes in ECB
 * mode, used directly or to build a CTR keystream.
 */
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using Xunit;

namespace ImageTool.Tests
{
    public class FormTests
    {
        [Fact]
        public void SettingsComeBackFromTheIniFiles()
        {
            using (Workspace ws = new Workspace())
            {
                // The first window saves its settings when it is closed, and each later window in
                // the same current folder must load them back.
                ImageTool form = new ImageTool();
                form.Show();
                Ui.Get<ComboBox>(form, "comboBox_COM").Text = "COM5";
                Ui.Get<ComboBox>(form, "comboBox_Baudrate").Text = "1500000";
                Ui.Get<TextBox>(form, "textBox_Image4").Text = "/tmp/ota1.bin";
                Ui.Get<TextBox>(form, "textBox_Addr4").Text = "0x0800C000";
                Ui.Get<CheckBox>(form, "checkBox_Image4").Checked = true;
                Ui.Get<ComboBox>(form, "comboBox_EncMode").SelectedIndex = 1;
                Ui.Get<TextBox>(form, "textBox_Key").Text = "00112233445566778899aabbccddeeff";
                form.Close();

                form = new ImageTool();
                form.Show();
                Assert.Equal("COM5", Ui.Get<ComboBox>(form, "comboBox_COM").Text);
                Assert.Equal("1500000", Ui.Get<ComboBox>(form, "comboBox_Baudrate").Text);
                Assert.Equal("/tmp/ota1.bin", Ui.Get<TextBox>(form, "textBox_Image4").Text);
                Assert.Equal("0x0800C000", Ui.Get<TextBox>(form, "textBox_Addr4").Text);
                Assert.True(Ui.Get<CheckBox>(form, "checkBox_Image4").Checked);
                Assert.Equal(1, Ui.Get<ComboBox>(form, "comboBox_EncMode").SelectedIndex);
                Assert.Equal("00112233445566778899aabbccddeeff", Ui.Get<TextBox>(form, "textBox_Key").Text);

                // Single-image mode leaves only the last row, checked.
                Ui.Get<CheckBox>(form, "checkBox_mode").Checked = true;
                form.Close();
                form = new ImageTool();
                form.Show();
                Assert.True(Ui.Get<CheckBox>(form, "checkBox_mode").Checked);
                Assert.False(Ui.Get<CheckBox>(form, "checkBox_Image4").Checked);
                Assert.False(Ui.Get<CheckBox>(form, "checkBox_Image4").Enabled);
                Assert.True(Ui.Get<CheckBox>(form, "checkBox_Image8").Checked);
                form.Close();
            }
        }

        /// <summary>
        /// Fills the shared address and size boxes, presses the given button and waits until the
        /// shared erase/read worker is idle. Erase takes its size in KB and Read in bytes, so "8"
        /// erases 0x2000 bytes while "4096" reads 0x1000.
        /// </summary>
        private static void EraseOrRead(ImageTool form, string button, string addr, string size)
        {
            Ui.Get<TextBox>(form, "textBox_EraseAddr").Text = addr;
            Ui.Get<TextBox>(form, "textBox_EraseSize").Text = size;
            Ui.Click(form, button);
            BackgroundWorker worker = Ui.Get<BackgroundWorker>(form, "backgroundWorker_Erase_Read");
            Ui.Until(() => !worker.IsBusy);
        }

        [Fact]
        public void EraseAddressThatIsNoNumberIsReportedNotACrash()
        {
            using (Workspace ws = new Workspace())
            {
                ImageTool form = new ImageTool();
                form.Show();
                TextBox addr = Ui.Get<TextBox>(form, "textBox_EraseAddr");
                addr.Text = "zz";
                // The warning is a message box: a timer closes it from inside its modal loop.
                Timer closer = new Timer { Interval = 300 };
                // The timer's Tick runs inside the message box's modal loop. Any open form other
                // than the main window counts as the warning and is closed.
                bool shown = false;
                closer.Tick += (s, a) =>
                {
                    foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                    {
                        shown = true;
                        open.Close();
                    }
                };
                closer.Start();
                // OnLostFocus is protected, so it is called through reflection. The call returns
                // only once the timer has closed the warning, so Stop and the assertion run
                // afterwards.
                typeof(Control).GetMethod("OnLostFocus", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(addr, new object[] { System.EventArgs.Empty });
                closer.Stop();
                Assert.True(shown);
                form.Close();
            }
        }

        [Fact]
        public void EraseClearsWholeSectors()
        {
            using (Workspace ws = new Workspace())
            {
                // An all-zero 2MB flash makes erased bytes (0xFF) stand out from untouched ones.
                File.WriteAllBytes(ws.FlashFile, new byte[2 * 1024 * 1024]);
                ImageTool form = Ui.OpenWithBoard(ws);
                EraseOrRead(form, "button_Erase", "0x08000000", "8");
                Assert.Contains("Falsh erase done!", form.richTextBox1.Text);
                // Erasing 8 at 0x08000000 must clear exactly the first 0x2000 bytes. The next
                // 0x1000 bytes stay zero, so nothing past the sector is touched.
                Assert.True(ws.Flash(0, 0x2000).All(b => b == 0xFF));
                Assert.True(ws.Flash(0x2000, 0x1000).All(b => b == 0));
                form.Close();
            }
        }

        [Fact]
        public void ReadSavesFlashToAFileAfterTheHiddenClicks()
        {
            using (Workspace ws = new Workspace())
            {
                // Seeded random flash lets the read-back be compared byte for byte.
                byte[] flash = Ui.Random(2 * 1024 * 1024, 3);
                File.WriteAllBytes(ws.FlashFile, flash);
                ImageTool form = Ui.OpenWithBoard(ws);
                Assert.False(Ui.Get<Button>(form, "button_Read").Visible);
                // The Read button appears only after this click sequence: 3 left clicks on
                // label11, 4 right clicks on label13, then 5 left clicks on label50. OnMouseClick
                // is protected, so it is raised through reflection.
                foreach (var clicks in new[] { ("label11", MouseButtons.Left, 3), ("label13", MouseButtons.Right, 4), ("label50", MouseButtons.Left, 5) })
                {
                    Label label = Ui.Get<Label>(form, clicks.Item1);
                    for (int i = 0; i < clicks.Item3; i++)
                        typeof(Control).GetMethod("OnMouseClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                            .Invoke(label, new object[] { new MouseEventArgs(clicks.Item2, 1, 1, 1, 0) });
                }
                Assert.True(Ui.Get<Button>(form, "button_Read").Visible);

                EraseOrRead(form, "button_Read", "0x08001000", "4096");
                Assert.Contains("Flash read done!", form.richTextBox1.Text);
                // The read lands in the current folder, in a file named after the start address in
                // hex without leading zeros. It must hold flash bytes 0x1000 to 0x1FFF.
                Assert.Equal(flash.Skip(0x1000).Take(4096), File.ReadAllBytes(Path.Combine(ws.Dir, "0x8001000.bin")));
                form.Close();
            }
        }

        [Fact]
        public void AdvancedSettingsWriteAndReadStatusRegisters()
        {
            using (Workspace ws = new Workspace())
            {
                ImageTool form = Ui.OpenWithBoard(ws);
                Ui.Click(form, "button_Advanced");
                // Single() also checks that exactly one advanced window was opened.
                Form3 advanced = Application.OpenForms.OfType<Form3>().Single();
                BackgroundWorker worker = Ui.Get<BackgroundWorker>(advanced, "backgroundWorker_OpStatusReg");

                // Choosing the second length entry enables the second value box, so two bytes are
                // written.
                Ui.Get<ComboBox>(advanced, "comboBox_TxStaRegLen").SelectedIndex = 1;
                Assert.True(Ui.Get<TextBox>(advanced, "textBox_TxStaRegVal2").Enabled);
                Ui.Get<TextBox>(advanced, "textBox_TxStaRegVal1").Text = "0x3C";
                Ui.Get<TextBox>(advanced, "textBox_TxStaRegVal2").Text = "0x02";
                Ui.Click(advanced, "button_TxStatus");
                // The buttons are locked before the worker starts, so a second click starts nothing.
                Assert.False(Ui.Get<Button>(advanced, "button_TxStatus").Enabled);
                Assert.False(Ui.Get<Button>(form, "button_Erase").Enabled);
                Ui.Until(() => !worker.IsBusy);
                Assert.Contains("Write Status Register value done!", form.richTextBox1.Text);

                // A value that is not one hex byte is reported, and the board is usable afterwards.
                Ui.Get<TextBox>(advanced, "textBox_TxStaRegVal2").Text = "0x1FF";
                Ui.Click(advanced, "button_TxStatus");
                Ui.Until(() => !worker.IsBusy);
                Assert.Contains("Err: Invalid status register value: ", form.richTextBox1.Text);

                Ui.Get<ComboBox>(advanced, "comboBox_RxStaRegCMD").SelectedIndex = 1;
                Ui.Click(advanced, "button_RxStatus");
                Ui.Until(() => !worker.IsBusy);
                // The expected 0x2 is the second byte of the earlier accepted write, not anything
                // taken from the rejected 0x1FF.
                Assert.Contains("Read Status Register value: 0x2\n", form.richTextBox1.Text);
                Assert.Equal("0x2", Ui.Get<TextBox>(advanced, "textBox_RxStaRegVal").Text);

                // Commands other than 0x01 write one byte, from their own box.
                Ui.Get<ComboBox>(advanced, "comboBox_TxStaRegCMD").SelectedIndex = 2;
                // Choosing the third command leaves one length option and disables the first value
                // box.
                Assert.Equal(1, Ui.Get<ComboBox>(advanced, "comboBox_TxStaRegLen").Items.Count);
                Assert.False(Ui.Get<TextBox>(advanced, "textBox_TxStaRegVal1").Enabled);
                advanced.Close();
                form.Close();
            }
        }

        /// <summary>
        /// Runs one encryption from the second tab: mode index 0 or 1, the key, and row 2 set to
        /// the given file and address. It waits for the text until in richTextBox2. The default
        /// waits for success; the error case passes "Err: ".
        /// </summary>
        private static ImageTool Encrypt(int mode, string key, string path, string addr, string until = "Encryption finished!")
        {
            ImageTool form = new ImageTool();
            form.Show();
            Ui.Get<TabControl>(form, "tabControl1").SelectedIndex = 1;
            Ui.Get<ComboBox>(form, "comboBox_EncMode").SelectedIndex = mode;
            Ui.Get<TextBox>(form, "textBox_Key").Text = key;
            Ui.Get<CheckBox>(form, "checkBox2_Image2").Checked = true;
            Ui.Get<TextBox>(form, "textBox2_Image2").Text = path;
            Ui.Get<TextBox>(form, "textBox2_Addr2").Text = addr;
            Ui.Click(form, "button_Encrypt");
            Ui.Until(() => Ui.Get<RichTextBox>(form, "richTextBox2").Text.Contains(until));
            return form;
        }

        /// <summary>
        /// A reference cipher with no padding, so data must be a whole number of 16-byte blocks.
        /// Both callers pass 4080 or 3008 bytes.
        /// </summary>
        private static byte[] Ecb(byte[] key, byte[] data)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.None;
                aes.Key = key;
                return aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length);
            }
        }

        [Fact]
        public void EcbEncryptPadsTheImageAndAppendsItsXorSum()
        {
            using (Workspace ws = new Workspace())
            {
                byte[] image = Ui.Random(100, 4);
                string path = ws.Write("a.bin", image);
                // ECB mode takes no address, so an empty address box is passed.
                ImageTool form = Encrypt(0, "000102030405060708090a0b0c0d0e0f", path, "");
                Ui.Until(() => Ui.Get<RichTextBox>(form, "richTextBox2").Text.Contains("Extended keys:13111d7fe3944a17f307a78b4d2b30c5"));

                // The 100-byte image is padded with 0xFF to 0x0FF0 = 4080 bytes, which is 255
                // blocks. The source file itself must be rewritten with this padding.
                byte[] padded = image.Concat(Enumerable.Repeat((byte)0xFF, 0x0FF0 - 100)).ToArray();
                Assert.Equal(padded, File.ReadAllBytes(path));
                byte[] sum = new byte[4];
                // The appended 4-byte sum XORs every byte into sum[i % 4]: bytes 0, 4, 8 and so on
                // go to sum[0].
                for (int i = 0; i < padded.Length; i++)
                    sum[i % 4] ^= padded[i];
                byte[] key = CoreTests.Hex("000102030405060708090a0b0c0d0e0f");
                // The output sits beside the input as name + "-en.bin". It holds the ECB
                // ciphertext of the padded image followed by the 4 sum bytes, 4084 bytes in all.
                Assert.Equal(Ecb(key, padded).Concat(sum), File.ReadAllBytes(Path.Combine(ws.Dir, "a-en.bin")));
                form.Close();
            }
        }

        [Fact]
        public void CtrEncryptTakesTheCounterFromTheAddress()
        {
            using (Workspace ws = new Workspace())
            {
                byte[] image = Ui.Random(3000, 5);
                string path = ws.Write("b.bin", image);
                ImageTool form = Encrypt(1, "2b7e151628aed2a6abf7158809cf4f3c", path, "0x0800B000");

                // 3000 bytes need 188 counter blocks; 187.5 rounds up to 188, which is 3008 bytes.
                byte[] counters = new byte[3008];
                byte[] iv = { 0x21, 0x32, 0x53, 0x64, 0x75, 0x86, 0xA7, 0xB8, 0xC9, 0xAA, 0xCB, 0x1C, 0x00, 0x00, 0x0B, 0x00 };
                for (int block = 0; block < counters.Length / 16; block++)
                {
                    iv.CopyTo(counters, block * 16);
                    // Increments iv as a big-endian 128-bit number, carrying left only while a
                    // byte wraps to 0. For example, a last byte of 0xFF becomes 0x00 and the byte
                    // before it is increased by 1.
                    for (int k = 15; k >= 0 && ++iv[k] == 0; k--) { }
                }
                byte[] stream = Ecb(CoreTests.Hex("2b7e151628aed2a6abf7158809cf4f3c"), counters);
                // Only the first 3000 keystream bytes are used. The CTR output must have the
                // input's length, with no padding and no sum appended.
                Assert.Equal(image.Select((b, i) => (byte)(b ^ stream[i])), File.ReadAllBytes(Path.Combine(ws.Dir, "b-en.bin")));
                form.Close();

                // An address too short for the counter stops the encryption with a message.
                form = Encrypt(1, "2b7e151628aed2a6abf7158809cf4f3c", path, "0x8", "Err: ");
                form.Close();
            }
        }
    }
}
