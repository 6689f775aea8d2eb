/*
 * Talks to a device over a SerialPort with an XMODEM variant and single-byte command opcodes for
 * baud change, flash erase and read, status registers, checksums, registers and ROM version. Most
 * commands wait for the device to send NAK as a ready signal, flush input, write the opcode with
 * little-endian arguments, then wait for ACK or an echo of the opcode. A transmit goes through
 * XmodemTransmit, which picks CRC or checksum mode and calls startTrans, then endTrans sends EOT.
 * The two transmit methods share the fields xbuff, packetno, crc, c, len and retry. Read loops end
 * on TimeoutException, so they depend on the port's ReadTimeout.
 */
using System;
using System.Linq;
using System.Text;
using System.IO.Ports;
using System.IO;
using System.Timers;
using System.Diagnostics;
using System.Threading;

namespace ImageTool
{
	public class XModem
	{
		/// <summary>
		/// CTRLZ holds 0xFF here, and startTrans uses it to pad the unused tail of the last block.
		/// </summary>
		private byte SOH=0x01;
		private byte STX=0x02;
		private byte EOT=0x04;
		private byte ACK=0x06;
		private byte NAK=0x15;
		private byte CAN=0x18;
		private byte CTRLZ=0xFF;
		private byte C=0x43; //capital C

		/// <summary>
		/// Opcodes that Handshake uses, first to move the device to a new baud rate and then to
		/// check the link.
		/// </summary>
		private byte BAUDSET=0x05;
		private byte BAUDCHK=0x07;

		/// <summary>
		/// Request opcodes, each sent as the first byte of a command; for READSTATUS, CHECKSUM,
		/// RXREG and XM_ROMVER the device echoes the opcode before its reply.
		/// </summary>
		private byte XMERASE=0x17;
		private byte XMREAD=0x19;
		private byte XMREADV2=0x20;
		private byte READSTATUS=0x21;
		private byte WRITESTATUS=0x26;
		private byte CHECKSUM=0x27;
		private byte TXREG=0x29;
		private byte RXREG=0x31;
		private byte XM_ROMVER=0x33;
		private byte XM_REDOWNLOAD=0x35;
		public bool eraseflash = true;
		public bool rxstatus = true;
		/// <summary>
		/// Handshake sends a baud change only when baudrate differs from init_baud.
		/// </summary>
		public int baudrate = 1500000;
		public int init_baud = 1500000;

		private SerialPort port;
		/// <summary>
		/// Number of sends per block in startTrans before the transfer is cancelled.
		/// </summary>
		private ushort MAXRETRANS=6;
		/// <summary>
		/// For sending, the layout is header, packet number, its complement, a 4-byte address, 1024
		/// data bytes and 2 CRC bytes, which gives 1033 bytes.
		/// </summary>
		private byte[] xbuff = new byte[1034]; /* 1024 for XModem 1k + 3 head chars + 4 address + 2 crc + nul */
		/// <summary>
		/// Being a byte, packetno wraps from 255 to 0 after packetno++ in startTrans.
		/// </summary>
		private byte packetno = 1;
		private int bufsz;
		/// <summary>
		/// crc is 1 in CRC mode and 0 in checksum mode, and it also sizes the frame: bufsz + 4 +
		/// crc + addrsz is 1033 for 1K with CRC (3 header, 4 address, 1024 data, 2 CRC) and 1032
		/// with one checksum byte.
		/// </summary>
		private int crc;
		private int i;
		private int c;
		private int len;
		private int retry;
		/// <summary>
		/// The address comes from BitConverter, so its byte order is the host's.
		/// </summary>
		private int addrsz = 4;

		public XModem(System.IO.Ports.SerialPort port)
		{
			this.port = port;
		}
		/* Reset XMODEM data structures */
		/* Call before a reception or transmission is started */
		public void XModemReset()
		{
			bufsz = 0;
			crc = 0;
			packetno = 1;
			i = 0;
			c = 0;
			len = 0;
			retry = 0;
		}

