/*
 * Drives a full image download through the main window against the board stub. It then checks the
 * log and the flash file, and checks that a non-hex address is reported in the log rather than
 * crashing.
 */
using System.Windows.Forms;
using Xunit;

namespace ImageTool.Tests
{
    public class DownloadTests
    {
        [Fact]
        public void DownloadWritesCheckedImagesIntoFlash()
        {
            using (Workspace ws = new Workspace())
            {
                // Sizes 5000 and 6001 each fit in the single 8KB erase that the log must show.
                // Fixed seeds keep the contents repeatable.
                byte[] boot = Ui.Random(5000, 1), ota1 = Ui.Random(6001, 2);
                ImageTool form = Ui.OpenWithBoard(ws);
                Ui.Get<CheckBox>(form, "checkBox_Image1").Checked = true;
                Ui.Get<TextBox>(form, "textBox_Image1").Text = ws.Write("boot.bin", boot);
                Ui.Get<TextBox>(form, "textBox_Addr1").Text = "0x08000000";
                Ui.Get<CheckBox>(form, "checkBox_Image4").Checked = true;
                Ui.Get<TextBox>(form, "textBox_Image4").Text = ws.Write("ota1.bin", ota1);
                Ui.Get<TextBox>(form, "textBox_Addr4").Text = "0x0800B000";

                Ui.Click(form, "button_Download");
                // The port-closed line is the last thing a download session logs, so the test
                // waits for it before reading the log.
                Ui.Until(() => form.richTextBox1.Text.Contains(" is closed\n"));

                string log = form.richTextBox1.Text;
                Assert.Contains("Uart download server has started...", log);
                // Addresses appear in the log in lowercase hex without leading zeros, so
                // 0x0800B000 is logged as 0x800b000.
                Assert.Contains("Erase addr: 0x8000000, size:8KB", log);
                Assert.Contains("Erase addr: 0x800b000, size:8KB", log);
                Assert.Contains("All images are sent successfully!", log);
                Assert.DoesNotContain("Checksum error!", log);
                Assert.DoesNotContain("Err: ", log);
                // Flash offsets are relative to 0x08000000, so the image at 0x0800B000 must appear
                // at offset 0xB000 of flash.bin.
                Assert.Equal(boot, ws.Flash(0, boot.Length));
                Assert.Equal(ota1, ws.Flash(0xB000, ota1.Length));

                // An address that is not hex is reported in the log.
                Ui.Click(form, "button_Connect");
                Ui.Get<TextBox>(form, "textBox_Addr4").Text = "0x0800G000";
                Ui.Click(form, "button_Download");
                // EndsWith is used because the log already contains the first session's " is
                // closed\n".
                Ui.Until(() => form.richTextBox1.Text.EndsWith(" is closed\n"));
                Assert.Contains("Err: ", form.richTextBox1.Text);
                form.Close();
            }
        }
    }
}
