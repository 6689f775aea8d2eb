/*
 * Event handlers for a firmware-flashing form that fill in image paths and default flash
 * addresses, grey out unselected rows, configure the serial port, and encrypt up to five image
 * files with AES. The encrypt button checks the selected files (and, in CTR mode, their
 * addresses), then runs EncryptFunc on a BackgroundWorker. EncryptFunc parses the hex key text
 * into the shared key array, expands it once, and passes the schedule to encrypt_image for each
 * checked row. encrypt_image writes a "-en" copy next to each source. In ECB mode it first pads
 * the source with 0xFF and appends a 4-byte XOR sum after the ciphertext. Errors thrown on the
 * worker surface through encrypt_worker_RunWorkerCompleted.
 */
using System;
using System.Windows.Forms;
using System.Windows.Input;
using System.IO;
using System.IO.Ports;
using System.ComponentModel;
using System.Drawing;

namespace ImageTool 
{
	public partial class ImageTool : System.Windows.Forms.Form
	{
		#region WinForm Control Status Change
		/// <summary>
		/// Clearing FileName first makes the shared dialog open with an empty name field. The saved
		/// InitialDirectory then carries the last folder across all Browse buttons, since they
		/// share openFileDialog1.
		/// </summary>
		private void button_Browse5_Click(object sender, System.EventArgs e)
		{
			openFileDialog1.FileName = "";
			//Show the FileOpen dialog 
			if(openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				//take the selected file
				try
				{
					textBox_Image5.Text = openFileDialog1.FileName;
					textBox_Image5.SelectionStart = textBox_Image5.Text.Length;
					//save the current directory as the initial
					openFileDialog1.InitialDirectory = Path.GetDirectoryName(openFileDialog1.FileName);
				}
				catch(Exception err)
				{
					//report the error if the file path cannot be used
					MessageBox.Show("Error: Could not read file from disk. Original error: " + err.Message);
				}
			}
		}
		private void button_Browse6_Click(object sender, System.EventArgs e)
		{
			openFileDialog1.FileName = "";
			//Show the FileOpen dialog 
			if(openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				//take the selected file
				try
				{
					textBox_Image6.Text = openFileDialog1.FileName;
					textBox_Image6.SelectionStart = textBox_Image6.Text.Length;
					//save the current directory as the initial
					openFileDialog1.InitialDirectory = Path.GetDirectoryName(openFileDialog1.FileName);
				}
				catch(Exception err)
				{
					//report the error if the file path cannot be used
					MessageBox.Show("Error: Could not read file from disk. Original error: " + err.Message);
				}
			}
		}
		private void button_Browse7_Click(object sender, System.EventArgs e)
		{
			openFileDialog1.FileName = "";
			//Show the FileOpen dialog 
			if(openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				//take the selected file
				try
				{
					textBox_Image7.Text = openFileDialog1.FileName;
					textBox_Image7.SelectionStart = textBox_Image7.Text.Length;
					//save the current directory as the initial
					openFileDialog1.InitialDirectory = Path.GetDirectoryName(openFileDialog1.FileName);
				}
				catch(Exception err)
				{
					//report the error if the file path cannot be used
					MessageBox.Show("Error: Could not read file from disk. Original error: " + err.Message);
				}
			}
		}
		private void button_Browse8_Click(object sender, System.EventArgs e)
		{
			openFileDialog1.FileName = "";
			//Show the FileOpen dialog 
			if(openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				//take the selected file
				try
				{
					textBox_Image8.Text = openFileDialog1.FileName;
					textBox_Image8.SelectionStart = textBox_Image8.Text.Length;
					//save the current directory as the initial
					openFileDialog1.InitialDirectory = Path.GetDirectoryName(openFileDialog1.FileName);
				}
				catch(Exception err)
				{
					//report the error if the file path cannot be used
					MessageBox.Show("Error: Could not read file from disk. Original error: " + err.Message);
				}
			}
		}

