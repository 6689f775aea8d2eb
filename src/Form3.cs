/*
 * Reads or writes one flash status register over the parent form's serial link. Either button sets
 * the shared xModem's rxstatus flag to pick the direction, turns off the buttons on both forms and
 * starts the single background worker. DoWork checks the port, enters UART download mode, resets
 * the baud rate and calls download_images. It then sends the selected register command through
 * xModem and calls ReDownload. RunWorkerCompleted turns the buttons back on, and the two Tx combo
 * handlers keep the enabled value boxes matched to the chosen write command and length.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace ImageTool
{
    public partial class Form3 : Form
    {
        /// <summary>
        /// Supplies the serial port, the shared xModem, the log box and the download helpers; every
        /// operation here reads or changes its members.
        /// </summary>
        private ImageTool parent_form;

        public Form3(ImageTool parent_form)
        {

            InitializeComponent();
            this.parent_form = parent_form;
        }

        private void Form3_Load(object sender, EventArgs e)
        {
            // Setting the write-command index from -1 to 0 raises
            // comboBox_TxStaRegCMD_SelectedIndexChanged, which rebuilds the length list and
            // enables only the Register-1 box before the length index is set below.
            comboBox_RxStaRegCMD.SelectedIndex = 0;
            comboBox_RxStaRegLen.SelectedIndex = 0;
            comboBox_TxStaRegCMD.SelectedIndex = 0;
            comboBox_TxStaRegLen.SelectedIndex = 0;
        }


        private void button_RxStatus_Click(object sender, EventArgs e)
        {
            // xModem is created on first use on the parent's port and is then shared, so either
            // button works whichever is pressed first.
            if (parent_form.xModem == null) 
            {
                parent_form.xModem = new XModem(parent_form.serialPort1);
            }
            // This flag is the only thing DoWork reads to choose read or write, so it must be set
            // before RunWorkerAsync.
            parent_form.xModem.rxstatus = true;
            // Turning the buttons off before starting keeps a second click from calling
            // RunWorkerAsync while the worker is busy, which BackgroundWorker rejects with
            // InvalidOperationException.
            parent_form.buttons_cmd(false);
            child_form_buttons_cmd(false);
            backgroundWorker_OpStatusReg.RunWorkerAsync();
        }

        private void button_TxStatus_Click(object sender, EventArgs e)
        {
            if (parent_form.xModem == null)
            {
                parent_form.xModem = new XModem(parent_form.serialPort1);
            }
            parent_form.xModem.rxstatus = false;
            parent_form.buttons_cmd(false);
            child_form_buttons_cmd(false);
            backgroundWorker_OpStatusReg.RunWorkerAsync();
        }
        private void backgroundWorker_OpStatusReg_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Each early return still ends DoWork normally, so RunWorkerCompleted turns the
                // buttons back on.
                if (!parent_form.serialPort1.IsOpen)
                {
                    MessageBox.Show("Serialport is closed, please open it first!", "WARNNING", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                if (parent_form.EnterUartDownloadMode() == -1)
                {
                    return;
                }

                // Clears stale bytes so that later replies are not mixed with earlier traffic.
                parent_form.serialPort1.DiscardInBuffer();
                parent_form.serialPort1.DiscardOutBuffer();

                // make sure baudrate is initial
                parent_form.switch_baudrate_to(parent_form.init_baud);

                // beginning to download
                if (parent_form.download_images(true) == false || parent_form.txStatus < 0)
                {
                    return;
                }

                // A short pause, then another input flush, before the register command is sent.
                System.Threading.Thread.Sleep(20);
                parent_form.serialPort1.DiscardInBuffer();

                if (parent_form.xModem.rxstatus == true)
                {
                    // read status register
                    byte RxStatV = 0;
                    // len is fixed at 1 because the read-length list only offers "1 Byte".
                    byte cmd = 0, len = 1;

                    // Index order follows the read-command list, so index 1 sends 0x35; a missing
                    // selection (-1) falls back to 0x05.
                    switch (comboBox_RxStaRegCMD.SelectedIndex)
                    {
                        case 0:
                            cmd = 0x05;
                            break;
                        case 1:
                            cmd = 0x35;
                            break;

                        case 2:
                            cmd = 0x15;
                            break;

                        default:
                            cmd = 0x05;
                            break;
                    }

                    // 1 byte. A return of 0 is treated as a timeout.
                    if (parent_form.xModem.ReadStatusRegister(ref RxStatV, cmd, len) == 0)
                    {
                        MessageBox.Show("Timeout: Please make sure the client is in UART download mode and retry.", "TIMEOUT WARNNING", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        parent_form.richTextBox1.AppendText(string.Format("Read Status Register value: 0x{0:X}\n", RxStatV));
                        // No zero padding, so a register value of 2 shows as "0x2". The box is set
                        // on the UI thread.
                        Invoke(new MethodInvoker(() => textBox_RxStaRegVal.Text = string.Format("0x{0:x}", RxStatV)));
                    }
                }
                else
                {
                    //write status register
                    byte[] TxStatV = new byte[2] { 0, 0 };
                    byte cmd = 0, len = 0;


                    // Index 1 ("2 Bytes") exists only while command 0x01 is selected; with any
                    // other selection len is 1.
                    switch (comboBox_TxStaRegLen.SelectedIndex)
                    {
                        case 0:
                            len = 1;
                            break;
                        case 1:
                            len = 2;
                            break;

                        default:
                            len = 1;
                            break;
                    }

                    // Each value box is parsed as hex, and a "0x" prefix is accepted. For example,
                    // command 0x01 with 2 bytes and boxes "0x02" and "0x40" gives TxStatV {0x02,
                    // 0x40}. Text that is not one hex byte, such as "0x1FF", throws and goes to
                    // the first catch.
                    switch (comboBox_TxStaRegCMD.SelectedIndex)
                    {
                        case 0:
                            cmd = 0x01;
                            TxStatV[0] = Convert.ToByte(textBox_TxStaRegVal1.Text, 16);
                            if(len == 2)
                            {
                                TxStatV[1] = Convert.ToByte(textBox_TxStaRegVal2.Text, 16);
                            }
                            break;
                        case 1:
                            cmd = 0x31;
                            // Commands 0x31 and 0x11 take their byte from the box that
                            // comboBox_TxStaRegCMD_SelectedIndexChanged enables for them.
                            TxStatV[0] = Convert.ToByte(textBox_TxStaRegVal2.Text, 16);
                            break;

                        case 2:
                            cmd = 0x11;
                            TxStatV[0] = Convert.ToByte(textBox_TxStaRegVal3.Text, 16);
                            break;

                        default:
                            cmd = 0x01;
                            break;
                    }

                    // As with the read, a return of 0 is reported as a timeout.
                    if (parent_form.xModem.WriteStatusRegister(cmd, len, TxStatV) == 0)
                    {
                        MessageBox.Show("Timeout: Please make sure the client is in UART download mode and retry.", "TIMEOUT WARNNING", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        parent_form.richTextBox1.AppendText("Write Status Register value done!\n");
                    }
                }

                //Redownload firmware
                parent_form.xModem.ReDownload();
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is ArgumentException)
            {
                // A value box that is not one hex byte: the flash loader is running, so the
                // firmware is started again.
                parent_form.richTextBox1.AppendText("Err: Invalid status register value: " + ex.Message + "\n");
                parent_form.xModem.ReDownload();
            }
            catch (Exception ex)
            {
                // Errors of any other kind are only logged, and ReDownload is not called on this
                // path.
                parent_form.richTextBox1.AppendText("Err: " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Covers only this form's two buttons; the parent's buttons are switched through its
        /// buttons_cmd.
        /// </summary>
        private void child_form_buttons_cmd(bool status)
        {
            button_RxStatus.Enabled = status;
            button_TxStatus.Enabled = status;
        }


        /// <summary>
        /// Items.Clear resets the length selection to -1, so setting it to 0 afterwards raises
        /// comboBox_TxStaRegLen_SelectedIndexChanged. Only command 0x01 offers a two-byte length.
        /// </summary>
        private void comboBox_TxStaRegCMD_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (comboBox_TxStaRegCMD.SelectedIndex)
            {
                case 0:
                    comboBox_TxStaRegLen.Items.Clear();
                    comboBox_TxStaRegLen.Items.AddRange(new object[] {"1 Byte","2 Bytes"});
                    comboBox_TxStaRegLen.SelectedIndex = 0;
                    textBox_TxStaRegVal1.Enabled = true;
                    textBox_TxStaRegVal2.Enabled = false;
                    textBox_TxStaRegVal3.Enabled = false;
                    break;

                case 1:
                    comboBox_TxStaRegLen.Items.Clear();
                    comboBox_TxStaRegLen.Items.AddRange(new object[] { "1 Byte" });
                    comboBox_TxStaRegLen.SelectedIndex = 0;
                    textBox_TxStaRegVal1.Enabled = false;
                    textBox_TxStaRegVal2.Enabled = true;
                    textBox_TxStaRegVal3.Enabled = false;
                    break;

                case 2:
                    comboBox_TxStaRegLen.Items.Clear();
                    comboBox_TxStaRegLen.Items.AddRange(new object[] { "1 Byte" });
                    comboBox_TxStaRegLen.SelectedIndex = 0;
                    textBox_TxStaRegVal1.Enabled = false;
                    textBox_TxStaRegVal2.Enabled = false;
                    textBox_TxStaRegVal3.Enabled = true;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Acts only for command 0x01. Selecting "2 Bytes" also enables the Register-2 box, because
        /// DoWork takes the second byte from that box.
        /// </summary>
        private void comboBox_TxStaRegLen_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBox_TxStaRegCMD.SelectedIndex == 0)
            {
                if (comboBox_TxStaRegLen.SelectedIndex == 0)
                {
                    textBox_TxStaRegVal1.Enabled = true;
                    textBox_TxStaRegVal2.Enabled = false;
                    textBox_TxStaRegVal3.Enabled = false;
                }
                if (comboBox_TxStaRegLen.SelectedIndex == 1)
                {
                    textBox_TxStaRegVal1.Enabled = true;
                    textBox_TxStaRegVal2.Enabled = true;
                    textBox_TxStaRegVal3.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Runs after DoWork ends by any path (early return or caught exception), so both forms'
        /// buttons always come back on.
        /// </summary>
        private void backgroundWorker_OpStatusReg_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            parent_form.buttons_cmd(true);
            child_form_buttons_cmd(true);
        }


    }
}