		/* Receive data via XMODEM protocol 
		 * 
		 * 1024 byte packets are accepted.
		 * 
		 * returns 
		 *      the received data when the sender ends or cancels the transfer 
		 */
		public byte[] XModemReceive(bool useCRC)
		{
			// Collects the payload of accepted packets; packetno_init is the block number expected
			// next, and the loop exits only on EOT or on two CAN bytes.
			MemoryStream stream_data = new MemoryStream();
			int packetno_init = 1;	/* start packet no */
			int rxcnt = 0;

			while(true)
			{
				byte ch;
				try
				{
					ch = (byte)port.ReadByte();
				}
				catch(Exception e)
				{
					// On a read timeout the input is flushed and NAK sent, which asks the sender
					// to send again.
					Console.WriteLine("first byte timeout");
					while(port.BytesToRead != 0)
						port.ReadByte();
					writeByte(NAK);
					continue;
				}

				// Only 1K packets are accepted; SOH and other header bytes fall to the last branch
				// and get a NAK.
				if (ch == STX)
				{
				   /*
					* yes, even if sender is in XON/XOFF mode, we can still use 1K packets
					* as it is a chunking rather than a blocking strategy 
					*/
					bufsz = (int)PacketSize.XM_1K;

					try
					{
						xbuff[0] = ch;
						// Reads bufsz + 3 bytes after STX: block number, complement, 1024 data
						// bytes and one check byte at xbuff[1027].
						for (rxcnt = 0; rxcnt < (bufsz + 3); rxcnt++)
							xbuff[rxcnt + 1] = (byte)port.ReadByte();
					}
					catch(Exception e)
					{
						Console.WriteLine("Other bytes timeout,rx cnt {0}", rxcnt);
						while(port.BytesToRead != 0)
							port.ReadByte();
						writeByte(NAK);
						continue;
					}

					// The complement is compared as a byte, so block 1 must come with 0xFE.
					if (xbuff[1] != (byte)(~xbuff[2]))   /* block num and inverse block number agree */
					{
						Console.WriteLine("packet error");
						while(port.BytesToRead != 0)
							port.ReadByte();
						writeByte(NAK);
					}
					else if (xbuff[1] < packetno_init) /* re-sent packet */
					{
						// A lower block number is a repeat of a block already stored, so it is
						// acknowledged without storing it again and the sender moves on.
						Console.WriteLine("duplicate frame");
						//flush 
						while(port.BytesToRead != 0)
							port.ReadByte();
	
						writeByte(ACK);
					}
					else if (!check(useCRC, xbuff, 3, bufsz))  /* bad checksum or CRC */
					{
						Console.WriteLine("checksum error");
						while(port.BytesToRead != 0)
							port.ReadByte();
						writeByte(NAK);
					}
					else if(xbuff[1] == packetno_init) /* new packet - finally!*/
					{
						// Stores the data bytes only, skipping the three header bytes.
						stream_data.Write(xbuff, 3, bufsz);
						
						if(++packetno_init>=256)
							packetno_init = 0;
						
						while(port.BytesToRead != 0)
							port.ReadByte();
						writeByte(ACK);
					}
					else
					{
						// The block passed the checks but its number is ahead of the expected one,
						// so it is refused.
						writeByte(NAK);
						Console.WriteLine("tx NAK");
					}
				}

				// EOT 
				else if (ch == EOT)
				{
					port.DiscardInBuffer();
					writeByte(ACK);
					Console.WriteLine("rx EOT");

					return stream_data.ToArray();  /* normal end */
				}
			
				//abort by sender 
				else if (ch == CAN)
				{
					Console.WriteLine("rx CAN");
					// A CAN must be followed by a second CAN to end the transfer; otherwise that
					// second byte is consumed and reception goes on.
					if(port.ReadByte() == CAN)
					{
						port.DiscardInBuffer();

						writeByte(ACK);
						return stream_data.ToArray();  /* canceled by remote */
					}
				}
				else if (ch == NAK)
				{
				}
				else
				{
					// Any other byte is logged in hex, pending input is dropped and NAK is sent.
					Console.WriteLine("rx {0:X}", ch);
					while(port.BytesToRead != 0)
						port.ReadByte();
					port.DiscardInBuffer();
					writeByte(NAK);
				}
			}
		}

