/*
 * Holds the main window's state and persists its settings between runs in two plain text files,
 * Download.ini and Encrypt.ini, opened by relative path from the process current directory. On
 * Load, ControlsInit sets defaults first, then SerialPortInit runs, then the two ini readers
 * overwrite controls with any saved values. On FormClosed, the two writers dump the current
 * control values back, so each run starts from the last run's settings. Both files use one
 * "KEY<tabs>=value\n" line per setting, and readers find each key by its first text match rather
 * than by section. The encryption key text is shared through the keys array, indexed by
 * comboBox_EncMode's selected index.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Resources;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using System.Security.Cryptography;

namespace ImageTool
{
    public partial class ImageTool : Form
    {
        /// <summary>
        /// Win32 SetCommMask picks which comm events a serial handle reports; SetLastError = true
        /// makes Marshal.GetLastWin32Error meaningful after a false return.
        /// </summary>
        [DllImport("Kernel32.dll", SetLastError = true)]
        private static extern bool SetCommMask(SafeFileHandle hFile, int dwEvtMask);
        /// <summary>
        /// The EV_* values are the standard Win32 comm event bits and can be ORed into one
        /// dwEvtMask; this one signals a received character.
        /// </summary>
        private const int EV_RXCHAR = 0x0001;
        /// <summary>
        /// Signals a change of the CTS (clear-to-send) line.
        /// </summary>
        private const int EV_CTS = 0x0008;
        /// <summary>
        /// Signals a change of the DSR (data-set-ready) line.
        /// </summary>
        private const int EV_DSR = 0x0010;
        /// <summary>
        /// Signals a change of the RLSD (receive-line-signal-detect, carrier detect) line.
        /// </summary>
        private const int EV_RLSD = 0x0020;
        /// <summary>
        /// Signals that a break was detected on input.
        /// </summary>
        private const int EV_BREAK = 0x0040;
        /// <summary>
        /// Signals a line-status error such as framing, overrun or parity.
        /// </summary>
        private const int EV_ERR = 0x0080;
        /// <summary>
        /// Signals a ring indicator.
        /// </summary>
        private const int EV_RING = 0x0100;

        #region item

        /// <summary>
        /// Background worker for the XModem download path, kept beside the xModem instance it works
        /// with.
        /// </summary>
        private BackgroundWorker XModem_worker;
        public XModem xModem;
        /// <summary>
        /// Public so other classes can read the starting rate value; this class only initialises
        /// it.
        /// </summary>
        public int init_baud = 1500000;
        public int txStatus;

        /// <summary>
        /// Gates every CALIB_* entry in Download.ini; while false, the calibration path, address
        /// and checkbox are neither read nor written, so any such lines in an existing file are
        /// ignored.
        /// </summary>
        private bool calib_visible = false;

        private BackgroundWorker encrypt_worker;
        private AESEncrypt encrypt;
        private EncryptMode encrypt_mode;
        /// <summary>
        /// Sixteen bytes, the AES block and AES-128 key length.
        /// </summary>
        private byte[] key = new byte[16];
        /// <summary>
        /// Also sixteen bytes, matching the AES block length an IV must have.
        /// </summary>
        private byte[] iv = new byte[] { 0x21, 0x32, 0x53, 0x64, 0x75, 0x86, 0xA7, 0xB8, 
                                    0xC9, 0xAA, 0xCB, 0x1C, 0x00, 0x00, 0x00, 0x00 };
        /// <summary>
        /// One key string per entry of comboBox_EncMode, indexed by SelectedIndex: slot 0 is stored
        /// as RDP_KEY and slot 1 as RSIP_KEY. The list needs at least as many slots as the combo
        /// box has items, or indexing throws.
        /// </summary>
        private string[] keys = new string[] { "00000000000000000000000000000000", "00000000000000000000000000000000" };
        /// <summary>
        /// Gates the RSIP_KEY entry in Encrypt.ini the way calib_visible gates CALIB_*; when false,
        /// keys[1] is neither loaded nor saved.
        /// </summary>
        private bool RSIP_visible = true;
        private BackgroundWorker generate_worker;

        private Form2 table;

        private byte[] systemData;
        private byte[] calibData;

        private uint show_read_click_3;
        private uint show_read_click_4;
        private uint show_read_click_5;

        /// <summary>
        /// Zero by default; ReadDownloadIniFile sets it to 1 only when PGFLASH_UNIT is 256, and
        /// SavetoDownloadIniFile writes 256 for 1 and 8 for anything else.
        /// </summary>
        private int flash_pg_unit;

        private uint flashSize = 2;

        /// <summary>
        /// Created in ControlsInit, so it is null until the form's Load handler has run.
        /// </summary>
        private Stopwatch global_sw;

        private uint cal_sum;
        #endregion

        /// <summary>
        /// Designer-owned container for components such as the tooltip and timer; it is disposed
        /// with the form.
        /// </summary>
        private IContainer components;
        private OpenFileDialog openFileDialog1;
        public SerialPort serialPort1;
        private ComboBox comboBox_Baudrate;
        private Button button_Download;
        private Label label5;
        public LogRichTextBox richTextBox1;
        private ComboBox comboBox_COM;
        private Label label4;
        private Label label6;
        private ProgressBar progressBar1;
        private Label label7;
        private Label label8;
        private Label label2;
        private Label label1;
        private CheckBox checkBox_Image4;
        private TextBox textBox_Image4;
        private TextBox textBox_Addr2;
        private Button button_Browse4;
        private TextBox textBox_Addr1;
        private TextBox textBox_Addr4;
        private Label label11;
        private Button button_Browse2;
        private Label label10;
        private Button button_Browse1;
        private CheckBox checkBox_Image5;
        private TextBox textBox_Image5;
        private TextBox textBox_Image2;
        private TextBox textBox_Image1;
        private TextBox textBox_Addr5;
        private Label label13;
        private CheckBox checkBox_Image2;
        private Label label12;
        private CheckBox checkBox_Image1;
        private Button button_Connect;
        private Button button_Browse5;
        private TabControl tabControl1;
        private TabPage tabPage_Download;
        private TabPage tabPage_Encrypt;
        private Label label14;
        private ComboBox comboBox_EncMode;
        private GroupBox groupBox1;
        private Label label15;
        private TextBox textBox_Key;
        private Label label17;
        private Button button2_Browse5;
        private Button button2_Browse1;
        private Button button2_Browse2;
        private CheckBox checkBox2_Image5;
        private CheckBox checkBox2_Image1;
        private Label label18;
        private Label label19;
        private Button button2_Browse3;
        private TextBox textBox2_Addr3;
        private CheckBox checkBox2_Image2;
        private Button button2_Browse4;
        private TextBox textBox2_Image4;
        private Label label20;
        private CheckBox checkBox2_Image4;
        private TextBox textBox2_Addr2;
        private CheckBox checkBox2_Image3;
        private Label label21;
        private TextBox textBox2_Addr1;
        private TextBox textBox2_Addr5;
        private Label label22;
        private TextBox textBox2_Addr4;
        private TextBox textBox2_Image1;
        private Label label23;
        private Label label24;
        private TextBox textBox2_Image3;
        private TextBox textBox2_Image2;
        private Label label25;
        private Label label26;
        private TextBox textBox2_Image5;
        private LogRichTextBox richTextBox2;
        private Button button_Encrypt;
        private CheckBox checkBox_mode;
        private GroupBox groupBox2;
        private TextBox textBox1;
        private Label label16;
        private ComboBox comboBox1;
        private Label label27;
        private TabPage tabPage_Generate;
        private Label label28;
        private Button button3_Browse6;
        private Button button3_Browse1;
        private Button button3_Browse3;
        private CheckBox checkBox3_Image6;
        private CheckBox checkBox3_Image1;
        private Label label29;
        private Label label30;
        private Button button3_Browse4;
        private TextBox textBox3_Addr4;
        private CheckBox checkBox3_Image3;
        private Button button3_Browse5;
        private TextBox textBox3_Image5;
        private Label label31;
        private CheckBox checkBox3_Image5;
        private TextBox textBox3_Addr3;
        private CheckBox checkBox3_Image4;
        private Label label32;
        private TextBox textBox3_Addr1;
        private TextBox textBox3_Addr6;
        private Label label33;
        private TextBox textBox3_Addr5;
        private TextBox textBox3_Image1;
        private Label label34;
        private Label label35;
        private TextBox textBox3_Image4;
        private TextBox textBox3_Image3;
        private Label label36;
        private Label label37;
        private TextBox textBox3_Image6;
        private GroupBox groupBox3;
        private PictureBox pictureBox1;
        private Label label38;
        private Label label43;
        private ComboBox comboBox_TriggerPort;
        private ComboBox comboBox_TriggerPin;
        private ComboBox comboBox_TriggerLevel;
        private ComboBox comboBox_BootOption;
        private Label label44;
        private Button button3_EditSystemData;
        private Button button3_SaveSystemData;
        private Button button3_Generate;
        private SaveFileDialog saveFileDialog1;
        private CheckBox checkBox3_ForceOption;
        private Button button_Browse6;
        private CheckBox checkBox_Image6;
        private Label label49;
        private Label label50;
        private TextBox textBox_Addr6;
        private TextBox textBox_Image6;
        private BackgroundWorker backgroundWorker_Erase_Read;
        private Label label55;
        private ComboBox comboBox_FlashSpeed;
        private ComboBox comboBox_FlashRxMode;
        private Label label56;
        private TextBox textBox3_FlashID;
        private Label label58;
        private ComboBox comboBox_FlashSize2;
        private Label label57;
        private Button button3_LoadCalibData;
        private Button button3_ViewCalibData;
        private Label label46;
        private TextBox textBox3_OTA2Addr;
        private TextBox textBox3_RDPAddr;
        private Label label59;
        private TextBox textBox3_RDPLen;
        private Label label60;
        private Button button3_LoadSystemData;
        private TextBox textBox3_SystemPath;
        private Label label61;
        private TextBox textBox3_CalibPath;
        private Label label62;
        private Button button_Browse7;
        private CheckBox checkBox_Image7;
        private Label label63;
        private Label label64;
        private TextBox textBox_Addr7;
        private TextBox textBox_Image7;
        private Button button3_SaveCalibData;
        private ToolTip toolTip1;
        private Button button_Browse8;
        private CheckBox checkBox_Image8;
        private Label label65;
        private Label label66;
        private TextBox textBox_Addr8;
        private TextBox textBox_Image8;
        private TabControl tabControl2;
        private TabPage tabPage_All;
        private TabPage tabPage_OTA;
        private ComboBox comboBox_GenerateType;
        private Label label67;
        private TextBox textBox_version;
        private Label label68;
        private Label label70;
        private Button button_Browse3;
        private TextBox textBox_Addr3;
        private CheckBox checkBox_Image3;
        private Label label9;
        private TextBox textBox_Image3;
        private Label label3;
        private GroupBox groupBox5;
        private Button button_Read;
        private Label label53;
        private TextBox textBox_EraseSize;
        private TextBox textBox_EraseAddr;
        private Label label51;
        private Label label52;
        private Button button_Erase;
        private Label label42;
        /// <summary>
        /// Fully qualified because both System.Threading and System.Windows.Forms are imported and
        /// each declares a Timer; this one raises Tick on the UI thread.
        /// </summary>
        private System.Windows.Forms.Timer timer_UpdateTime;
        private Label label71;
        private TextBox textBox3_FlashStatus;
        private CheckBox checkBox3_OTFMask1;
        private Label label72;
        private Label label74;
        private Label label75;
        private TextBox textBox3_OTFMask1_Addr;
        private TextBox textBox3_OTFMask1_Size;
        private Label label73;
        private Label label78;
        private TextBox textBox3_OTFMask2_Addr;
        private TextBox textBox3_OTFMask2_Size;
        private Label label79;
        private CheckBox checkBox3_OTFMask2;
        private Label label77;
        private Label label76;
        private Label label80;
        private Label label81;
        private Label label82;
        private TabPage tabPage_Security;
        private Button button4_GenKeypair;
        private RichTextBox richTextBox4_Sig;
        private GroupBox groupBox4;
        private Label label45;
        private Label label69;
        private Label label83;
        private Button button4_CalMD5;
        private RichTextBox richTextBox4_Seed;
        private RichTextBox richTextBox4_PublicKey;
        private RichTextBox richTextBox4_PrivateKey;
        private RichTextBox richTextBox4_MD5;
        private Label label84;
        private Button button4_LoadKeypair;
        private GroupBox groupBox7;
        private Label label85;
        private TextBox textBox4_image;
        private Button button4_Browse;
        private Label label86;
        private TextBox textBox4_addr;
        private Label label87;
        private Button button4_GenSig;
        private Button button4_SaveImage;
        private Button button4_SaveKeypair;
        private GroupBox groupBox8;
        private TextBox textBox4_offset;
        private Label label88;
        private TextBox textBox4_len;
        private Label label89;
        private TextBox textBox3_Image2;
        private Button button3_Browse2;
        private CheckBox checkBox3_Image2;
        private Label label90;
        private TextBox textBox3_Addr2;
        private Label label91;
        private PictureBox pictureBox3;
        private Button button_Advanced;
        private GroupBox groupBox6;

        /// <summary>
        /// Builds the designer controls; settings and serial setup wait until Load, when the window
        /// handle exists.
        /// </summary>
        public ImageTool()
        {
            InitializeComponent();
            // Turns off the WinForms check that throws InvalidOperationException when a control is
            // touched from a thread other than its creator, so BackgroundWorker DoWork code can
            // update controls directly.
            CheckForIllegalCrossThreadCalls = false;
        }

        /// <summary>
        /// The order matters: ControlsInit sets default selections first, so the ini readers that
        /// follow can overwrite them with saved values.
        /// </summary>
        private void ImageTool_Load(object sender, EventArgs e)
        {
            // Also sets the flash-loader dialog defaults and creates global_sw.
            ControlsInit();
            SerialPortInit();
            // Restores COM port, baud rate, image paths, addresses, checkboxes, mode and page
            // unit; any key missing from the file leaves its control as ControlsInit or the
            // designer left it.
            ReadDownloadIniFile();
            // Restores the encryption mode and both key strings, then shows the key for the
            // selected mode.
            ReadEncryptIniFile();
        }

        /// <summary>
        /// Runs after the window closes, so the controls still hold the user's final values when
        /// they are written out.
        /// </summary>
        private void ImageTool_FormClosed(object sender, FormClosedEventArgs e)
        {
            SavetoDownloadIniFile();
            // Also copies the key box text into keys before writing, so an edited key survives the
            // restart.
            SavetoEncryptIniFile();
        }

        /// <summary>
        /// Parses Download.ini as one string: for each key it takes the first match, moves to the
        /// next '=', and takes everything up to the next '\n'. Example: "BAUDRATE\t\t=1500000\n"
        /// gives pos at '=', end at '\n', and Substring(pos + 1, end - pos - 1) yields "1500000".
        /// Tabs before '=' never reach the value, but any text between '=' and the newline does.
        /// </summary>
        private void ReadDownloadIniFile()
        {
            // With no file, nothing is changed and the defaults from ControlsInit and the designer
            // stay in place.
            if (!File.Exists("Download.ini"))
            {
                return;
            }

            // Read in one pass; every lookup below searches this same text from the start.
            StreamReader FILE = new StreamReader("Download.ini");
            string configData = FILE.ReadToEnd();
            int pos = -1;
            int end;

            // SavetoDownloadIniFile writes COM as the first line, so in a file it produced the
            // first "COM" match is this key. A value with no newline after it leaves end at -1,
            // and Substring then throws ArgumentOutOfRangeException.
            if ((pos = configData.IndexOf("COM")) != -1)
            {
                pos = configData.IndexOf("=", pos);
                end = configData.IndexOf("\n", pos);
                // Setting Text on the combo box shows the saved port name even if it is not one of
                // the listed items.
                comboBox_COM.Text = configData.Substring(pos + 1, end - pos - 1);
            }

            if ((pos = configData.IndexOf("BAUDRATE")) != -1)
            {
                pos = configData.IndexOf("=", pos);
                end = configData.IndexOf("\n", pos);
                comboBox_Baudrate.Text = configData.Substring(pos + 1, end - pos - 1);
            }

            if ((pos = configData.IndexOf("BOOT_PATH")) != -1)
            {
                pos = configData.IndexOf("=", pos);
                end = configData.IndexOf("\n", pos);
                textBox_Image1.Text = configData.Substring(pos + 1, end - pos - 1);
                // Puts the caret after the last character, so the caret sits at the file name at
                // the end of the path.
                textBox_Image1.SelectionStart = textBox_Image1.Text.Length;
            }

            if ((pos = configData.IndexOf("SYSTEM_PATH")) != -1)
            {
                pos = configData.IndexOf("=", pos);
                end = configData.IndexOf("\n", pos);
                textBox_Image2.Text = configData.Substring(pos + 1, end - pos - 1);
                textBox_Image2.SelectionStart = textBox_Image2.Text.Length;
            }

            // Calibration entries are read only while calib_visible is true, the same condition
            // under which they are saved.
            if (calib_visible == true)
            {
                if ((pos = configData.IndexOf("CALIB_PATH")) != -1)
                {
                    pos = configData.IndexOf("=", pos);
                    end = configData.IndexOf("\n", pos);
                    textBox_Image3.Text = configData.Substring(pos + 1, end - pos - 1);
                    textBox_Image3.SelectionStart = textBox_Image3.Text.Length;
                }
            }

            if ((pos = configData.IndexOf("OTA1_PATH")) != -1)
            {
                pos = configData.IndexOf("=", pos);
                end = configData.IndexOf("\n", pos);
                textBox_Image4.Text = configData.Substring(pos + 1, end - pos - 1);
                textBox_Image4.SelectionStart = textBox_Image4.Text.Length;
            }

            if ((pos = configData.IndexOf("OTA2_PATH")) != -1)
            {
                pos = configData.IndexOf("=", pos);
                end = configData.IndexOf("\n", pos);
                textBox_Image5.Text = configData.Substring(pos + 1, end - pos - 1);
                textBox_Image5.SelectionStart = textBox_Image5.Text.Length;
            }

            if ((pos = configData.IndexOf("USER_PATH")) != -1)
            {
                pos = configData.IndexOf("=", pos);
                end = configData.IndexOf("\n", pos);
                textBox_Image6.Text = configData.Substring(pos + 1, end - pos - 1);
                textBox_Image6.SelectionStart = textBox_Image6.Text.Length;
            }

            if ((pos = configData.IndexOf("RDP_PATH")) != -1)
            {
                pos = configData.IndexOf("=", pos);
                end = configData.IndexOf("\n", pos);
                textBox_Image7.Text = configData.Substring(pos + 1, end - pos - 1);
                textBox_Image7.SelectionStart = textBox_Image7.Text.Length;
            }

            if ((pos = configData.IndexOf("ALL_PATH")) != -1)
            {
                pos = configData.IndexOf("=", pos);
                end = configData.IndexOf("\n", pos);
                textBox_Image8.Text = configData.Substring(pos + 1, end - pos - 1);
                textBox_Image8.SelectionStart = textBox_Image8.Text.Length;
            }

            // Addresses are restored as plain text; nothing here checks or parses their format.
            if ((pos = configData.IndexOf("BOOT_ADDR")) != -1)
            {
                pos = configData.IndexOf("=", pos);
                end = configData.IndexOf("\n", pos);
                textBox_Addr1.Text = configData.Substring(pos + 1, end - pos - 1);
            }

            if ((pos = configData.IndexOf("SYSTEM_ADDR")) != -1)
            {
                pos = configData.IndexOf("=", pos);
                end = configData.IndexOf("\n", pos);
                textBox_Addr2.Text = configData.Substring(pos + 1, end - pos - 1);
            }

            if (calib_visible == true)
            {
                if ((pos = configData.IndexOf("CALIB_ADDR")) != -1)
                {
                    pos = configData.IndexOf("=", pos);
                    end = configData.IndexOf("\n", pos);
                    textBox_Addr3.Text = configData.Substring(pos + 1, end - pos - 1);
                }
            }

            if ((pos = configData.IndexOf("OTA1_ADDR")) != -1)
            {
                pos = configData.IndexOf("=", pos);
                end = configData.IndexOf("\n", pos);
                textBox_Addr4.Text = configData.Substring(pos + 1, end - pos - 1);
            }

            if ((pos = configData.IndexOf("OTA2_ADDR")) != -1)
            {
                pos = configData.IndexOf("=", pos);
                end = configData.IndexOf("\n", pos);
                textBox_Addr5.Text = configData.Substring(pos + 1, end - pos - 1);
            }

            if ((pos = configData.IndexOf("USER_ADDR")) != -1)
            {
                pos = configData.IndexOf("=", pos);
                end = configData.IndexOf("\n", pos);
                textBox_Addr6.Text = configData.Substring(pos + 1, end - pos - 1);
            }

            if ((pos = configData.IndexOf("RDP_ADDR")) != -1)
            {
                pos = configData.IndexOf("=", pos);
                end = configData.IndexOf("\n", pos);
                textBox_Addr7.Text = configData.Substring(pos + 1, end - pos - 1);
            }

            if ((pos = configData.IndexOf("ALL_ADDR")) != -1)
            {
                pos = configData.IndexOf("=", pos);
                end = configData.IndexOf("\n", pos);
                textBox_Addr8.Text = configData.Substring(pos + 1, end - pos - 1);
            }

            // Convert.ToBoolean accepts "True" and "False" in any case, which matches
            // bool.ToString output from the writer; any other text throws FormatException.
            if ((pos = configData.IndexOf("BOOT_CHECKED")) != -1)
            {
                pos = configData.IndexOf("=", pos);
                end = configData.IndexOf("\n", pos);
                checkBox_Image1.Checked = Convert.ToBoolean(configData.Substring(pos + 1, end - pos - 1));
            }

            if ((pos = configData.IndexOf("BOOT_CHECKED")) != -1)
            {
                pos = configData.IndexOf("=", pos);
                end = configData.IndexOf("\n", pos);
                checkBox_Image1.Checked = Convert.ToBoolean(configData.Substring(pos + 1, end - pos - 1));
            }

            if ((pos = configData.IndexOf("SYSTEM_CHECKED")) != -1)
            {
                pos = configData.IndexOf("=", pos);
                end = configData.IndexOf("\n", pos);
                checkBox_Image2.Checked = Convert.ToBoolean(configData.Substring(pos + 1, end - pos - 1));
            }

            if (calib_visible == true)
            {
                if ((pos = configData.IndexOf("CALIB_CHECKED")) != -1)
                {
                    pos = configData.IndexOf("=", pos);
                    end = configData.IndexOf("\n", pos);
                    checkBox_Image3.Checked = Convert.ToBoolean(configData.Substring(pos + 1, end - pos - 1));
                }
            }

            if ((pos = configData.IndexOf("OTA1_CHECKED")) != -1)
            {
                pos = configData.IndexOf("=", pos);
                end = configData.IndexOf("\n", pos);
                checkBox_Image4.Checked = Convert.ToBoolean(configData.Substring(pos + 1, end - pos - 1));
            }

            if ((pos = configData.IndexOf("OTA2_CHECKED")) != -1)
            {
                pos = configData.IndexOf("=", pos);
                end = configData.IndexOf("\n", pos);
                checkBox_Image5.Checked = Convert.ToBoolean(configData.Substring(pos + 1, end - pos - 1));
            }

            if ((pos = configData.IndexOf("USER_CHECKED")) != -1)
            {
                pos = configData.IndexOf("=", pos);
                end = configData.IndexOf("\n", pos);
                checkBox_Image6.Checked = Convert.ToBoolean(configData.Substring(pos + 1, end - pos - 1));
            }

            if ((pos = configData.IndexOf("RDP_CHECKED")) != -1)
            {
                pos = configData.IndexOf("=", pos);
                end = configData.IndexOf("\n", pos);
                checkBox_Image7.Checked = Convert.ToBoolean(configData.Substring(pos + 1, end - pos - 1));
            }

            if ((pos = configData.IndexOf("ALL_CHECKED")) != -1)
            {
                pos = configData.IndexOf("=", pos);
                end = configData.IndexOf("\n", pos);
                checkBox_Image8.Checked = Convert.ToBoolean(configData.Substring(pos + 1, end - pos - 1));
            }

            // Assigning Checked raises CheckedChanged when the value changes, so any handler tied
            // to this checkbox runs during load.
            if ((pos = configData.IndexOf("SINGLEMODE_CHECKED")) != -1)
            {
                pos = configData.IndexOf("=", pos);
                end = configData.IndexOf("\n", pos);
                checkBox_mode.Checked = Convert.ToBoolean(configData.Substring(pos + 1, end - pos - 1));
            }

            // Only the exact value 256 changes flash_pg_unit (to 1); "8" or any other number
            // leaves it at its current value, 0 on a fresh start.
            if ((pos = configData.IndexOf("PGFLASH_UNIT")) != -1)
            {
                pos = configData.IndexOf("=", pos);
                end = configData.IndexOf("\n", pos);

                // Convert.ToUInt32 throws FormatException on non-numeric text and
                // OverflowException on a negative or too-large number.
                if (Convert.ToUInt32(configData.Substring(pos + 1, end - pos - 1)) == 256)
                {
                    flash_pg_unit = 1;
                }
            }


            // Releases the file handle once every key has been parsed.
            FILE.Close();
        }

        /// <summary>
        /// Overwrites Download.ini in the current directory with the controls' current values. The
        /// [SECTION] headers are for people reading the file; the reader ignores them and finds
        /// values by key name alone.
        /// </summary>
        private void SavetoDownloadIniFile()
        {
            // append false truncates an existing file or creates a new one, so keys from an
            // earlier file that are not written again are lost.
            StreamWriter FILE = new StreamWriter("Download.ini", false);

            FILE.Write("[SERIAL_PORT]\n");
            // Tabs before '=' only align the columns; the reader skips to '=' before taking the
            // value.
            FILE.Write("COM\t\t\t=" + comboBox_COM.Text + "\n");
            FILE.Write("BAUDRATE\t\t=" + comboBox_Baudrate.Text + "\n");

            FILE.Write("\n[FILE_PATH]\n");
            FILE.Write("BOOT_PATH\t\t=" + textBox_Image1.Text + "\n");
            FILE.Write("SYSTEM_PATH\t\t=" + textBox_Image2.Text + "\n");

            // Same gate as the reader, so CALIB_* lines appear only when the reader would also use
            // them.
            if (calib_visible == true)
            {
                FILE.Write("CALIB_PATH\t\t=" + textBox_Image3.Text + "\n");
            }

            FILE.Write("OTA1_PATH\t\t=" + textBox_Image4.Text + "\n");
            FILE.Write("OTA2_PATH\t\t=" + textBox_Image5.Text + "\n");
            FILE.Write("USER_PATH\t\t=" + textBox_Image6.Text + "\n");
            FILE.Write("RDP_PATH\t\t=" + textBox_Image7.Text + "\n");
            FILE.Write("ALL_PATH\t\t=" + textBox_Image8.Text + "\n");

            FILE.Write("\n[ADDRESS]\n");
            FILE.Write("BOOT_ADDR\t\t=" + textBox_Addr1.Text + "\n");
            FILE.Write("SYSTEM_ADDR\t\t=" + textBox_Addr2.Text + "\n");

            if (calib_visible == true)
            {
                FILE.Write("CALIB_ADDR\t\t=" + textBox_Addr3.Text + "\n");
            }

            FILE.Write("OTA1_ADDR\t\t=" + textBox_Addr4.Text + "\n");
            FILE.Write("OTA2_ADDR\t\t=" + textBox_Addr5.Text + "\n");
            FILE.Write("USER_ADDR\t\t=" + textBox_Addr6.Text + "\n");
            FILE.Write("RDP_ADDR\t\t=" + textBox_Addr7.Text + "\n");
            FILE.Write("ALL_ADDR\t\t=" + textBox_Addr8.Text + "\n");

            FILE.Write("\n[CHECKED]\n");
            // bool.ToString writes "True" or "False", which Convert.ToBoolean reads back.
            FILE.Write("BOOT_CHECKED\t\t=" + checkBox_Image1.Checked.ToString() + "\n");
            FILE.Write("SYSTEM_CHECKED\t\t=" + checkBox_Image2.Checked.ToString() + "\n");

            if (calib_visible == true)
            {
                FILE.Write("CALIB_CHECKED\t\t=" + checkBox_Image3.Checked.ToString() + "\n");
            }

            FILE.Write("OTA1_CHECKED\t\t=" + checkBox_Image4.Checked.ToString() + "\n");
            FILE.Write("OTA2_CHECKED\t\t=" + checkBox_Image5.Checked.ToString() + "\n");
            FILE.Write("USER_CHECKED\t\t=" + checkBox_Image6.Checked.ToString() + "\n");
            FILE.Write("RDP_CHECKED\t\t=" + checkBox_Image7.Checked.ToString() + "\n");
            FILE.Write("ALL_CHECKED\t\t=" + checkBox_Image8.Checked.ToString() + "\n");

            FILE.Write("\n[MODE]\n");
            FILE.Write("SINGLEMODE_CHECKED\t=" + checkBox_mode.Checked.ToString() + "\n");
            // flash_pg_unit is stored as a size rather than a flag: 1 becomes "256" and every
            // other value becomes "8", which the reader maps back.
            FILE.Write("PGFLASH_UNIT\t\t=" + ((flash_pg_unit == 1) ? "256" : "8") + "\n");

            FILE.Close();
        }

        /// <summary>
        /// Uses the same key search as ReadDownloadIniFile, on Encrypt.ini. MODE is written on the
        /// first line, so its first match is this key and not the end of another name.
        /// </summary>
        private void ReadEncryptIniFile()
        {
            if (!File.Exists("Encrypt.ini"))
            {
                return;
            }

            StreamReader FILE = new StreamReader("Encrypt.ini");
            string configData = FILE.ReadToEnd();
            int pos = -1;
            int end;

            if ((pos = configData.IndexOf("MODE")) != -1)
            {
                pos = configData.IndexOf("=", pos);
                end = configData.IndexOf("\n", pos);
                // The selected index that follows depends on whether this text matches one of the
                // combo box's items.
                comboBox_EncMode.Text = configData.Substring(pos + 1, end - pos - 1);
            }

            // keys[0] holds the key string for mode index 0, whatever text it contains; nothing
            // here checks its length or hex format.
            if ((pos = configData.IndexOf("RDP_KEY")) != -1)
            {
                pos = configData.IndexOf("=", pos);
                end = configData.IndexOf("\n", pos);
                keys[0] = configData.Substring(pos + 1, end - pos - 1);
            }

            // RSIP_KEY is read only while RSIP_visible is true, the same condition under which it
            // is saved.
            if (RSIP_visible == true)
            {
                if ((pos = configData.IndexOf("RSIP_KEY")) != -1)
                {
                    pos = configData.IndexOf("=", pos);
                    end = configData.IndexOf("\n", pos);
                    keys[1] = configData.Substring(pos + 1, end - pos - 1);
                }
            }

            // Init Encrypt Key
            textBox_Key.Text = keys[comboBox_EncMode.SelectedIndex];

            // Sets the key text to the system ControlText colour by name.
            textBox_Key.ForeColor = Color.FromName("ControlText");
            FILE.Close();
        }

        /// <summary>
        /// Writes the encryption mode and key strings to Encrypt.ini, replacing any existing file.
        /// </summary>
        private void SavetoEncryptIniFile()
        {
            // Copies the visible key into the slot for the current mode first; otherwise edits
            // made since the last mode switch would not be saved. A SelectedIndex of -1, or one
            // past the end of keys, throws IndexOutOfRangeException.
            keys[comboBox_EncMode.SelectedIndex] = textBox_Key.Text;

            StreamWriter FILE = new StreamWriter("Encrypt.ini", false);
            // The mode is saved as its display text, which ReadEncryptIniFile assigns back to
            // comboBox_EncMode.Text.
            FILE.Write("MODE\t\t\t=" + comboBox_EncMode.Text + "\n");
            FILE.Write("RDP_KEY\t\t\t=" + keys[0] + "\n");

            // When RSIP_visible is false the file holds only MODE and RDP_KEY.
            if (RSIP_visible == true)
            {
                FILE.Write("RSIP_KEY\t\t=" + keys[1] + "\n");
            }

            FILE.Close();
        }

        /// <summary>
        /// Sets control defaults before the ini files are read; values chosen here survive only
        /// when the matching ini key is absent.
        /// </summary>
        private void ControlsInit()
        {
            // Selects the first port entry as a default; Items[0] throws
            // ArgumentOutOfRangeException when the list is empty.
            comboBox_COM.SelectedItem = comboBox_COM.Items[0];

            // Captures the current directory at load time as the dialog's starting folder.
            openFileDialog1.InitialDirectory = Directory.GetCurrentDirectory();
            // The filter string is alternating description|pattern pairs, so this defines two
            // choices: .bin files and all files.
            openFileDialog1.Filter = "bin files (*.bin)|*.bin|All files (*.*)|*.*";
            // FilterIndex is 1-based, so 1 selects the .bin filter at first.
            openFileDialog1.FilterIndex = 1;
            // With RestoreDirectory true, a dialog leaves the process current directory as it was.
            // Download.ini, Encrypt.ini and the flash loader are opened by relative path from it.
            openFileDialog1.RestoreDirectory = true;

            // Init
            SingleImageModeSelect(false);

            //Init stopwatch
            global_sw = new Stopwatch();
        }
    }
}
