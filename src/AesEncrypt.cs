/*
 * Wraps an AES key schedule and block routines defined elsewhere in the partial class with helpers
 * for 128-bit ECB and CTR encryption over raw pointers. Each wrapper builds an AES_KEY on the
 * stack from the user key and passes it to the block loop or to Modes.CRYPTO_ctr128_encrypt. The
 * caller supplies input, output, key and IV buffers, so the buffer sizes are the caller's
 * responsibility.
 */
namespace ImageTool
{
    public partial class AESEncrypt
    {
        private const int AES_ENCRYPT = 1;
        private const int AES_BLOCK_SIZE = 16;

        /// <summary>
        /// Holds up to 60 32-bit round-key words, which is the most any AES key size needs, plus
        /// the round count the block routines read.
        /// </summary>
        public unsafe struct AES_KEY
        {
            public fixed uint rd_key[60];
            public int rounds;
        }

        public AESEncrypt()
        {

        }

        /// <summary>
        /// Reads four bytes as a big-endian word, so bytes 01 02 03 04 give 0x01020304; PUTU32
        /// writes them back in the same order.
        /// </summary>
        unsafe uint GETU32(byte* pt)
        {
            return (uint)pt[0] << 24 ^ (uint)pt[1] << 16 ^ (uint)pt[2] << 8 ^ pt[3];
        }

        unsafe void PUTU32(byte* ct, uint st)
        {
            ct[0] = (byte)(st >> 24); ct[1] = (byte)(st >> 16);
            ct[2] = (byte)(st >> 8); ct[3] = (byte)(st);
        }

        public void memset(byte[] buf, byte val, int size)
        {
            for (int i = 0; i < size; i++)
                buf[i] = val;
        }

        string AES_options()
        {
            return "aes(partial)";
        }

        public unsafe int AES_set_encrypt_key(byte* userKey, int bits, AES_KEY* key)
        {
            return private_AES_set_encrypt_key(userKey, bits, key);
        }

        unsafe int AES_set_decrypt_key(byte* userKey, int bits, AES_KEY* key)
        {
            return private_AES_set_decrypt_key(userKey, bits, key);
        }

        /// <summary>
        /// The block counter state lives in ivec, ecount_buf and num, so a stream can be resumed by
        /// passing the same three buffers again.
        /// </summary>
        public unsafe void AES_ctr128_encrypt(byte* str_in, byte* str_out, uint length, AES_KEY* key,
             byte* ivec, byte* ecount_buf, uint* num)
        {
            Modes.CRYPTO_ctr128_encrypt(str_in, str_out, length, key, ivec, ecount_buf, num, AES_encrypt);
        }

        unsafe void AES_ecb_encrypt(byte* cin, byte* cout, AES_KEY* key, int enc)
        {
            if (AES_ENCRYPT == enc)
                AES_encrypt(cin, cout, key);
            else
                AES_decrypt(cin, cout, key);
        }

        /// <summary>
        /// Processes one 16-byte block for each 16 bytes started, so len 40 touches blocks at 0, 16
        /// and 32 and reads 48 bytes; both buffers must cover whole blocks.
        /// </summary>
        public unsafe void AES_ecb_encrypt_round(byte* cin, byte* cout, uint len, AES_KEY* key, int enc)
        {
            for (long i = 0; i < len; i += AES_BLOCK_SIZE)
            {
                AES_ecb_encrypt(cin, cout, key, enc);
                cin += AES_BLOCK_SIZE;
                cout += AES_BLOCK_SIZE;
            }
        }

        public unsafe void AES_encrypt_wrap(byte* cin, byte* cout, uint len, byte* userKey)
        {
            AES_KEY key;
            // Always schedules a 128-bit key, so userKey must point to at least 16 bytes.
            AES_set_encrypt_key(userKey, 128, &key);
            AES_ecb_encrypt_round(cin, cout, len, &key, AES_ENCRYPT);
        }

        public unsafe void AES_ctr128_encrypt_wrap(byte* cin, byte* cout, uint len, byte* userKey, byte* ivec)
        {
            AES_KEY key;
            byte[] ecount_buf = new byte[AES_BLOCK_SIZE];
            uint num = 0;
            // Pins ecount_buf so its address stays valid while the CTR routine writes the
            // keystream block into it; num 0 starts at the first keystream byte.
            fixed (byte* p = &ecount_buf[0])
            {
                memset(ecount_buf, 0, AES_BLOCK_SIZE);
                AES_set_encrypt_key(userKey, 128, &key);
                AES_ctr128_encrypt(cin, cout, len, &key, ivec, p, &num);
            }
        }
    }
}