		/* Send a stream via the XMODEM protocol.
		 * 
		 * returns 
		 *        the number sent 
		 *        -1 if the transfer was canceled by the receiver 
		 *        -2 if no response was ever received 
		 *        -4 if a block was not acknowledged 
		 *        -5 if the transmit failed
		 */
		public int XmodemTransmit(byte[] src, int srcsz, bool use1K, uint addr)
		{
			// Polls up to 16 times for about 1 s each, so with no reply it gives up after about 16
			// s and sends three CAN bytes.
			retry = 0;

			while(retry < 16)
			{
				// Waits up to 1 s for the receiver's start character, then keeps only the last
				// byte waiting; earlier bytes are dropped. c is -1 when nothing arrived.
				byte ch = 0;
				c = readByte(ref ch, 1000) ? -1 : ch;
				while(port.BytesToRead != 0)//value:0,C,15(NAK),35
					c = port.ReadByte();

				if(c >= 0)
				{
					if(c == C)	/* correct char received for Xmodem CRC tx mode */
					{
						crc = 1;
						/*-- try to send --*/
						return startTrans(src, srcsz, use1K, addr);
					}
					else if(c == NAK) /* correct char received for Xmodem csum tx mode */
					{
						crc = 0;
						return startTrans(src, srcsz, use1K, addr); /* try to send */
					}
					else if(c == CAN) /* cancel character received, give up */
					{
						// A single CAN with a different next byte counts as one failed poll.
						if((c=port.ReadByte()) == CAN)
						{
							writeByte(ACK); /* send ACK before cancel */
							port.DiscardInBuffer();
							return -1;	/* return error */
						}
					}
				}
				retry++;
			}
			/* cancel the session and return error on timeout */
			writeByte(CAN);
			writeByte(CAN);
			writeByte(CAN);
			port.DiscardInBuffer();
			return -2;
		}

		private bool check(bool isCRC, byte[] buf, int index, int sz)
		{
			// In CRC mode, CRC16_ccitt over sz bytes is compared with the next two bytes, high
			// byte first; the checksum is the byte sum modulo 256, so 0x80 and 0x90 give 0x10.
			if(isCRC)
			{
				ushort crc1 = CRC16.CRC16_ccitt(buf, index, sz);
				ushort crc2 = Convert.ToUInt16((buf[sz + index] << 8) + buf[sz + index + 1]);
				if(crc1 == crc2)
					return true;
			}
			else
			{
				int i;
				byte cks = 0;
				for(i = 0; i < sz; i++)
					cks += buf[i + index];
				if(cks == buf[sz + index])
					return true;
			}

			return false;
		}