		/// <summary>
		/// Only changes the port name while the port is closed; SerialPort rejects a PortName
		/// change on an open port, so a selection made while connected is ignored until the next
		/// change.
		/// </summary>
		private void comboBox_COM_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!(serialPort1.IsOpen))
			{
				serialPort1.PortName = (string)comboBox_COM.SelectedItem;
			}
		}

		/// <summary>
		/// The baud rate is applied to serialPort1 only while it is closed, but it is always copied
		/// to the XModem instance. That instance is created here on first use around the same
		/// serialPort1, so the protocol side always holds the latest selection.
		/// </summary>
		private void comboBox_Baudrate_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!(serialPort1.IsOpen))
			{
				serialPort1.BaudRate = System.Convert.ToInt32(comboBox_Baudrate.SelectedItem); 
			}	
			if (xModem == null)
			{
				xModem = new XModem(serialPort1);
			}
			xModem.baudrate = System.Convert.ToInt32(comboBox_Baudrate.SelectedItem); 
		}

		/// <summary>
		/// Putting the caret at the end and scrolling to it keeps the newest log line visible after
		/// every append.
		/// </summary>
		private void richTextBox1_TextChanged(object sender, System.EventArgs e)
		{
			richTextBox1.Select(); 
			richTextBox1.Select(richTextBox1.TextLength, 0); 
			richTextBox1.ScrollToCaret();
		}

		/// <summary>
		/// When the box is left empty, the default start address for this row is put back, so later
		/// code never sees a blank address for it.
		/// </summary>
		private void textBox_Addr1_LostFocus(object sender, System.EventArgs e)
		{
			try
			{
				if(textBox_Addr1.Text == "")
				{
					textBox_Addr1.Text = "0x08000000"; 
				}
			}
			catch (Exception err)
			{
				MessageBox.Show("Invalid address: " + err.Message);
			}
		}
		private void textBox_Addr2_LostFocus(object sender, System.EventArgs e)
		{
			try
			{
				if(textBox_Addr2.Text == "")
				{
					textBox_Addr2.Text = "0x08009000"; 
				}
			}
			catch (Exception err)
			{
				MessageBox.Show("Invalid address: " + err.Message);
			}
		}
		private void textBox_Addr3_LostFocus(object sender, System.EventArgs e)
		{
			try
			{
				if(textBox_Addr3.Text == "")
				{
					textBox_Addr3.Text = "0x0800A000"; 
				}
			}
			catch (Exception err)
			{
				MessageBox.Show("Invalid address: " + err.Message);
			}
		}
		private void textBox_Addr4_LostFocus(object sender, System.EventArgs e)
		{
			try
			{
				if(textBox_Addr4.Text == "")
				{
					textBox_Addr4.Text = "0x0800B000"; 
				}
			}
			catch (Exception err)
			{
				MessageBox.Show("Invalid address: " + err.Message);
			}
		}
		private void textBox_Addr5_LostFocus(object sender, System.EventArgs e)
		{
			try
			{
				if(textBox_Addr5.Text == "")
				{
					textBox_Addr5.Text = "0x08080000"; 
				}
			}
			catch (Exception err)
			{
				MessageBox.Show("Invalid address: " + err.Message);
			}
		}
		private void textBox_Addr6_LostFocus(object sender, System.EventArgs e)
		{
			try
			{
				if(textBox_Addr6.Text == "")
				{
					textBox_Addr6.Text = "0x080F5000"; 
				}
			}
			catch (Exception err)
			{
				MessageBox.Show("Invalid address: " + err.Message);
			}
		}
		private void textBox_Addr7_LostFocus(object sender, System.EventArgs e)
		{
			try
			{
				if(textBox_Addr7.Text == "")
				{
					textBox_Addr7.Text = "0x080FF000"; 
				}
			}
			catch (Exception err)
			{
				MessageBox.Show("Invalid address: " + err.Message);
			}
		}
		private void textBox_Addr8_LostFocus(object sender, System.EventArgs e)
		{
			try
			{
				if(textBox_Addr8.Text == "")
				{
					textBox_Addr8.Text = "0x08000000"; 
				}
			}
			catch (Exception err)
			{
				MessageBox.Show("Invalid address: " + err.Message);
			}
		}
		/// <summary>
		/// Convert.ToUInt32 with base 16 accepts an optional 0x prefix. The mask keeps the low 12
		/// bits, which must be zero for a 4 KB boundary: 0x08001000 passes, while 0x08001800 leaves
		/// 0x800 and triggers the warning. The text is left unchanged either way.
		/// </summary>
		private void textBox_EraseAddr_LostFocus(object sender, System.EventArgs e)
		{
			UInt32 addr;
			try
			{
				//check erase flash start address
				addr = System.Convert.ToUInt32(
					textBox_EraseAddr.Text,
					16
					);
				if((addr & 0xFFF) != 0) //0x1000
				{//not 4k aligned
					MessageBox.Show("Flash start address need to be 4kb aligned!","WARNNING",MessageBoxButtons.OK,MessageBoxIcon.Warning); 
				}
			}
			catch (Exception err)
			{
				MessageBox.Show("Invalid address: " + err.Message);
			}
		}
		/// <summary>
		/// Forwards the checkbox state straight to SingleImageModeSelect: checked selects
		/// single-image mode, unchecked the multi-image layout.
		/// </summary>
		private void checkBox_mode_CheckedChanged(object sender, System.EventArgs e)
		{
			if (checkBox_mode.Checked)
			{
				SingleImageModeSelect(true);
			}
			else
			{
				SingleImageModeSelect(false);
			}
		}
		/// <summary>
		/// Only recolours the path and address boxes, dark grey meaning the row is not selected.
		/// The controls stay editable, and what gets processed is decided by reading
		/// checkBox_Image1.Checked elsewhere.
		/// </summary>
		private void checkBox_Image1_CheckedChanged(object sender, System.EventArgs e)
		{
			if(checkBox_Image1.Checked)
			{//enable
				textBox_Image1.ForeColor = textBox_Addr1.ForeColor = System.Drawing.Color.FromName("WindowText");
			}
			else
			{//disable
				textBox_Image1.ForeColor = textBox_Addr1.ForeColor = System.Drawing.Color.FromName("DarkGray");
			}
		}
		private void checkBox_Image2_CheckedChanged(object sender, System.EventArgs e)
		{
			if(checkBox_Image2.Checked)
			{//enable
				textBox_Image2.ForeColor = textBox_Addr2.ForeColor = System.Drawing.Color.FromName("WindowText");
			}
			else
			{//disable
				textBox_Image2.ForeColor = textBox_Addr2.ForeColor = System.Drawing.Color.FromName("DarkGray");
			}
		}
		private void checkBox_Image3_CheckedChanged(object sender, System.EventArgs e)
		{
			if(checkBox_Image3.Checked)
			{//enable
				textBox_Image3.ForeColor = textBox_Addr3.ForeColor = System.Drawing.Color.FromName("WindowText");
			}
			else
			{//disable
				textBox_Image3.ForeColor = textBox_Addr3.ForeColor = System.Drawing.Color.FromName("DarkGray");
			}
		}
		private void checkBox_Image4_CheckedChanged(object sender, System.EventArgs e)
		{
			if(checkBox_Image4.Checked)
			{//enable
				textBox_Image4.ForeColor = textBox_Addr4.ForeColor = System.Drawing.Color.FromName("WindowText");
			}
			else
			{//disable
				textBox_Image4.ForeColor = textBox_Addr4.ForeColor = System.Drawing.Color.FromName("DarkGray");
			}
		}
		private void checkBox_Image5_CheckedChanged(object sender, System.EventArgs e)
		{
			if(checkBox_Image5.Checked)
			{//enable
				textBox_Image5.ForeColor = textBox_Addr5.ForeColor = System.Drawing.Color.FromName("WindowText");
			}
			else
			{//disable
				textBox_Image5.ForeColor = textBox_Addr5.ForeColor = System.Drawing.Color.FromName("DarkGray");
			}
		}
		private void checkBox_Image6_CheckedChanged(object sender, System.EventArgs e)
		{
			if(checkBox_Image6.Checked)
			{//enable
				textBox_Image6.ForeColor = textBox_Addr6.ForeColor = System.Drawing.Color.FromName("WindowText");
			}
			else
			{//disable
				textBox_Image6.ForeColor = textBox_Addr6.ForeColor = System.Drawing.Color.FromName("DarkGray");
			}
		}
		private void checkBox_Image7_CheckedChanged(object sender, System.EventArgs e)
		{
			if(checkBox_Image7.Checked)
			{//enable
				textBox_Image7.ForeColor = textBox_Addr7.ForeColor = System.Drawing.Color.FromName("WindowText");
			}
			else
			{//disable
				textBox_Image7.ForeColor = textBox_Addr7.ForeColor = System.Drawing.Color.FromName("DarkGray");
			}
		}
		private void checkBox_Image8_CheckedChanged(object sender, System.EventArgs e)
		{
			if(checkBox_Image8.Checked)
			{//enable
				textBox_Image8.ForeColor = textBox_Addr8.ForeColor = System.Drawing.Color.FromName("WindowText");
			}
			else
			{//disable
				textBox_Image8.ForeColor = textBox_Addr8.ForeColor = System.Drawing.Color.FromName("DarkGray");
			}
		}
		//remote read
		private void label11_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
			{
				show_read_click_3++;
				show_read_click_4 = 0;
				show_read_click_5 = 0;
			}
		}
		/// <summary>
		/// Second step: right clicks only, each one zeroing the third counter, so the third label
		/// must be clicked after this one is finished.
		/// </summary>
		private void label13_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right)
			{
				show_read_click_4++;
				show_read_click_5 = 0;
			}
		}
		/// <summary>
		/// Third step: on the left click that brings this counter to 5, if the first label was
		/// left-clicked exactly 3 times and this label's predecessor right-clicked exactly 4 times,
		/// the Read button is shown. Extra clicks on the first label push its counter past 3, and
		/// only clicking through it again resets the others.
		/// </summary>
		private void label50_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
			{
				show_read_click_5++;
				if(show_read_click_3 == 3 && show_read_click_4 == 4 && show_read_click_5 == 5)
				{
					button_Read.Visible = true;
				}
			}
		}

		#endregion

		/// <summary>
		/// Same auto-scroll as the first log box, for the encryption log that EncryptFunc and
		/// encrypt_image append to.
		/// </summary>
		private void richTextBox2_TextChanged(object sender, System.EventArgs e)
		{
			richTextBox2.Select(); 
			richTextBox2.Select(richTextBox2.TextLength, 0); 
			richTextBox2.ScrollToCaret();
		}

		/// <summary>
		/// A GrayText foreground marks placeholder text, so the first focus clears it and switches
		/// the colour. Later focus events leave typed text alone because the colour is no longer
		/// GrayText.
		/// </summary>
		private void textBox_Key_GotFocus(object sender, System.EventArgs e)
		{
			if(textBox_Key.ForeColor == System.Drawing.Color.FromName("GrayText"))
			{
				textBox_Key.Clear();
				textBox_Key.ForeColor = System.Drawing.Color.FromName("DarkGray");
			}
		}

		/// <summary>
		/// An empty key box falls back to the default key for the selected encryption mode, indexed
		/// by the combo box position.
		/// </summary>
		private void textBox_Key_LostFocus(object sender, System.EventArgs e)
		{
			if(textBox_Key.Text == "")
			{//set to default key encrypt
				textBox_Key.Text = keys[comboBox_EncMode.SelectedIndex];
			}
		}

		/// <summary>
		/// Fills the shared key array from the hex text, two characters per byte. A 16-byte key
		/// needs exactly 32 hex digits, so "00112233…" gives key[0]=0x00, key[1]=0x11, and so on. A
		/// length mismatch or a non-hex pair is reported in a message box and returns false, and
		/// EncryptFunc then stops without encrypting. A bad pair part way through leaves the bytes
		/// before it already replaced.
		/// </summary>
		private bool getKey_from_textBox()
		{
			try
			{
				string keyText;
				int i;
				keyText = textBox_Key.Text;
				// Every key byte comes from the text, so no byte is left from an earlier key.
				if(keyText.Length != key.Length * 2)
					throw new FormatException(string.Format("the key needs {0} hex digits", key.Length * 2));
				/* transfer string into hex bytes */
				for (i=0;i<(keyText.Length/2);i++)
				{
					// NumberStyles.HexNumber takes the digits without a 0x prefix, so "AB" becomes
					// 0xAB. A 0x prefix in the box makes the parse throw.
					key[i]=byte.Parse(keyText.Substring(i*2,2), System.Globalization.NumberStyles.HexNumber);
				}
			}
			catch (Exception err)
			{
				//report an invalid key
				MessageBox.Show("Invalid Key: " + err.Message);
				return false;
			}
			return true;
		}
		/// <summary>
		/// Default start address for the first encryption row, restored when the box is left empty.
		/// In CTR mode this address feeds the counter block in encrypt_image.
		/// </summary>
		private void textBox2_Addr1_LostFocus(object sender, System.EventArgs e)
		{
			try
			{
				if(textBox2_Addr1.Text == "")
				{
					textBox2_Addr1.Text = "0x08000000"; 
				}
			}
			catch (Exception err)
			{
				MessageBox.Show("Invalid address: " + err.Message);
			}
		}
		private void textBox2_Addr2_LostFocus(object sender, System.EventArgs e)
		{
			try
			{
				if(textBox2_Addr2.Text == "")
				{
					textBox2_Addr2.Text = "0x0800B000"; 
				}
			}
			catch (Exception err)
			{
				MessageBox.Show("Invalid address: " + err.Message);
			}
		}
		/// <summary>
		/// Item 0 selects ECB and every other item selects CTR. The key box is also reset to that
		/// mode's default key, which replaces any key typed before the switch, so keys needs one
		/// entry per combo item.
		/// </summary>
		private void comboBox_EncMode_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(comboBox_EncMode.SelectedItem == comboBox_EncMode.Items[0])
			{
				encrypt_mode = EncryptMode.ecb_encryption;
			}
			else
			{
				encrypt_mode = EncryptMode.ctr_encryption;
			}
			textBox_Key.Text = keys[comboBox_EncMode.SelectedIndex];
		}
		/// <summary>
		/// Unlike the other Browse buttons, this one pre-fills the dialog with a suggested file
		/// name rather than an empty one.
		/// </summary>
		private void button2_Browse1_Click(object sender, System.EventArgs e)
		{
			openFileDialog1.FileName = "boot_all.bin";
			//Show the FileOpen dialog 
			if(openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				//take the selected file
				try
				{
					textBox2_Image1.Text = openFileDialog1.FileName;
					textBox2_Image1.SelectionStart = textBox2_Image1.Text.Length;
					//save the current directory as the initial
					openFileDialog1.InitialDirectory = Path.GetDirectoryName(openFileDialog1.FileName);
				}
				catch(Exception err)
				{
					//report the error if the file path cannot be used
					MessageBox.Show("Error: Could not read file from disk. Original error: " + err.Message);
				}
			}
		}
		private void button2_Browse2_Click(object sender, System.EventArgs e)
		{
			openFileDialog1.FileName = "image2_all_ota1.bin";
			//Show the FileOpen dialog 
			if(openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				//take the selected file
				try
				{
					textBox2_Image2.Text = openFileDialog1.FileName;
					textBox2_Image2.SelectionStart = textBox2_Image2.Text.Length;
					//save the current directory as the initial
					openFileDialog1.InitialDirectory = Path.GetDirectoryName(openFileDialog1.FileName);
				}
				catch(Exception err)
				{
					//report the error if the file path cannot be used
					MessageBox.Show("Error: Could not read file from disk. Original error: " + err.Message);
				}
			}
		}
		private void button2_Browse3_Click(object sender, System.EventArgs e)
		{
			openFileDialog1.FileName = "";
			//Show the FileOpen dialog 
			if(openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				//take the selected file
				try
				{
					textBox2_Image3.Text = openFileDialog1.FileName;
					textBox2_Image3.SelectionStart = textBox2_Image3.Text.Length;
					//save the current directory as the initial
					openFileDialog1.InitialDirectory = Path.GetDirectoryName(openFileDialog1.FileName);
				}
				catch(Exception err)
				{
					//report the error if the file path cannot be used
					MessageBox.Show("Error: Could not read file from disk. Original error: " + err.Message);
				}
			}
		}
		private void button2_Browse4_Click(object sender, System.EventArgs e)
		{
			openFileDialog1.FileName = "";
			//Show the FileOpen dialog 
			if(openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				//take the selected file
				try
				{
					textBox2_Image4.Text = openFileDialog1.FileName;
					textBox2_Image4.SelectionStart = textBox2_Image4.Text.Length;
					//save the current directory as the initial
					openFileDialog1.InitialDirectory = Path.GetDirectoryName(openFileDialog1.FileName);
				}
				catch(Exception err)
				{
					//report the error if the file path cannot be used
					MessageBox.Show("Error: Could not read file from disk. Original error: " + err.Message);
				}
			}
		}
		private void button2_Browse5_Click(object sender, System.EventArgs e)
		{
			openFileDialog1.FileName = "";
			//Show the FileOpen dialog 
			if(openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				//take the selected file
				try
				{
					textBox2_Image5.Text = openFileDialog1.FileName;
					textBox2_Image5.SelectionStart = textBox2_Image5.Text.Length;
					//save the current directory as the initial
					openFileDialog1.InitialDirectory = Path.GetDirectoryName(openFileDialog1.FileName);
				}
				catch(Exception err)
				{
					//report the error if the file path cannot be used
					MessageBox.Show("Error: Could not read file from disk. Original error: " + err.Message);
				}
			}
		}

		/// <summary>
		/// Validates the checked rows before any work starts. The first missing file (or, in CTR
		/// mode, empty address) shows an error and aborts the whole run, so nothing is encrypted
		/// unless every checked row passes. The encryptor and the worker are created once and
		/// reused, and the handlers are attached only at creation so they never fire twice.
		/// </summary>
		private void button_Encrypt_Click(object sender, System.EventArgs e)
		{
			if(encrypt == null)
			{
				encrypt = new AESEncrypt();
			}
			//ctr mode also needs the image addresses
			if(encrypt_mode == EncryptMode.ctr_encryption)
			{
				if (checkBox2_Image1.Checked)
				{
					if(!File.Exists(textBox2_Image1.Text) || textBox2_Addr1.Text == "")
					{
						MessageBox.Show("Image1 file doesn't exist or you have not input the address!",
							"Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return;
					}
				}
				if (checkBox2_Image2.Checked)
				{
					if(!File.Exists(textBox2_Image2.Text) || textBox2_Addr2.Text == "")
					{
						MessageBox.Show("Image2 file doesn't exist or you have not input the address!",
							"Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return;
					}
				}
				if (checkBox2_Image3.Checked)
				{
					if(!File.Exists(textBox2_Image3.Text) || textBox2_Addr3.Text == "")
					{
						MessageBox.Show("Image3 file doesn't exist or you have not input the address!",
							"Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return;
					}
				}
				if (checkBox2_Image4.Checked)
				{
					if(!File.Exists(textBox2_Image4.Text) || textBox2_Addr4.Text == "")
					{
						MessageBox.Show("Image4 file doesn't exist or you have not input the address!",
							"Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return;
					}
				}
				if (checkBox2_Image5.Checked)
				{
					if(!File.Exists(textBox2_Image5.Text) || textBox2_Addr5.Text == "")
					{
						MessageBox.Show("Image5 file doesn't exist or you have not input the address!",
							"Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return;
					}
				}
			}
			else
			{
				if (checkBox2_Image1.Checked)
				{
					if(!File.Exists(textBox2_Image1.Text))
					{
						MessageBox.Show("Image1 file doesn't exist!",
							"Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return;
					}
				}
				if (checkBox2_Image2.Checked)
				{
					if(!File.Exists(textBox2_Image2.Text))
					{
						MessageBox.Show("Image2 file doesn't exist!",
							"Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return;
					}
				}
				if (checkBox2_Image3.Checked)
				{
					if(!File.Exists(textBox2_Image3.Text))
					{
						MessageBox.Show("Image3 file doesn't exist!",
							"Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return;
					}
				}
				if (checkBox2_Image4.Checked)
				{
					if(!File.Exists(textBox2_Image4.Text))
					{
						MessageBox.Show("Image4 file doesn't exist!",
							"Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return;
					}
				}
				if (checkBox2_Image5.Checked)
				{
					if(!File.Exists(textBox2_Image5.Text))
					{
						MessageBox.Show("Image5 file doesn't exist!",
							"Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return;
					}
				}
			}
			// EncryptFunc reads the checkboxes, text boxes and encryption mode when the worker
			// runs, not when the button is pressed.
			if(encrypt_worker == null)
			{
				encrypt_worker = new BackgroundWorker();
				encrypt_worker.DoWork += new DoWorkEventHandler(EncryptFunc);
				encrypt_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(encrypt_worker_RunWorkerCompleted);
			}

			// A second press while a run is in progress is ignored, with a note written only to
			// the console, so two runs never write the same output files at once.
			if(!(encrypt_worker.IsBusy))
			{
				encrypt_worker.RunWorkerAsync();
				richTextBox2.AppendText("Encryption start...\n");
			}
			else
			{
				Console.WriteLine("encrypt worker is busy");
			}
	
		}

		/// <summary>
		/// Exceptions thrown inside EncryptFunc or encrypt_image, for example a malformed address
		/// or an unreadable file, end the worker and arrive here as e.Error. Images after the
		/// failing one are then not processed. Success messages are written by EncryptFunc itself.
		/// </summary>
		private void encrypt_worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			//report what stopped the encryption, e.g. a bad address
			if(e.Error != null)
			{
				richTextBox2.AppendText("Err: " + e.Error.Message + "\n");
			}
		}

		/// <summary>
		/// Same greying rule as the programming rows, applied to the path and address boxes of the
		/// encryption rows.
		/// </summary>
		private void checkBox2_Image1_CheckedChanged(object sender, System.EventArgs e)
		{
			if(checkBox2_Image1.Checked)
			{//enable
				textBox2_Image1.ForeColor = textBox2_Addr1.ForeColor = System.Drawing.Color.FromName("WindowText");
			}
			else
			{//disable
				textBox2_Image1.ForeColor = textBox2_Addr1.ForeColor = System.Drawing.Color.FromName("DarkGray");
			}
		}
		private void checkBox2_Image2_CheckedChanged(object sender, System.EventArgs e)
		{
			if(checkBox2_Image2.Checked)
			{//enable
				textBox2_Image2.ForeColor = textBox2_Addr2.ForeColor = System.Drawing.Color.FromName("WindowText");
			}
			else
			{//disable
				textBox2_Image2.ForeColor = textBox2_Addr2.ForeColor = System.Drawing.Color.FromName("DarkGray");
			}
		}
		private void checkBox2_Image3_CheckedChanged(object sender, System.EventArgs e)
		{
			if(checkBox2_Image3.Checked)
			{//enable
				textBox2_Image3.ForeColor = textBox2_Addr3.ForeColor = System.Drawing.Color.FromName("WindowText");
			}
			else
			{//disable
				textBox2_Image3.ForeColor = textBox2_Addr3.ForeColor = System.Drawing.Color.FromName("DarkGray");
			}
		}
		private void checkBox2_Image4_CheckedChanged(object sender, System.EventArgs e)
		{
			if(checkBox2_Image4.Checked)
			{//enable
				textBox2_Image4.ForeColor = textBox2_Addr4.ForeColor = System.Drawing.Color.FromName("WindowText");
			}
			else
			{//disable
				textBox2_Image4.ForeColor = textBox2_Addr4.ForeColor = System.Drawing.Color.FromName("DarkGray");
			}
		}
		private void checkBox2_Image5_CheckedChanged(object sender, System.EventArgs e)
		{
			if(checkBox2_Image5.Checked)
			{//enable
				textBox2_Image5.ForeColor = textBox2_Addr5.ForeColor = System.Drawing.Color.FromName("WindowText");
			}
			else
			{//disable
				textBox2_Image5.ForeColor = textBox2_Addr5.ForeColor = System.Drawing.Color.FromName("DarkGray");
			}
		}
		/// <summary>
		/// Pads a short RDP image with 0xFF bytes, in the source file itself, until it is 0x0FF0
		/// bytes long. For example, a 0x0F00-byte file gets 0xF0 bytes appended, while a file of
		/// 0x0FF0 bytes or more is left untouched. The stream must be opened with write access.
		/// Seeking back to the start afterwards is required because encrypt_image begins reading
		/// from the current position.
		/// </summary>
		private void rdp_image_size_16byte_aligned(FileStream stream)
		{
			int imageLen = (int)stream.Length;
			int count;
			if(imageLen < 0x0FF0)
			{
				count = 0x0FF0 - imageLen;
			}
			else
				return;
			stream.Seek(0, SeekOrigin.End);
			for (;count != 0;count--)
				stream.WriteByte(0xFF);
			stream.Seek(0, SeekOrigin.Begin);
		}
		//****************************************************************
		//Description: encrypt every selected image with the key from the textbox.
		//For ecb (rdp) images a 4 byte sum is written after the image:
		//unsigned char image_sum[4] = {0}
		//for i = 0 -> image_size
		//	image_sum[i%4] ^= image[i]
		//
		//****************************************************************
		private unsafe void EncryptFunc(object sender, DoWorkEventArgs e)
		{
			// The key schedule lives on this method's stack and is passed by value to each
			// encrypt_image call, so all images use the same expansion.
			AESEncrypt.AES_KEY aes_key;
			//get key from textbox
			if(!getKey_from_textBox())
				return;

			// The key array is pinned only while AES_set_encrypt_key reads it through the pointer.
			// The 128 selects a 16-byte AES key, matching the 32 hex digits parsed from the box.
			fixed(byte* native_key = &key[0])
			{
			encrypt.AES_set_encrypt_key(native_key, 128, &aes_key);
			// Images are encrypted in row order 1 to 5. The first exception stops the loop and
			// skips the "finished" message.
			if(checkBox2_Image1.Checked)
			{
				encrypt_image(textBox2_Image1.Text, textBox2_Addr1.Text, 1, aes_key);
			}
			if(checkBox2_Image2.Checked)
			{
				encrypt_image(textBox2_Image2.Text, textBox2_Addr2.Text, 2, aes_key);
			}
			if(checkBox2_Image3.Checked)
			{
				encrypt_image(textBox2_Image3.Text, textBox2_Addr3.Text, 3, aes_key);
			}
			if(checkBox2_Image4.Checked)
			{
				encrypt_image(textBox2_Image4.Text, textBox2_Addr4.Text, 4, aes_key);
			}
			if(checkBox2_Image5.Checked)
			{
				encrypt_image(textBox2_Image5.Text, textBox2_Addr5.Text, 5, aes_key);
			}
			}
			richTextBox2.AppendText("Encryption finished!\n");
			//Print out extended key for gdb
			if(encrypt_mode == EncryptMode.ecb_encryption)
			{
				richTextBox2.AppendText(string.Format(
					"Extended keys:{0:x8}{1:x8}{2:x8}{3:x8}\n",
					aes_key.rd_key[40],aes_key.rd_key[41],aes_key.rd_key[42],aes_key.rd_key[43]));
			}
		}
		//Since bit-operation is very slow in C# language
		//We use unsafe code here
		private unsafe void encrypt_image(string image_path, string image_addr, int index, AESEncrypt.AES_KEY aes_key)
		{
			// Reads the image in 1024-byte chunks, encrypts each chunk and writes it to
			// "<name>-en<ext>" in the same folder. For example, boot_all.bin becomes
			// boot_all-en.bin, and an existing output file is overwritten. The output has the same
			// length as the (possibly padded) input, plus 4 sum bytes in ECB mode. The source is
			// opened for read/write because ECB padding is written back into it.
			FileStream ifstream;
			BinaryWriter ofstream = null;
			bool is_rdp = false;
			int j, k = 0, l;
			UInt32 num = 0;
			string out_file_path, str;
			byte[] buffer = new byte[1024];
			byte[] outbuffer = new byte[1024];
			byte[] ecount = new byte[16];
			byte[] image_sum = {0, 0, 0, 0};

			// Opened before the try block, so if File.Open throws, there is nothing for the
			// finally block to close.
			ifstream = File.Open(image_path, FileMode.Open, FileAccess.ReadWrite);
			try
			{
				richTextBox2.AppendText(string.Format("Image{0} encrypt start...\n", index));
				// Bytes 12 to 15 of the shared iv field are set from the address, while bytes 0 to
				// 11 keep whatever the field already holds. Only counter bytes are rewritten per
				// image.
				if(encrypt_mode == EncryptMode.ctr_encryption)
				{
					str = image_addr;
					//transform string address to hex
					if(str[1] == 'x' || str[1] == 'X')//0x
					{
						str = str.Substring(2); 
					}
					// With "0x08009000" the stripped text is "08009000". Digit 2 gives
					// iv[13]=0x00, digits 3-4 give iv[14]=0x09 and digits 5-6 give iv[15]=0x00.
					// That equals (address >> 4) & 0xFFFFF, the 16-byte block index, stored
					// big-endian. The top two digits and the last digit do not enter the counter.
					iv[12] = 0;
					iv[13] = byte.Parse(str.Substring(2,1), System.Globalization.NumberStyles.HexNumber);
					iv[14] = byte.Parse(str.Substring(3,2), System.Globalization.NumberStyles.HexNumber);
					iv[15] = byte.Parse(str.Substring(5,2), System.Globalization.NumberStyles.HexNumber);
				}
				// ECB mode is treated as an RDP image: the XOR sum starts from zero and the file
				// is padded before the first read.
				if(encrypt_mode == EncryptMode.ecb_encryption)
				{//rdp image
					is_rdp = true;
					Array.Clear(image_sum, 0, 4);
					rdp_image_size_16byte_aligned(ifstream);
				}
				out_file_path = Path.Combine(Path.GetDirectoryName(image_path), Path.GetFileNameWithoutExtension(image_path) + "-en" + Path.GetExtension(image_path));
				ofstream = new BinaryWriter(File.Open(out_file_path, FileMode.Create));
				//read first block
				k = ifstream.Read(buffer, 0, 1024);
				// Read returns 0 only at end of file. A short final chunk (k < 1024) is still
				// encrypted and written with its exact length k.
				while(k != 0)
				{
					if(is_rdp)
					{
						//cal total image sum
						for(j = 0; j < k; j += 4)
						{
							for(l = 0; l < 4 && j + l < k; l++)
							{
								image_sum[l] ^= buffer[j + l];
							}
						}
					}
					//encrypt
					if(encrypt_mode == EncryptMode.ecb_encryption)
					{
						// Both buffers are pinned only for the duration of the native-pointer
						// call. k bytes are encrypted from buffer into outbuffer.
						fixed(byte* native_buffer = &buffer[0],outbuffer_pin = &outbuffer[0])
						{
						encrypt.AES_ecb_encrypt_round(
										native_buffer,
										outbuffer_pin,
										(UInt32)k,
										&aes_key,
										1
										);
						}
					}
					else
					{
						// The iv array is pinned and passed by pointer, so any counter update made
						// by AES_ctr128_encrypt carries into the next chunk. num and ecount are
						// reset for each chunk, which lines up because each full chunk is a whole
						// number of 16-byte blocks.
						fixed(byte* native_buffer = &buffer[0],outbuffer_pin = &outbuffer[0], ivec = &iv[0], ecount_buf = &ecount[0])
						{
							num = 0;
							encrypt.memset(ecount,0,16);
							encrypt.AES_ctr128_encrypt(
										native_buffer,
										outbuffer_pin,
										(UInt32)k,
										&aes_key,
										ivec,
										ecount_buf,
										&num
										);
						}
					}
					//write
					ofstream.Write(outbuffer, 0, k);
					//read
					k = ifstream.Read(buffer, 0, 1024);
				}
				// The 4-byte sum is appended unencrypted after the last ciphertext chunk.
				if(is_rdp)
				{
					//write image sum for authentication later
					ofstream.Write(image_sum, 0, 4);
				}

				ofstream.Flush();
			}
			finally
			{
				//close both files also when a step above throws
				if(ofstream != null)
					ofstream.Close();
				ifstream.Close();
			}
			richTextBox2.AppendText(string.Format("Image{0} encrypt done!\n", index));
		}
	}
}
