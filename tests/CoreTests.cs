/*
 * Unit tests for the core routines, run without the window. The CRC-16 and AES code are checked
 * against fixed known-answer vectors, and the XModem class is driven against the board stub over
 * its serial link. Only the XModem test needs a Workspace, because the stub creates its port file
 * inside the workspace folder.
 */
using System;
using System.IO.Ports;
using System.Text;
using Xunit;

namespace ImageTool.Tests
{
    public class CoreTests
    {
        /// <summary>
        /// Turns each pair of hex digits into one byte, so "0a0b" gives {0x0A, 0x0B}. Length / 2
        /// truncates, so an odd trailing digit is dropped, and a non-hex pair makes Convert.ToByte
        /// throw a FormatException.
        /// </summary>
        public static byte[] Hex(string hex)
        {
            byte[] data = new byte[hex.Length / 2];
            for (int i = 0; i < data.Length; i++)
                data[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
            return data;
        }

        [Fact]
        public void Crc16GivesTheXModemCheckValue()
        {
            // The two leading 'x' bytes make offset 2 and count 9 matter. Only "123456789" may
            // enter the checksum, so a routine that ignored the offset would not produce 0x31C3.
            byte[] buf = Encoding.ASCII.GetBytes("xx123456789");
            Assert.Equal(0x31C3, CRC16.CRC16_ccitt(buf, 2, 9));
        }

        [Fact]
        public unsafe void AesBlockMatchesFips197AndDecryptsBack()
        {
            AESEncrypt aes = new AESEncrypt();
            byte[] key = Hex("000102030405060708090a0b0c0d0e0f");
            byte[] plain = Hex("00112233445566778899aabbccddeeff");
            byte[] cipher = new byte[16], back = new byte[16];
            AESEncrypt.AES_KEY schedule;
            fixed (byte* k = key, p = plain, c = cipher, b = back)
            {
                // The wrap call takes the raw 16-byte key, not a prepared schedule, and encrypts
                // one block into cipher.
                aes.AES_encrypt_wrap(p, c, 16, k);
                Assert.Equal(0, aes.AES_set_encrypt_key(k, 128, &schedule));
                // Runs the schedule built just above over the ciphertext with a final argument of
                // 0. The assertion on back below requires this to give the plaintext again.
                aes.AES_ecb_encrypt_round(c, b, 16, &schedule, 0);
                // The key setup must return -1 for a null key, and must not return 0 for an
                // unsupported length such as 100 bits.
                Assert.Equal(-1, aes.AES_set_encrypt_key(null, 128, &schedule));
                Assert.NotEqual(0, aes.AES_set_encrypt_key(k, 100, &schedule));
            }
            Assert.Equal(Hex("69c4e0d86a7b0430d8cdb78070b4c55a"), cipher);
            Assert.Equal(plain, back);
            // A 128-bit schedule has 11 round keys of 4 words, 44 words in all, so words 40 to 43
            // are the last round key. The ECB encryption test expects the same words in its
            // "Extended keys:" log line.
            Assert.Equal(new uint[] { 0x13111d7f, 0xe3944a17, 0xf307a78b, 0x4d2b30c5 },
                new[] { schedule.rd_key[40], schedule.rd_key[41], schedule.rd_key[42], schedule.rd_key[43] });
        }

        [Fact]
        public unsafe void CounterModeMatchesSp800_38aAlsoAcrossCalls()
        {
            AESEncrypt aes = new AESEncrypt();
            byte[] key = Hex("2b7e151628aed2a6abf7158809cf4f3c");
            byte[] plain = Hex("6bc1bee22e409f96e93d7e117393172aae2d8a571e03ac9c9eb76fac45af8e51");
            byte[] expected = Hex("874d6191b620e3261bef6864990db6ce9806f66b7970fdff8617187bb9fffdff");
            byte[] whole = new byte[32], split = new byte[32], ecount = new byte[16];
            // A separate copy of the counter block lets both runs start from the same counter,
            // whatever the first run does to its own buffer.
            byte[] iv1 = Hex("f0f1f2f3f4f5f6f7f8f9fafbfcfdfeff"), iv2 = (byte[])iv1.Clone();
            // num and ecount carry state from one call to the next. Splitting at 5 bytes leaves
            // the first keystream block partly used, so the second call must continue from byte 5
            // of that block for split to equal whole.
            uint num = 0;
            AESEncrypt.AES_KEY schedule;
            fixed (byte* k = key, p = plain, w = whole, s = split, i1 = iv1, i2 = iv2, e = ecount)
            {
                aes.AES_ctr128_encrypt_wrap(p, w, 32, k, i1);
                aes.AES_set_encrypt_key(k, 128, &schedule);
                aes.AES_ctr128_encrypt(p, s, 5, &schedule, i2, e, &num);
                // 5 + 27 = 32 bytes, the same input the single wrap call encrypted in one go.
                aes.AES_ctr128_encrypt(p + 5, s + 5, 27, &schedule, i2, e, &num);
            }
            Assert.Equal(expected, whole);
            Assert.Equal(expected, split);
        }

        [Fact]
        public void XModemFailsWhenTheBoardNeverAnswersAndWaitsForItsStart()
        {
            using (Workspace ws = new Workspace())
            {
                // A board still running its application stays silent.
                ws.StartBoard();
                // The stub's port is a file path inside the workspace. The 1000 ms ReadTimeout
                // bounds each unanswered read, so the failing calls below return instead of
                // hanging.
                using (SerialPort port = new SerialPort(ws.Port, 1500000) { ReadTimeout = 1000 })
                {
                    port.Open();
                    XModem xModem = new XModem(port);
                    xModem.XModemReset();
                    // 6 data bytes: an unanswered block must not pass for an ACK (0x06).
                    Assert.Equal(-4, xModem.startTrans(new byte[6], 6, true, 0x08000000));
                    // With no board answering, the checksum read must yield 0xFFFFFFFF and the
                    // erase must report false.
                    Assert.Equal(0xffffffffu, xModem.Checksum(0x08000000, 100));
                    Assert.False(xModem.EraseFlash(0x08000000, 1));

                    // Transmit waits for the receiver's start character, which the board sends
                    // only once it has switched into download mode, here 300 ms later.
                    System.Threading.Tasks.Task.Delay(300).ContinueWith(_ => port.Write("reboot uartburn\r\n"));
                    // Returns only after the delayed reboot command makes the stub send its start
                    // character. The expected 1024 for a 100-byte input shows that the result is
                    // not the input length.
                    Assert.Equal(1024, xModem.XmodemTransmit(new byte[100], 100, true, 0x10002000));
                }
            }
        }
    }
}