		// XMODEM transmit
		public int startTrans(byte[] src, int srcsz, bool use1K, uint addr)
		{
			byte[] addr_bytes = BitConverter.GetBytes(addr);
			len = 0;

			while(true)
			{/* send blocks */
				// Per block, c becomes the bytes left, capped at bufsz: with srcsz 2500 and 1K
				// blocks, it is 1024, 1024 and 452, then negative, and the return value is len
				// 3072, since len grows by a whole bufsz for each block.
				bufsz = (use1K) ? ((int)PacketSize.XM_1K) : ((int)(PacketSize.XM_128));

				xbuff[0] = (use1K) ? (STX) : (SOH);
				xbuff[1] = packetno;
				xbuff[2] = (byte)(~packetno);
				c = srcsz - len;
				if(c > bufsz)
					c = bufsz;

				if(c > 0)
				{
					// Fills the address and data area with 0xFF first, so a short last block keeps
					// the padding after the copied data.
					xbuff = memset(xbuff, 3, CTRLZ, bufsz + addrsz); /* pad last block */
					xbuff = memcpy(xbuff, 3, addr_bytes, 0, addrsz);  /* Address */
					xbuff = memcpy(xbuff, 3 + addrsz, src, len, c);

					if(crc == 1)
					{
						/* sending with CRC - calc CRC for packet */
						ushort ccrc = CRC16.CRC16_ccitt(xbuff, 3, bufsz + addrsz);
						xbuff[addrsz + bufsz + 3] = Convert.ToByte((ccrc >> 8) & 0xFF);
						xbuff[addrsz + bufsz + 4] = Convert.ToByte(ccrc & 0xFF);
					}
					else
					{
						//calc simple checksum
						byte ccks = 0;
						// Checksum mode sums the same address and data bytes modulo 256 into one
						// trailing byte.
						for (i = 3; i < addrsz + bufsz + 3; i++)
							ccks += xbuff[i];
						xbuff[addrsz + bufsz + 3] = ccks;
					}

					retry = 0;
					bool send_success = false;

					try
					{
						// NAK and unknown replies fall through, and the same frame is resent until
						// MAXRETRANS sends have been made.
						while(retry < MAXRETRANS && !send_success)
						{
							retry++;
							writeBuffer(xbuff, bufsz + 4 + crc + addrsz);
							try
							{
								c = port.ReadByte();
							}
							catch(TimeoutException err)
							{
								// No answer: c must not keep the block's byte count, which would
								// read as ACK for 6 bytes or CAN for 24.
								c = -1;
							}

							if(c >= 0)
							{//success
								if(c == ACK)
								{
									// The block number and offset advance only on ACK, so a resend
									// keeps the same frame.
									packetno++;
									len += bufsz;
									send_success = true;
									break;
								}
								else if(c == CAN)
								{//cancel
									writeByte(ACK); /* send ACK before cancel */
									port.DiscardInBuffer();
									return -1;	/* return error */
								}
								else if(c == NAK)
								{
								}
								else
								{
								}
							}
						}
					}
					catch(Exception e)
					{
						Console.WriteLine(e.Message);
						return -5;
					}

					// All retries went unacknowledged, so the loop exits to send CAN and return
					// -4.
					if(!send_success)
						break;
				} 
				else
				{
					return len; //all is done
				}
			}

			// failed, send cancel 
			writeByte(CAN);
			writeByte(CAN);
			writeByte(CAN);
			port.DiscardInBuffer();
			return -4;	
		}

		//XMODEM finished
		public int endTrans()
		{
			// Sends EOT up to 10 times, 50 ms apart; it returns 1 once ACK arrives and -5 if none
			// does.
			retry = 0;

			while(retry < 10)
			{
				writeByte(EOT);
				accurateWait(50);
				c = port.ReadByte();
				if(c == ACK)
				{
					break;
				}
				retry++;
			}

			if(c != ACK)
				return -5; /* abort */

			return 1;
		}

		private void writeBuffer(byte[] xbuff, int size)
		{
			port.Write(xbuff,0,size);
		}

		public void writeByte(byte b)
		{
			byte[] buf = new byte[1];
			buf[0] = b;
			port.Write(buf,0,1);
		}
		
		//在某个时间内读取串口
		//return: true - timeout, false - success
		public bool readByte(ref byte ch, uint timeout)
		{
			// Polls every 10 ms; the count only stops at exactly zero, so timeout must be a
			// nonzero multiple of 10, as 200, 1000 and 5000 are.
			do{
				if(port.BytesToRead != 0)
				{
					ch = (byte)port.ReadByte();
					return false;
				}
				accurateWait(10);
				timeout -= 10;
			}while(timeout != 0);

			return true; //there is no byte
		}

		private byte[] memset(byte[] xbuff, int index, byte c, int num)
		{
			for(int i = 0; i < num; i++)
				xbuff[i + index] = c;
			return xbuff;
		}

