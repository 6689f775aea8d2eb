/*
 * Runs firmware download, flash erase and flash read over serialPort1 from the form's controls,
 * with the long work done on background workers. A download first puts the device into download
 * mode and sends a loader file through the XModem object. It then clears a flash status register,
 * sets a control register and erases the flash ranges the checked images will cover. Next it sends
 * each checked image to its hex address. Finally it compares cal_sum, the sum of the local files,
 * with sums the device reports for the same ranges to set the worker's result. serialPort1,
 * xModem, txStatus and cal_sum are shared by every stage, and each stage reads the eight checkbox,
 * path and address rows again in the same slot order.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using Microsoft.Win32.SafeHandles;
using System.IO.Ports;

using System.Diagnostics;

namespace ImageTool
{
    public partial class ImageTool : Form
    {
        /// <summary>
        /// Switches between multi-image mode (status false: slots 1 to 7 usable) and single image
        /// mode (status true: only slot 8 usable). The labels follow their rows, so the disabled
        /// rows also look inactive.
        /// </summary>
        private void SingleImageModeSelect(bool status)
        {
            // Every multi-image slot is unchecked first, so no slot stays selected after a switch
            // in either direction. With status false, slot 8 is also unchecked below, so nothing
            // is selected until the user picks again.
            checkBox_Image1.Checked = false;
            checkBox_Image2.Checked = false;
            checkBox_Image3.Checked = false;
            checkBox_Image4.Checked = false;
            checkBox_Image5.Checked = false;
            checkBox_Image6.Checked = false;
            checkBox_Image7.Checked = false;

            checkBox_Image1.Enabled = !status;
            checkBox_Image2.Enabled = !status;
            checkBox_Image3.Enabled = !status;
            checkBox_Image4.Enabled = !status;
            checkBox_Image5.Enabled = !status;
            checkBox_Image6.Enabled = !status;
            checkBox_Image7.Enabled = !status;
            textBox_Image1.Enabled = !status;
            textBox_Image2.Enabled = !status;
            textBox_Image3.Enabled = !status;
            textBox_Image4.Enabled = !status;
            textBox_Image5.Enabled = !status;
            textBox_Image6.Enabled = !status;
            textBox_Image7.Enabled = !status;
            button_Browse1.Enabled = !status;
            button_Browse2.Enabled = !status;
            button_Browse3.Enabled = !status;
            button_Browse4.Enabled = !status;
            button_Browse5.Enabled = !status;
            button_Browse6.Enabled = !status;
            button_Browse7.Enabled = !status;
            textBox_Addr1.Enabled = !status;
            textBox_Addr2.Enabled = !status;
            textBox_Addr3.Enabled = !status;
            textBox_Addr4.Enabled = !status;
            textBox_Addr5.Enabled = !status;
            textBox_Addr6.Enabled = !status;
            textBox_Addr7.Enabled = !status;
            label7.Enabled = !status;
            label8.Enabled = !status;
            label9.Enabled = !status;
            label10.Enabled = !status;
            label12.Enabled = !status;
            label49.Enabled = !status;
            label63.Enabled = !status;
            label1.Enabled = !status;
            label2.Enabled = !status;
            label3.Enabled = !status;
            label11.Enabled = !status;
            label13.Enabled = !status;
            label50.Enabled = !status;
            label64.Enabled = !status;

            // Slot 8 is the opposite of slots 1 to 7. With status true it is the only enabled and
            // checked row, so download, erase and checksum, which all walk the checkboxes, process
            // just that one image.
            label65.Enabled = status;
            label66.Enabled = status;
            checkBox_Image8.Enabled = status;
            checkBox_Image8.Checked = status;
            textBox_Image8.Enabled = status;
            button_Browse8.Enabled = status;
            textBox_Addr8.Enabled = status;
        }

        /// <summary>
        /// Needs at least one entry in comboBox_COM, because Items[0] throws on an empty list. The
        /// settings are only assigned here and the port is opened elsewhere. button_Connect_Click
        /// later replaces the name with the combo text and the baud rate with init_baud.
        /// </summary>
        private void SerialPortInit()
        {
            serialPort1.PortName = (string)comboBox_COM.Items[0];//设置默认选择第一个COM口;
            comboBox_Baudrate.SelectedIndex = 1;  //设置默认波特率索引，1--115200
            serialPort1.BaudRate = Convert.ToInt32(comboBox_Baudrate.SelectedItem);  //设置串口的波特率
            serialPort1.Parity = System.IO.Ports.Parity.None; //设置校验
            serialPort1.StopBits = System.IO.Ports.StopBits.One; //设置停止位
            serialPort1.DataBits = 8; //设置数据位
        }

        /// <summary>
        /// Streams one file to the device in chunks of PacketSize.XM_1K bytes through
        /// xModem.startTrans, starting at the hex address in image_addr. The target address moves
        /// on by the size of each chunk. The last chunk can be shorter, and numRead passes its real
        /// length. The name "Floader" suppresses all log, label and progress output for the
        /// transfer.
        /// </summary>
        private void Tx_Data(string image_path, string image_addr, string image_name)
        {
            byte[] image_buf = new byte[(int)PacketSize.XM_1K];
            int numRead;
            long i = 0;
            long flen;
            bool is_flashloader = image_name == "Floader";

            using (Stream ImageStream = File.Open(image_path, FileMode.Open))
            {
                // Base 16 parsing accepts text with or without a "0x" prefix. Text that is not hex
                // throws FormatException, which reaches the worker's catch and is logged there.
                UInt32 addr_img = Convert.ToUInt32(image_addr, 16) ;

                if (is_flashloader == false)
                {
                    richTextBox1.AppendText(image_name + " image is being sent...\n");
                    label4.Text = image_name + " image:";
                }
                i = 0;
                // Read stream into buffer
                numRead = ImageStream.Read(image_buf, 0, (int)PacketSize.XM_1K);
                flen = ImageStream.Length;
                while (numRead > 0)
                {
                    // txStatus is a shared field, so a negative value left by an earlier chunk, or
                    // by an earlier image in the same run, stops the loop before the next send.
                    // The failing status stays in txStatus for the caller to test.
                    if (txStatus < 0)
                    {
                        break;
                    }
                    txStatus = xModem.startTrans(image_buf, numRead, true,  addr_img);

                    i = i + numRead;
                    if (is_flashloader == false)
                    {
                        // Percent of the file sent so far, computed in long arithmetic so 100 * i
                        // cannot overflow int. For example, 3072 of 10000 bytes gives 307200 /
                        // 10000 = 30.
                        progressBar1.Value = (int)(100 * i / flen);
                    }

                    // A chunk of N bytes sent to address A moves the next target to A + N, so the
                    // file lands in one contiguous range starting at image_addr.
                    addr_img = addr_img + (uint)numRead;



                    // Read stream into buffer
                    numRead = ImageStream.Read(image_buf, 0, (int)PacketSize.XM_1K);

                }

                // These messages depend only on txStatus. The overall outcome of the run is
                // decided later by endTrans in download_images.
                if (is_flashloader == false)
                {
                    if (txStatus >= 0)
                    {
                        richTextBox1.AppendText(image_name + " image has been sent successfully!\n");
                    }
                    else
                    {
                        richTextBox1.AppendText("Errors occurs when sending " + image_name + " image!\n");
                    }
                }
                ImageStream.Close();

            }


        }

        /// <summary>
        /// Blocks the calling thread for about millisecs. Waits of 100 ms or more sleep for all but
        /// the last 50 ms and then spin on the stopwatch, so Sleep's coarse timing only affects the
        /// early part. For 100 the thread sleeps 50 ms and then spins until 100 ms have passed. For
        /// 20 it spins the whole 20 ms. Zero or negative values return at once.
        /// </summary>
        private void AccurateWait(int millisecs)
        {
            Stopwatch sw = Stopwatch.StartNew();

            // Greater than 100ms, sleep a bigger time to save CPU
            if (millisecs >= 100)
            {
                System.Threading.Thread.Sleep(millisecs - 50);
            }

            while (sw.ElapsedMilliseconds < millisecs)
                ;
        }

        /// <summary>
        /// Reopens the port at init_baud, lets 100 ms of device output collect, and counts bytes
        /// equal to 0x15 while draining the input. When none are counted, it reopens the port at
        /// 115200 and writes two lines: one holding the character 27, then the command "reboot
        /// uartburn", each followed by a 20 ms wait. It returns 1 whether or not such bytes were
        /// seen. Only an exception, such as a port that cannot open, gives -1 after logging.
        /// </summary>
        public int EnterUartDownloadMode()
        {
            byte count = 0;
            try
            {
                switch_baudrate_to(init_baud);
                AccurateWait(100);
                // BytesToRead covers only what arrived during the 100 ms wait. The loop ends as
                // soon as the buffer is empty and does not wait for more bytes.
                while (serialPort1.BytesToRead > 0)
                {
                    byte rx = (byte)serialPort1.ReadByte();
                    if (rx == 0x15)
                    {
                        count++;
                    }
                }

                if (count == 0)
                {
                    // After this branch the port is left at 115200. Callers switch back to
                    // init_baud themselves before talking to the loader.
                    switch_baudrate_to(115200);
                    serialPort1.Write(string.Format("{0}\r\n", (char)27));
                    AccurateWait(20);
                    serialPort1.Write("reboot uartburn\r\n");
                    AccurateWait(20);
                }
            }
            catch (Exception ex)
            {
                // On failure the error is logged and -1 is returned.
                richTextBox1.AppendText(string.Format("Can't open {0}: ", serialPort1.PortName) + ex.Message + "\n");
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// Runs the full download on the worker thread in a fixed order: download mode, loader,
        /// status register clear, control register, erase, images, then checksum compare. Each
        /// stage logs and returns early on failure, leaving e.Result null, so the completed handler
        /// shows no checksum warning in those cases. Only the final comparison sets true or false.
        /// Exceptions are caught and logged here, so e.Error stays null for this worker.
        /// </summary>
        private void XModem_worker_DoWork(object sender, DoWorkEventArgs e)
        {
            bool is_downloaded = true;

            try
            {
                if (EnterUartDownloadMode() == -1)
                {
                    return;
                }
                // txStatus must start at 0. Otherwise a negative value from an earlier run would
                // stop Tx_Data before its first chunk.
                txStatus = 0;
                this.progressBar1.Value = 0;
                richTextBox1.AppendText("Uart download server has started...\n");

                // EnterUartDownloadMode can leave the port at 115200, so the port is set back to
                // init_baud before the loader is sent.
                switch_baudrate_to(init_baud);

                // With true, only the loader file is sent. The images are sent later with false,
                // after the register write and erase.
                is_downloaded = download_images(true);

                // Both values are checked because download_images still returns true when txStatus
                // is negative. In that case it only writes the code to the console.
                if ((txStatus < 0) || (is_downloaded == false))
                {
                    richTextBox1.AppendText("Err: Flashloader download fail\n");
                    return;
                }

                Thread.Sleep(20);
                // Bytes the device sends after the loader transfer are dropped before the next
                // exchange. A return of 0 from WriteStatusRegister is treated as failure.
                serialPort1.DiscardInBuffer();
                if (0 == xModem.WriteStatusRegister(1,1, new byte[1]))
                {
                    richTextBox1.AppendText("Err: Clear flash status register fail\n");
                    return;
                }

                // Timing starts here, so the time shown leaves out entering download mode and
                // sending the loader. RunWorkerCompleted stops and resets the stopwatch.
                global_sw.Start();

                // The register write comes before erase, and a false from either stops the run
                // before any image is sent.
                if (WriteRegFromXmodem() == false)
                {
                    richTextBox1.AppendText("Err: Write register fail\n");
                    return;
                }
                if (EraseFlashFromXmodem() == false)
                {
                    richTextBox1.AppendText("Err: Erase flash fail\n");
                    return;
                }

                is_downloaded = download_images(false);

                if ((txStatus < 0) || (is_downloaded == false))
                {
                    richTextBox1.AppendText("Err: Images download fail\n");
                    return;
                }
                // switch_baudrate_to closes and reopens the port even when the rate does not
                // change, and the checksum queries then run at init_baud.
                switch_baudrate_to(init_baud);
                uint recalculate_sum = GetChecksumFromXmodem();
                // cal_sum was filled by download_images(false) from the local files. Both sums
                // cover the same checked slots, so they match when the device holds the same bytes
                // in every range. Because the sums are added, a difference in one slot shows only
                // as a total mismatch, not which slot differs.
                if (cal_sum != recalculate_sum)
                {
                    e.Result = false;
                }
                else
                {
                    e.Result = true;
                }
                // ReDownload is reached only by a run that got as far as the checksum compare.
                // Every early return skips it.
                xModem.ReDownload();
            }
            catch (Exception ex)
            {
                richTextBox1.AppendText("Err: " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Shared by the loader step (true) and the image step (false). It resets the XModem state,
        /// clears pending input and runs Handshake with the inverted flag. The image step resets
        /// cal_sum, then for each checked slot from 1 to 8 it sends the file and adds that file's
        /// CalculateChecksum. When txStatus ends negative, true is still returned after the code is
        /// written to the console, so callers must also test txStatus.
        /// </summary>
        public bool download_images(bool is_flashloader)
        {
            xModem.XModemReset();
            serialPort1.DiscardInBuffer();

            if (xModem.Handshake(!is_flashloader) == false)
            {
                System.Console.WriteLine("handshake fail!!!");
                return false;
            }

            // Both buffers are cleared after the handshake, so leftover handshake bytes are not
            // waiting when the first chunk goes out.
            serialPort1.DiscardInBuffer();
            serialPort1.DiscardOutBuffer();

            if (is_flashloader == true)
            {
                System.Console.WriteLine("Download flashloader");
                // The loader file name is relative, so it is opened from the current working
                // directory. It is always written at 0x10002000, and the name "Floader" keeps
                // Tx_Data silent.
                Tx_Data("imgtool_flashloader_ram_1.bin", "0x10002000", "Floader");
            }
            else
            {
                // cal_sum is reset here so that a second run does not add onto the previous total.
                // A file is summed even if its transfer failed, but in that case the run stops
                // before the compare.
                cal_sum = 0;
                if ((checkBox_Image1.Checked))
                {
                    Tx_Data(textBox_Image1.Text, textBox_Addr1.Text, "Boot");
                    cal_sum += CalculateChecksum(textBox_Image1.Text);
                }

                if ((checkBox_Image2.Checked))
                {
                    Tx_Data(textBox_Image2.Text, textBox_Addr2.Text, "System");
                    cal_sum += CalculateChecksum(textBox_Image2.Text);
                }
                if ((checkBox_Image3.Checked))
                {
                    Tx_Data(textBox_Image3.Text, textBox_Addr3.Text, "Calib");
                    cal_sum += CalculateChecksum(textBox_Image3.Text);
                }
                if ((checkBox_Image4.Checked))
                {
                    Tx_Data(textBox_Image4.Text, textBox_Addr4.Text, "OTA1");
                    cal_sum += CalculateChecksum(textBox_Image4.Text);
                }
                if ((checkBox_Image5.Checked))
                {
                    Tx_Data(textBox_Image5.Text, textBox_Addr5.Text, "OTA2");
                    cal_sum += CalculateChecksum(textBox_Image5.Text);
                }
                if ((checkBox_Image6.Checked))
                {
                    Tx_Data(textBox_Image6.Text, textBox_Addr6.Text, "User");
                    cal_sum += CalculateChecksum(textBox_Image6.Text);
                }
                if ((checkBox_Image7.Checked))
                {
                    Tx_Data(textBox_Image7.Text, textBox_Addr7.Text, "RDP");
                    cal_sum += CalculateChecksum(textBox_Image7.Text);
                }
                if ((checkBox_Image8.Checked))
                {
                    // Slot 8 is the row that SingleImageModeSelect(true) enables on its own.
                    Tx_Data(textBox_Image8.Text, textBox_Addr8.Text, "All");

                    cal_sum += CalculateChecksum(textBox_Image8.Text);


                }
            }

            // endTrans is called only when no chunk failed. A failed handshake or a failed
            // endTrans returns false.
            if (txStatus >= 0)
            {
                if (xModem.endTrans() > 0)
                {
                    if (is_flashloader == false)
                    {
                        richTextBox1.AppendText("All images are sent successfully!\n");
                    }

                }
                else
                {
                    if (is_flashloader == true)
                    {
                        richTextBox1.AppendText("Err: Flashloader download fail\n");
                    }
                    else
                    {
                        richTextBox1.AppendText("Err: Images download fail\n");
                    }
                    return false;
                }
            }
            else
            {
                System.Console.WriteLine("error code:{0}", txStatus);
            }
            return true;
        }

        //calculate binary file checksum
        private uint CalculateChecksum(string filepath)
        {
            // Adds the file as little-endian 32-bit words, which wrap modulo 2^32 in the default
            // unchecked context. It then adds any 1 to 3 trailing bytes as a partial word, with
            // the first byte lowest. For a 10-byte file, bytes 0 to 7 are added as two words, then
            // byte 8 is added plus byte 9 shifted left by 8, so trailing bytes 0x34 0x12 add
            // 0x1234. An empty file gives 0.
            uint checksum = 0;
            uint value = 0;
            byte remain_value = 0;
            using (FileStream fs = new FileStream(filepath, FileMode.Open, FileAccess.Read))
            {
                // The length is cast to uint, so files are expected to be smaller than 4 GiB.
                // remain_len is 0 to 3, and sum_len counts the whole 4-byte words before it.
                uint length = (uint)fs.Length;
                uint remain_len = length % 4;
                uint sum_len = (length - remain_len) / 4;
                int loop = 0;
                using (BinaryReader bReader = new BinaryReader(fs))
                {
                    while (sum_len-- != 0)
                    {
                        value = bReader.ReadUInt32();
                        checksum += value;
                    }
                    for (loop = 0; loop < remain_len; loop++)
                    {
                        remain_value = bReader.ReadByte();
                        checksum += ((uint)remain_value) << (loop * 8);
                    }

                    bReader.Close();
                }
                fs.Close();
            }
            return checksum;
        }

        /// <summary>
        /// Asks the device, through xModem.Checksum, for a sum over each checked slot's address and
        /// file length, and adds the results. It walks the same slots as download_images(false), so
        /// the total is comparable with cal_sum, and slot order does not affect the sum. Paths and
        /// addresses are read again from the text boxes, so the ranges queried are those shown at
        /// the time of the call.
        /// </summary>
        private uint GetChecksumFromXmodem()
        {
            uint recalculate_sum = 0;

            if (checkBox_Image1.Checked)
            {
                recalculate_sum += xModem.Checksum(Convert.ToUInt32(textBox_Addr1.Text, 16), (uint)(new FileInfo(textBox_Image1.Text).Length));
            }

            if (checkBox_Image2.Checked)
            {
                recalculate_sum += xModem.Checksum(Convert.ToUInt32(textBox_Addr2.Text, 16), (uint)(new FileInfo(textBox_Image2.Text).Length));
            }

            if (checkBox_Image3.Checked)
            {
                recalculate_sum += xModem.Checksum(Convert.ToUInt32(textBox_Addr3.Text, 16), (uint)(new FileInfo(textBox_Image3.Text).Length));
            }

            if (checkBox_Image4.Checked)
            {
                recalculate_sum += xModem.Checksum(Convert.ToUInt32(textBox_Addr4.Text, 16), (uint)(new FileInfo(textBox_Image4.Text).Length));
            }

            if (checkBox_Image5.Checked)
            {
                recalculate_sum += xModem.Checksum(Convert.ToUInt32(textBox_Addr5.Text, 16), (uint)(new FileInfo(textBox_Image5.Text).Length));
            }

            if (checkBox_Image6.Checked)
            {
                recalculate_sum += xModem.Checksum(Convert.ToUInt32(textBox_Addr6.Text, 16), (uint)(new FileInfo(textBox_Image6.Text).Length));
            }

            if (checkBox_Image7.Checked)
            {
                recalculate_sum += xModem.Checksum(Convert.ToUInt32(textBox_Addr7.Text, 16), (uint)(new FileInfo(textBox_Image7.Text).Length));
            }

            if (checkBox_Image8.Checked)
            {
                recalculate_sum += xModem.Checksum(Convert.ToUInt32(textBox_Addr8.Text, 16), (uint)(new FileInfo(textBox_Image8.Text).Length));
            }

            return recalculate_sum;
        }


        /// <summary>
        /// For each checked slot whose address has 0x8 in its top byte, erases from that address to
        /// the end of the file rounded up to the next 4 KB boundary, passing the size in 4 KB
        /// units. Addresses with any other top byte are skipped. Each range is tried up to three
        /// times. The first range that still fails returns false, and later slots are left
        /// unerased.
        /// </summary>
        private bool EraseFlashFromXmodem()
        {
            UInt32 EraseStartAddr = 0;
            UInt32 EraseEndAddr = 0;
            UInt32 FileLength = 0;
            bool ack = false;
            byte eraseRetryCount = 0;


            if (checkBox_Image1.Checked)
            {
                EraseStartAddr = Convert.ToUInt32(textBox_Addr1.Text, 16);
                if ((EraseStartAddr >> 24) == 0x8) //XIP flash
                {
                    FileLength = (uint)(new FileInfo(textBox_Image1.Text).Length);
                    // Worked example: start 0x08000000 with a 5000-byte file gives 0x08000000 +
                    // 4999 = 0x08001387. Shifting right by 12 gives 0x08001, adding 1 and shifting
                    // left by 12 gives 0x08002000, so 8 KB is logged and 2 units are erased. A
                    // 4096-byte file gives 0x08001000 and 1 unit. Only the end is rounded; the
                    // start is used as given.
                    EraseEndAddr = (((EraseStartAddr + FileLength - 1) >> 12) + 1) << 12; //4k align
                    richTextBox1.AppendText(string.Format("Erase addr: 0x{0:x}, size:{1}KB\n", EraseStartAddr, (EraseEndAddr - EraseStartAddr) >> 10));
                    eraseRetryCount = 0;
                    ack = false;
                    // eraseRetryCount starts at 0 for each slot, so EraseFlash runs at most three
                    // times per range, and ack ends the loop at the first success.
                    while (ack == false && eraseRetryCount < 3)
                    {
                        ack = xModem.EraseFlash(EraseStartAddr, (EraseEndAddr - EraseStartAddr) >> 12);
                        eraseRetryCount++;
                    }

                    if (ack == false)
                    {
                        return false;
                    }
                }
            }

            // Slot 2 goes through the same steps as slot 1. Each slot is erased separately, so
            // overlapping ranges are erased once per slot.
            if (checkBox_Image2.Checked)
            {
                EraseStartAddr = Convert.ToUInt32(textBox_Addr2.Text, 16);
                if ((EraseStartAddr >> 24) == 0x8) //XIP flash
                {
                    FileLength = (uint)(new FileInfo(textBox_Image2.Text).Length);
                    EraseEndAddr = (((EraseStartAddr + FileLength - 1) >> 12) + 1) << 12; //4k align
                    richTextBox1.AppendText(string.Format("Erase addr: 0x{0:x}, size:{1}KB\n", EraseStartAddr, (EraseEndAddr - EraseStartAddr) >> 10));
                    eraseRetryCount = 0;
                    ack = false;
                    while (ack == false && eraseRetryCount < 3)
                    {
                        ack = xModem.EraseFlash(EraseStartAddr, (EraseEndAddr - EraseStartAddr) >> 12);
                        eraseRetryCount++;
                    }
                    if (ack == false)
                    {
                        return false;
                    }
                }
            }

            if (checkBox_Image3.Checked)
            {
                EraseStartAddr = Convert.ToUInt32(textBox_Addr3.Text, 16);
                if ((EraseStartAddr >> 24) == 0x8) //XIP flash
                {
                    FileLength = (uint)(new FileInfo(textBox_Image3.Text).Length);
                    EraseEndAddr = (((EraseStartAddr + FileLength - 1) >> 12) + 1) << 12; //4k align
                    richTextBox1.AppendText(string.Format("Erase addr: 0x{0:x}, size:{1}KB\n", EraseStartAddr, (EraseEndAddr - EraseStartAddr) >> 10));
                    eraseRetryCount = 0;
                    ack = false;
                    while (ack == false && eraseRetryCount < 3)
                    {
                        ack = xModem.EraseFlash(EraseStartAddr, (EraseEndAddr - EraseStartAddr) >> 12);
                        eraseRetryCount++;
                    }
                    if (ack == false)
                    {
                        return false;
                    }
                }
            }

            if (checkBox_Image4.Checked)
            {
                EraseStartAddr = Convert.ToUInt32(textBox_Addr4.Text, 16);
                if ((EraseStartAddr >> 24) == 0x8) //XIP flash
                {
                    FileLength = (uint)(new FileInfo(textBox_Image4.Text).Length);
                    EraseEndAddr = (((EraseStartAddr + FileLength - 1) >> 12) + 1) << 12; //4k align
                    richTextBox1.AppendText(string.Format("Erase addr: 0x{0:x}, size:{1}KB\n", EraseStartAddr, (EraseEndAddr - EraseStartAddr) >> 10));
                    eraseRetryCount = 0;
                    ack = false;
                    while (ack == false && eraseRetryCount < 3)
                    {
                        ack = xModem.EraseFlash(EraseStartAddr, (EraseEndAddr - EraseStartAddr) >> 12);
                        eraseRetryCount++;
                    }
                    if (ack == false)
                    {
                        return false;
                    }
                }
            }

            if (checkBox_Image5.Checked)
            {
                EraseStartAddr = Convert.ToUInt32(textBox_Addr5.Text, 16);
                if ((EraseStartAddr >> 24) == 0x8) //XIP flash
                {
                    FileLength = (uint)(new FileInfo(textBox_Image5.Text).Length);
                    EraseEndAddr = (((EraseStartAddr + FileLength - 1) >> 12) + 1) << 12; //4k align
                    richTextBox1.AppendText(string.Format("Erase addr: 0x{0:x}, size:{1}KB\n", EraseStartAddr, (EraseEndAddr - EraseStartAddr) >> 10));
                    eraseRetryCount = 0;
                    ack = false;
                    while (ack == false && eraseRetryCount < 3)
                    {
                        ack = xModem.EraseFlash(EraseStartAddr, (EraseEndAddr - EraseStartAddr) >> 12);
                        eraseRetryCount++;
                    }
                    if (ack == false)
                    {
                        return false;
                    }
                }
            }

            if (checkBox_Image6.Checked)
            {
                EraseStartAddr = Convert.ToUInt32(textBox_Addr6.Text, 16);
                if ((EraseStartAddr >> 24) == 0x8) //XIP flash
                {
                    FileLength = (uint)(new FileInfo(textBox_Image6.Text).Length);
                    EraseEndAddr = (((EraseStartAddr + FileLength - 1) >> 12) + 1) << 12; //4k align
                    richTextBox1.AppendText(string.Format("Erase addr: 0x{0:x}, size:{1}KB\n", EraseStartAddr, (EraseEndAddr - EraseStartAddr) >> 10));
                    eraseRetryCount = 0;
                    ack = false;
                    while (ack == false && eraseRetryCount < 3)
                    {
                        ack = xModem.EraseFlash(EraseStartAddr, (EraseEndAddr - EraseStartAddr) >> 12);
                        eraseRetryCount++;
                    }
                    if (ack == false)
                    {
                        return false;
                    }
                }
            }

            if (checkBox_Image7.Checked)
            {
                EraseStartAddr = Convert.ToUInt32(textBox_Addr7.Text, 16);
                if ((EraseStartAddr >> 24) == 0x8) //XIP flash
                {
                    FileLength = (uint)(new FileInfo(textBox_Image7.Text).Length);
                    EraseEndAddr = (((EraseStartAddr + FileLength - 1) >> 12) + 1) << 12; //4k align
                    richTextBox1.AppendText(string.Format("Erase addr: 0x{0:x}, size:{1}KB\n", EraseStartAddr, (EraseEndAddr - EraseStartAddr) >> 10));
                    eraseRetryCount = 0;
                    ack = false;
                    while (ack == false && eraseRetryCount < 3)
                    {
                        ack = xModem.EraseFlash(EraseStartAddr, (EraseEndAddr - EraseStartAddr) >> 12);
                        eraseRetryCount++;
                    }
                    if (ack == false)
                    {
                        return false;
                    }
                }
            }

            // Slot 8 follows the same steps. When single image mode is on, it is the only slot
            // that can reach this point.
            if (checkBox_Image8.Checked)
            {
                EraseStartAddr = Convert.ToUInt32(textBox_Addr8.Text, 16);
                if ((EraseStartAddr >> 24) == 0x8) //XIP flash
                {
                    FileLength = (uint)(new FileInfo(textBox_Image8.Text).Length);
                    EraseEndAddr = (((EraseStartAddr + FileLength - 1) >> 12) + 1) << 12; //4k align
                    richTextBox1.AppendText(string.Format("Erase addr: 0x{0:x}, size:{1}KB\n", EraseStartAddr, (EraseEndAddr - EraseStartAddr) >> 10));
                    eraseRetryCount = 0;
                    ack = false;
                    while (ack == false && eraseRetryCount < 3)
                    {
                        ack = xModem.EraseFlash(EraseStartAddr, (EraseEndAddr - EraseStartAddr) >> 12);
                        eraseRetryCount++;
                    }
                    if (ack == false)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Sets bits 24 and 25 of the register at 0x40080010 to match flash_pg_unit: bit 24 set and
        /// bit 25 clear when it is 0, both bits set otherwise. Each of up to three passes reads the
        /// register and stops if the bits already match. Otherwise it writes the read value with
        /// only those bits changed. A failed read just uses up a pass. i equals 3 only when no pass
        /// reached the break, and that case returns false.
        /// </summary>
        private bool WriteRegFromXmodem()
        {
            UInt32 i = 0;
            UInt32 RegValue = 0;
            bool ack = false;

            if (flash_pg_unit == 0)
            {
                for (i = 0; i < 3; i++)
                {
                    ack = xModem.ReadReg(0x40080010, ref RegValue);
                    if (ack == true)
                    {
                        if (((RegValue & (0x1 << 25)) == 0) && ((RegValue & (0x1 << 24)) != 0))
                        {
                            break;
                        }
                        // All other bits keep their read value, and the final cast brings the
                        // result back to 32 bits. Example: a read of 0x02000000 writes 0x01000000,
                        // which the next pass reads back and accepts.
                        ack = xModem.WriteReg(0x40080010, (UInt32)((RegValue & (~(0x1 << 25))) | (0x1 << 24)));
                    }
                }
            }
            else
            {
                for (i = 0; i < 3; i++)
                {
                    ack = xModem.ReadReg(0x40080010, ref RegValue);
                    if (ack == true)
                    {
                        if (((RegValue & (0x1 << 25)) != 0) && ((RegValue & (0x1 << 24)) != 0))
                        {
                            break;
                        }
                        // Example: a read of 0x00000010 writes 0x03000010, and the next matching
                        // read stops the loop.
                        ack = xModem.WriteReg(0x40080010, (RegValue) | (0x1 << 25) | (0x1 << 24));
                    }
                }
            }
            if (3 == i)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Toggles the connection by the button's own text. "Open" opens serialPort1 at init_baud
        /// on the chosen port name and locks the COM and baud combo boxes. Any other text closes
        /// the port and unlocks them. A failed open shows a message and leaves the button on
        /// "Open".
        /// </summary>
        private void button_Connect_Click(object sender, EventArgs e)
        {
            if (this.button_Connect.Text == "Open")
            {
                // An open port is closed first and given 20 ms before its name changes, because
                // SerialPort does not allow PortName to be set while the port is open.
                if (serialPort1.IsOpen)
                {
                    serialPort1.Close();
                    Thread.Sleep(20);
                }

                serialPort1.PortName = comboBox_COM.Text;
                serialPort1.BaudRate = init_baud;
                try
                {
                    serialPort1.Open();
                    richTextBox1.AppendText(string.Format("{0} is open successfully!\n", serialPort1.PortName));
                    button_Connect.Text = "Close";
                    comboBox_COM.Enabled = false;
                    comboBox_Baudrate.Enabled = false;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format("Error: Could not open {0}! Original error: " + ex.Message, serialPort1.PortName));
                    button_Connect.Text = "Open";
                }
            }
            else
            {
                button_Connect.Text = "Open";
                if (serialPort1.IsOpen)
                {
                    serialPort1.Close();
                    richTextBox1.AppendText(string.Format("{0} is closed successfully!\n", serialPort1.PortName));
                }
                else
                {
                    richTextBox1.AppendText(string.Format("{0} has already been closed.\n", serialPort1.PortName));
                }
                comboBox_COM.Enabled = true;
                comboBox_Baudrate.Enabled = true;
            }
        }

        /// <summary>
        /// Changes the rate by closing and reopening the port, spinning until IsOpen reports false.
        /// Open throws when the port cannot be opened, and every caller in this class calls it
        /// inside its own try block.
        /// </summary>
        public void switch_baudrate_to(int baud)
        {
            if (serialPort1.IsOpen)
            {
                serialPort1.Close();
            }
            while (serialPort1.IsOpen == true) { ; }
            serialPort1.BaudRate = baud;
            serialPort1.Open();
        }

        /// <summary>
        /// Handles both erase (argument true) and read (false) on the worker thread. The address is
        /// parsed as hex and the size as decimal. With the port open, it enters download mode,
        /// sends the loader at init_baud, then either clears the status register and erases, or
        /// reads the range into a file. Messages and early returns follow the same pattern as the
        /// download worker.
        /// </summary>
        private void backgroundWorker_Erase_Read_DoWork(object sender, DoWorkEventArgs e)
        {
            bool is_eraseflash = (bool)e.Argument;

            UInt32 operate_addr = Convert.ToUInt32(textBox_EraseAddr.Text, 16);
            UInt32 operate_size = Convert.ToUInt32(textBox_EraseSize.Text);
            try
            {
                if (serialPort1.IsOpen)
                {
                    if (EnterUartDownloadMode() == -1)
                    {
                        return;
                    }
                    serialPort1.DiscardInBuffer();
                    serialPort1.DiscardOutBuffer();
                    txStatus = 0;
                    switch_baudrate_to(init_baud);

                    // The native handle is read by reflection from the private "_handle" field of
                    // the port's base stream. SetCommMask needs it, and SerialPort does not expose
                    // it. This depends on the framework's internal field name staying the same;
                    // where the stream has no such field (Mono), the step is skipped.
                    System.Reflection.FieldInfo handleField = this.serialPort1.BaseStream.GetType().GetField("_handle", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                    if (handleField != null)
                    {
                        SafeFileHandle handle = (SafeFileHandle)handleField.GetValue(this.serialPort1.BaseStream);

                        SetCommMask(handle, EV_ERR | EV_RXCHAR | EV_CTS | EV_DSR | EV_BREAK | EV_RLSD | EV_RING
                        );
                    }

                    // A failed handshake or loader download stops erase and read.
                    if (download_images(true) == false || txStatus < 0)
                    {
                        return;
                    }

                    Thread.Sleep(20);
                    serialPort1.DiscardInBuffer();

                    if (is_eraseflash == true)
                    {
                        // The size is rounded up to whole groups of four before dividing. For
                        // example, 10 gives 10 / 4 = 2 plus 1 for the remainder, so 3; 8 gives 2;
                        // 0 gives 0.
                        UInt32 EraseSectorCount = (UInt32)((operate_size / 4) + ((operate_size % 4 == 0) ? 0 : 1));
                        if (0 == xModem.WriteStatusRegister(1,1, new byte[1]))
                        {
                            richTextBox1.AppendText("Err: Clear flash status register fail\n");
                            return;
                        }
                        if (true == xModem.EraseFlash(operate_addr, EraseSectorCount))
                        {
                            richTextBox1.AppendText("Falsh erase done!\n");
                        }
                        else
                        {
                            richTextBox1.AppendText("Flash erase fail!\n");
                        }
                    }
                    else
                    {
                        // The output name is the address in lowercase hex without padding, so
                        // 0x08000000 becomes "0x8000000.bin".
                        if (true == xModem.ReadFlash(operate_addr, operate_size, string.Format("0x{0:x}", operate_addr) + ".bin"))
                        {
                            richTextBox1.AppendText("Flash read done!\n");
                        }
                        else
                        {
                            richTextBox1.AppendText("Flash read fail!\n");
                        }
                    }

                    xModem.ReDownload();
                }
                else
                {
                    // The port must already be open. EnterUartDownloadMode only reopens a port the
                    // user has opened.
                    MessageBox.Show("Serialport is closed, please open it first!", "WARNNING", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                richTextBox1.AppendText("Err: " + ex.Message + "\n");
            }
        }

        private void backgroundWorker_Erase_Read_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An address or size that is not a number fails before the try in DoWork.
            if (e.Error != null)
            {
                richTextBox1.AppendText("Err: " + e.Error.Message + "\n");
            }
            // The buttons come back whether the worker finished, returned early or threw.
            buttons_cmd(true);
        }

        /// <summary>
        /// The flag set on xModem and the worker argument carry the same value, and the DoWork
        /// branch follows the argument. xModem is created on first use and shared with the download
        /// path.
        /// </summary>
        private void button_Erase_Click(object sender, EventArgs e)
        {
            richTextBox1.AppendText("Flash erase is processing...\n");
            // Create a new instance of the Xmodem class.
            if (xModem == null)
            {
                xModem = new XModem(serialPort1);
            }
            xModem.eraseflash = true;
            // The buttons stay disabled until RunWorkerCompleted re-enables them. This keeps these
            // buttons from calling RunWorkerAsync again while the worker is busy, which would
            // throw.
            buttons_cmd(false);
            backgroundWorker_Erase_Read.RunWorkerAsync(true);
        }

        private void button_Read_Click(object sender, EventArgs e)
        {
            richTextBox1.AppendText("Flash read is processing...\n");
            // Create a new instance of the Xmodem class.
            if (xModem == null)
            {
                xModem = new XModem(serialPort1);
            }
            xModem.eraseflash = false;
            buttons_cmd(false);
            backgroundWorker_Erase_Read.RunWorkerAsync(false);
        }

        private void button_Advanced_Click(object sender, EventArgs e)
        {
            new Form3(this).Show();
        }

        /// <summary>
        /// Covers only the erase, download and read buttons. The connect and browse buttons stay
        /// enabled while a worker runs.
        /// </summary>
        public void buttons_cmd(bool status)
        {
            button_Erase.Enabled = status;
            button_Download.Enabled = status;
            button_Read.Enabled = status;
        }

        /// <summary>
        /// Creates xModem and the download worker on first use and reuses them afterwards. With the
        /// port open, each checked slot must name an existing file and a non-empty address; the
        /// first failure shows a message and nothing starts. The address text is not parsed here,
        /// so text that is not hex fails later inside the worker and is logged there.
        /// </summary>
        private void button_Start_Click(object sender, EventArgs e)
        {

            // Create a new instance of the Xmodem class.
            if (xModem == null)
            {
                xModem = new XModem(serialPort1);
            }

            if (XModem_worker == null)
            {
                XModem_worker = new BackgroundWorker();
                XModem_worker.DoWork += new DoWorkEventHandler(XModem_worker_DoWork);
                XModem_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(XModem_worker_RunWorkerCompleted);
            }

            if (serialPort1.IsOpen == true)
            {
                if ((checkBox_Image1.Checked == true))
                {
                    if ((!File.Exists(textBox_Image1.Text)) || (textBox_Addr1.Text == ""))
                    {
                        MessageBox.Show("Boot image file doesn't exist or you have not input the address!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                if ((checkBox_Image2.Checked == true))
                {
                    if ((!File.Exists(textBox_Image2.Text)) || (textBox_Addr2.Text == ""))
                    {
                        MessageBox.Show("System image file doesn't exist or you have not input the address!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                if ((checkBox_Image3.Checked == true))
                {
                    if ((!File.Exists(textBox_Image3.Text)) || (textBox_Addr3.Text == ""))
                    {
                        MessageBox.Show("Calib image file doesn't exist or you have not input the address!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                if ((checkBox_Image4.Checked == true))
                {
                    if ((!File.Exists(textBox_Image4.Text)) || (textBox_Addr4.Text == ""))
                    {
                        MessageBox.Show("OTA1 image file doesn't exist or you have not input the address!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                if ((checkBox_Image5.Checked == true))
                {
                    if ((!File.Exists(textBox_Image5.Text)) || (textBox_Addr5.Text == ""))
                    {
                        MessageBox.Show("OTA2 image file doesn't exist or you have not input the address!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                if ((checkBox_Image6.Checked == true))
                {
                    if ((!File.Exists(textBox_Image6.Text)) || (textBox_Addr6.Text == ""))
                    {
                        MessageBox.Show("User image file doesn't exist or you have not input the address!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                if ((checkBox_Image7.Checked == true))
                {
                    if ((!File.Exists(textBox_Image7.Text)) || (textBox_Addr7.Text == ""))
                    {
                        MessageBox.Show("RDP image file doesn't exist or you have not input the address!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                if ((checkBox_Image8.Checked == true))
                {
                    if ((!File.Exists(textBox_Image8.Text)) || (textBox_Addr8.Text == ""))
                    {
                        MessageBox.Show("Image file doesn't exist or you have not input the address!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }


                // IsBusy covers a download still in progress. timer_UpdateTime refreshes the
                // elapsed time label while the worker runs.
                if (XModem_worker.IsBusy == false)
                {
                    XModem_worker.RunWorkerAsync();
                    timer_UpdateTime.Start();
                    buttons_cmd(false);
                }
                else
                {
                    richTextBox1.AppendText("Uart download is ongoing, please wait until it is finished!\n");
                }

            }
            else
            {
                MessageBox.Show("Serialport is closed, please open it first!", "WARNNING", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

        }

        /// <summary>
        /// Runs on the UI thread when the download worker ends for any reason. Only an explicit
        /// false from the checksum compare shows the warning; null, from an early return or a
        /// caught exception, shows nothing extra. The port is closed afterwards and the UI goes
        /// back to its closed state, so the next run needs Open again.
        /// </summary>
        private void XModem_worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            global_sw.Stop();
            timer_UpdateTime.Stop();
            // The stopwatch and timer are stopped first and the label updated once more, so the
            // final time stays shown after Reset sets the stopwatch back to zero.
            UpdatePassTime();
            global_sw.Reset();

            if (e.Result != null && (bool)e.Result == false)
            {
                richTextBox1.AppendText("Checksum error!\n");
                MessageBox.Show("Checksum error: Please check if flash works normally and re-download!", "WARNNING", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            serialPort1.Close();
            richTextBox1.AppendText(string.Format("{0} is closed\n", serialPort1.PortName));

            comboBox_COM.Enabled = true;
            comboBox_Baudrate.Enabled = true;
            this.button_Connect.Text = "Open";
            buttons_cmd(true);
        }

        /// <summary>
        /// Formats the stopwatch as mm:ss.fff. For example, 125430 ms gives 2 minutes, 5 seconds
        /// and 430 ms, shown as 02:05.430. Minutes do not wrap at 60 and keep growing past two
        /// digits.
        /// </summary>
        void UpdatePassTime()
        {
            long ms = global_sw.ElapsedMilliseconds;
            UInt32 minutes, secs, millisecs;

            minutes = (UInt32)(ms / 1000 / 60);
            secs = (UInt32)(ms / 1000 % 60);
            millisecs = (UInt32)(ms % 1000);
            label42.Text = string.Format("{0:D2}:{1:D2}.{2:D3}", minutes, secs, millisecs);
        }
        private void timer_UpdateTime_Tick(object sender, EventArgs e)
        {
            UpdatePassTime();
        }

        /// <summary>
        /// All browse buttons share openFileDialog1. Clearing FileName keeps the last file from
        /// being preselected. Moving the caret to the end keeps the file name part of a long path
        /// visible. InitialDirectory is set to the chosen folder, so the next browse for any slot
        /// starts there.
        /// </summary>
        private void button_Browse1_Click(object sender, EventArgs e)
        {
            openFileDialog1.FileName = "";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    this.textBox_Image1.Text = openFileDialog1.FileName;
                    this.textBox_Image1.SelectionStart = this.textBox_Image1.Text.Length;
                    openFileDialog1.InitialDirectory = Path.GetDirectoryName(openFileDialog1.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error: Could not read file from disk. Original error: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Same steps as slot 1, filling textBox_Image2 and sharing the same dialog and starting
        /// folder.
        /// </summary>
        private void button_Browse2_Click(object sender, EventArgs e)
        {
            openFileDialog1.FileName = "";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    this.textBox_Image2.Text = openFileDialog1.FileName;
                    this.textBox_Image2.SelectionStart = this.textBox_Image2.Text.Length;
                    openFileDialog1.InitialDirectory = Path.GetDirectoryName(openFileDialog1.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error: Could not read file from disk. Original error: " + ex.Message);
                }
            }
        }

        private void button_Browse3_Click(object sender, EventArgs e)
        {
            openFileDialog1.FileName = "";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    this.textBox_Image3.Text = openFileDialog1.FileName;
                    this.textBox_Image3.SelectionStart = this.textBox_Image3.Text.Length;
                    openFileDialog1.InitialDirectory = Path.GetDirectoryName(openFileDialog1.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error: Could not read file from disk. Original error: " + ex.Message);
                }
            }
        }

        private void button_Browse4_Click(object sender, EventArgs e)
        {
            openFileDialog1.FileName = "";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    this.textBox_Image4.Text = openFileDialog1.FileName;
                    this.textBox_Image4.SelectionStart = this.textBox_Image4.Text.Length;
                    openFileDialog1.InitialDirectory = Path.GetDirectoryName(openFileDialog1.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error: Could not read file from disk. Original error: " + ex.Message);
                }
            }
        }
    }
}