		public byte[] memcpy(byte[] dest, int d_i, byte[] src, int d_s, int num)
		{
			for(int i = 0; i < num; i++)
				dest[i+d_i] = src[i+d_s];
			return dest;
		}

		private void accurateWait(int millisecs)
		{
			// At 100 ms or more it sleeps for all but the last 50 ms and then spins, so 200 sleeps
			// 150 and spins to 200; shorter waits spin the whole time.
			Stopwatch st = Stopwatch.StartNew();
			if(millisecs>=100)
				System.Threading.Thread.Sleep(millisecs - 50);//减少more time        
			while(st.ElapsedMilliseconds < millisecs) { } 
		}

		private void UpdateBaudrate()
		{
			// The baud rate is set only after the port reports closed, then the port is reopened.
			port.Close();
			while(port.IsOpen)
			{
			}
			port.BaudRate = baudrate;
			port.Open();
		}

		//此处用于调节波特率！！此时手动或F1使Camera断电，等工具先下发BAUDSET，再断电开电，重启后处于等待BAUDSET的一段时间
		//内将波特率调节到和工具相同，并且回复BAUDSET，切换波特率，工具收到回复BAUDSET，切换波特率，进入Handshake阶段
		//之后回复BAUDCHK
		public bool Handshake(bool need_modify_bd)
		{
			// Waits with no limit for the device's NAK; on any exception, including a read
			// timeout, Handshake returns false.
			byte[] BaudSetBuf = { BAUDSET, BAUDCHK };
			try
			{
				while(port.BytesToRead == 0 || port.ReadByte() != NAK);

				if(need_modify_bd && baudrate != init_baud)
				{
					// The baud rate goes high byte first in three bytes, so 3000000 (0x2DC6C0) is
					// sent as 2D C6 C0.
					byte[] baConfiguration = { (byte)((baudrate) >> 16),
											   (byte)(((baudrate) & 0xff00)>>8), 
											   (byte)((baudrate) & 0xff)
											 };
					port.Write(BaudSetBuf, 0, 1);   //下发BAUDSET指令
					port.Write(baConfiguration, 0, 3); //下发波特率
					// The host switches only after the device ACKs the new rate, so both sides
					// change together.
					do{}while(port.ReadByte() != ACK);

					UpdateBaudrate();//切换波特率
				}
				System.Threading.Thread.Sleep(20);

				//进入Handshake阶段
				port.Write(BaudSetBuf, 1, 1);
				do{}while(port.ReadByte() != ACK);
				return true;
			}
			catch(System.Exception ex)
			{
				return false;
			}
		}

		// read cut = 1,2
		public bool ReadFlash(uint address, uint size, string file)
		{
			byte[] cmds = new byte[6];
			uint _size = size / 4;
			uint _mod = size % 4;
			// Length is given in 4-byte words, rounded up, so size 10 gives 3 words; the address
			// is sent as 3 bytes and the word count as 2, low byte first.
			uint len = (uint)(((_mod == 0) ? (0) : (1)) + _size);
			byte ch = 0;

			cmds[0] = XMREADV2;
			cmds[1] = (byte)(address & 0xff);
			cmds[2] = (byte)((address & 0xffff)>>8) ;
			cmds[3] = (byte)((address & 0xffffff)>>16) ;
			cmds[4] = (byte)(len & 0xff) ;
			cmds[5] = (byte)((len & 0xffff)>>8);

			// Each wait for the device's NAK lasts up to 5 s; other bytes are skipped and the wait
			// starts over.
			do{
				if(readByte(ref ch, 5000))
					return false;
			}while(ch != NAK);

			using(BinaryWriter writer = new BinaryWriter(File.Open(file, FileMode.Create)))
			{
				port.DiscardInBuffer();
				port.DiscardOutBuffer();

				writeBuffer(cmds, 6);
				// The device sends the data as XMODEM 1K packets in checksum mode, and the file
				// receives every payload byte, a multiple of 1024.
				byte[] buf = XModemReceive(false);
				if(buf != null)
				{
					Console.WriteLine("data_length:0x{0:x}", buf.Length);
					writer.Write(buf, 0 , buf.Length);
				}
				else
				{
					Console.WriteLine("rx_data is null");
					return false;
				}

				writer.Close();
			}

			return true;
		}


		// read cut = 0
		public bool ReadFlash_A_Cut(uint address, uint size, string file)
		{
			byte[] cmds = new byte[6];
			uint _size = size / 4;
			uint _mod = size % 4;
			// Uses XMREAD and no ready NAK; the reply is raw 1024-byte chunks with no framing, one
			// chunk for each of len * 4, so size 8 reads 8 chunks, 8192 bytes.
			uint len = (uint)(((_mod == 0) ? (0) : (1)) + _size);
			uint i;    

			cmds[0] = XMREAD;
			cmds[1] = (byte)(address & 0xff);
			cmds[2] = (byte)((address & 0xffff) >> 8);
			cmds[3] = (byte)((address & 0xffffff) >> 16);
			cmds[4] = (byte)(len & 0xff);
			cmds[5] = (byte)((len & 0xffff) >> 8);

			using(BinaryWriter writer = new BinaryWriter(File.Open(file, FileMode.Create)))
			{
				byte[] buf = new byte[(int)PacketSize.XM_1K];

				writeBuffer(cmds, 6);

				for(i = 0; i < (len * 4); i++)
				{
					for(int j = 0; j < (int)PacketSize.XM_1K; j++)
					{
						// A byte that does not arrive within 1 s ends the read with false, and the
						// chunks already written stay in the file.
						if(readByte(ref buf[j], 1000))
						{
							writer.Close();
							return false;
						}
					}

					writer.Write(buf, 0 , (int)PacketSize.XM_1K);
					// Each chunk is acknowledged only after it has been written to the file.
					writeByte(ACK);
				}

				writer.Close();
				buf = null;
			}

			return true;
		}

		// Erase flash
		//4K = 0x1000
		public bool EraseFlash(uint address, uint len_4k)
		{
			byte[] cmds = new byte[6];
			// One read timeout is allowed per ten 4K sectors, at least one, so 25 sectors allow 2;
			// bytes other than ACK do not count against it.
			uint timeout_cnt = (len_4k/10 == 0) ? (1) : (len_4k/10); //x10 for * random CRC read time ( <10ms )
			byte ch = 0;

			cmds[0] = XMERASE;
			cmds[1] = (byte)(address & 0xff);
			cmds[2] = (byte)((address & 0xffff)>>8) ;
			cmds[3] = (byte)((address & 0xffffff)>>16) ;
			cmds[4] = (byte)(len_4k & 0xff) ;
			cmds[5] = (byte)((len_4k & 0xffff)>>8);

			port.DiscardInBuffer();
			writeBuffer(cmds, 6);
			while(timeout_cnt != 0)
			{
				try
				{
					ch = (byte)port.ReadByte();
					if(ch == ACK)
						break;
				}
				catch(TimeoutException e)
				{
					timeout_cnt--;
				}
			}

			if(timeout_cnt == 0)
				return false;

			if(ch == ACK)
				return true;
			else
				return false;
		}	

		// read status register
		public byte ReadStatusRegister(ref byte status, byte cmd, byte len)//读状态寄存器
		{
			// Unlike the other commands, this one does not wait for NAK; it sends opcode, cmd and
			// len, waits for the opcode echo, then reads one status byte, returning 1 on success
			// and 0 on timeout.
			byte ch = 0;

			port.DiscardInBuffer();
			writeByte(READSTATUS);
			writeByte(cmd);
			writeByte(len);

			try
			{
				while(true)
				{
					ch = (byte)port.ReadByte();
					if(ch == READSTATUS)
						break;
				}
			}
			catch(TimeoutException e)
			{
				return 0;
			}

			try
			{
				status = (byte)port.ReadByte();
				return 1;
			}
			catch(TimeoutException e)
			{
				return 0;
			}
		}

		// read status register
		public uint ReadStatusRegister_ACut(ref byte status)
		{
			// Waits for NAK, sends only the opcode and takes the next byte as the status, with no
			// echo.
			byte ch = 0;

			try
			{
				while(true)
				{
					ch = (byte)port.ReadByte();
					if(ch == NAK)
						break;
				}
			}
			catch(TimeoutException e)
			{
				return 0;
			}

			port.DiscardInBuffer();
			writeByte(READSTATUS);

			try
			{
				status = (byte)port.ReadByte();
				return 1;
			}
			catch(TimeoutException e)
			{
				return 0;
			}
		}

		// write value to status register
		public uint WriteStatusRegister(byte cmd, byte len, byte[] val)
		{
			byte ch = 0;

			try
			{
				while(true)
				{
					ch = (byte)port.ReadByte();
					if(ch == NAK)
						break;
				}
			}
			catch(TimeoutException e)
			{
				return 0;
			}

			port.DiscardInBuffer();
			writeByte(WRITESTATUS);
			writeByte(cmd);
			writeByte(len);
			
			// One value byte is sent when len is 1; any other len sends two, so val must then hold
			// two bytes.
			if(len == 1)
				writeByte(val[0]);
			else
			{
				writeByte(val[0]);
				writeByte(val[1]);
			}

			// Bytes other than ACK are ignored, and a read timeout returns 0.
			while(true)
			{
				try
				{
					ch = (byte)port.ReadByte();
					if(ch == ACK)
						break;
				}catch(TimeoutException e)
				{
					return 0;
				}
			}

			return 1;
		}

		public uint Checksum(uint address, uint imageLength)
		{
			// Sends the opcode, a 3-byte address and a 3-byte length, low byte first, then waits
			// for the opcode echo; 0xFFFFFFFF is returned on any timeout.
			byte[] cmds = new byte[7];
			int repeat = 5;
			int index = 0;
			byte[] csBuf = new byte[4];
			uint cs = 0;
			byte ch =0;

			cmds[0] = CHECKSUM;
			cmds[1] = (byte)(address & 0xff);
			cmds[2] = (byte)((address & 0xffff)>>8) ;
			cmds[3] = (byte)((address & 0xffffff)>>16) ;
			cmds[4] = (byte)(imageLength & 0xff);
			cmds[5] = (byte)((imageLength & 0xffff)>>8);
			cmds[6] = (byte)((imageLength & 0xffffff)>>16);

			try
			{
				while(true)
				{
					ch = (byte)port.ReadByte();
					if(ch == NAK)
						break;
				}
			}catch(TimeoutException e)
			{
				return 0xffffffff;
			}

			port.DiscardInBuffer();
			writeBuffer(cmds, 7); //Command + 3 Address + 3 Length

			try
			{
				while(true)
				{
					ch = (byte)port.ReadByte();
					if(ch == CHECKSUM)
						break;
				}
			}catch(TimeoutException e)
			{
				return 0xffffffff;
			}
			
			// Up to 5 read timeouts in total are allowed while collecting the 4 checksum bytes,
			// which are little-endian, so 78 56 34 12 gives 0x12345678.
			while(repeat != 0)
			{
				try
				{
					csBuf[index] = (byte)port.ReadByte();
					index++;
					if(index == 4)
						break;
				}
				catch(TimeoutException e)
				{
					repeat--;
				}
			}
			if(repeat == 0)
				return 0xffffffff;

			//convert byte[] to uint
			cs = csBuf[0] + ((uint)csBuf[1] << 8) + ((uint)csBuf[2] << 16) + ((uint)csBuf[3] << 24);

			return cs;
		}

		public bool ReadReg(uint address, ref uint value)
		{
			byte ch = 0;
			byte[] buf = new byte[5];
			byte[] val = new byte[4];
			// repeat of 1 means a single timeout during the 4 value bytes fails the read.
			int repeat = 1;
			int index = 0;

			buf[0] = RXREG;
			buf[1] = (byte)(address & 0xff);
			buf[2] = (byte)((address & 0xffff) >> 8);
			buf[3] = (byte)((address & 0xffffff) >> 16);
			// Unlike the flash commands, the register address is sent as 4 bytes, low byte first.
			buf[4] = (byte)(address >> 24);

			try
			{
				while(true)
				{
					ch = (byte)port.ReadByte();
					if(ch == NAK)
						break;
				}
			}
			catch(TimeoutException e)
			{
				return false;
			}

			port.DiscardInBuffer();
			writeBuffer(buf, 5);

			try
			{
				while(true)
				{
					ch = (byte)port.ReadByte();
					if(ch == RXREG)
						break;
				}
			}
			catch(TimeoutException e)
			{
				return false;
			}

			// The value comes after the RXREG echo as 4 little-endian bytes.
			while(repeat != 0)
			{
				try
				{
					val[index] = (byte)port.ReadByte();
					index++;
					if(index == 4)
						break;
				}
				catch(TimeoutException e)
				{
					repeat--;
				}
			}
			if(repeat == 0)
				return false;

			//convert byte[] to uint
			value = (uint)val[0] + ((uint)val[1] <<8) + (((uint)val[2]) << 16) + (((uint)val[3]) << 24);

			return true;
		}

		public bool WriteReg(uint address, uint value)
		{
			byte ch = 0;
			// Frame: opcode, 4-byte address and 4-byte value, each low byte first.
			byte[] buf = new byte[9];
			byte[] val = new byte[1];
			int repeat = 1;

			buf[0] = TXREG;
			buf[1] = (byte)(address & 0xff);
			buf[2] = (byte)((address & 0xffff) >> 8);
			buf[3] = (byte)((address & 0xffffff) >> 16);
			buf[4] = (byte)(address >> 24);
			buf[5] = (byte)(value & 0xff);
			buf[6] = (byte)((value & 0xffff)>>8) ;
			buf[7] = (byte)((value & 0xffffff)>>16) ;
			buf[8] = (byte)(value >> 24);

			try
			{
				while(true)
				{
					ch = (byte)port.ReadByte();
					if(ch == NAK)
						break;
				}
			}
			catch(TimeoutException e)
			{
				return false;
			}

			port.DiscardInBuffer();
			writeBuffer(buf, 9);

			// Non-ACK bytes are skipped, and one read timeout makes the write fail.
			while(repeat != 0)
			{
				try
				{
					val[0] = (byte)port.ReadByte();
					if(val[0] == ACK)
						break;
				}
				catch(TimeoutException e)
				{
					repeat--;
				}
			}

			if(repeat == 0)
				return false;

			return true;
		}

		// b2,4
		public byte GetROMVersion()
		{
			byte ver = 0;
			byte ch = 0;

			// Spins with no time limit until the device sends NAK.
			do{
			}while(port.BytesToRead == 0 || port.ReadByte() != NAK);

			port.DiscardInBuffer();
			writeByte(XM_ROMVER);

			//wait for command echo
			do{
				// No echo within 200 ms returns 1; a missing version byte after the echo returns
				// 0.
				if(readByte(ref ch, 200))
				{
					return 1; //Not Cam Mode
				}
			}while(ch != XM_ROMVER);

			try
			{
				ver = (byte)port.ReadByte();
			}
			catch(TimeoutException e)
			{
				return 0;
			}

			return ver;
		}

		public void ReDownload()
		{
			// Waits for NAK, then sends the opcode without waiting for any reply.
			do{
			}while(port.BytesToRead == 0 || port.ReadByte() != NAK);

			port.DiscardInBuffer();
			writeByte(XM_REDOWNLOAD);
		}
	}
}
