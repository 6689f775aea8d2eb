namespace ImageTool
{
    /// <summary>
    /// AESEncrypt's key expansion and block cipher, as in FIPS-197.
    /// The state is kept as 16 bytes, column by column, as the input block is laid out.
    /// </summary>
    public partial class AESEncrypt
    {
        private static readonly byte[] Te_sbox = {
            0x63, 0x7c, 0x77, 0x7b, 0xf2, 0x6b, 0x6f, 0xc5, 0x30, 0x01, 0x67, 0x2b, 0xfe, 0xd7, 0xab, 0x76,
            0xca, 0x82, 0xc9, 0x7d, 0xfa, 0x59, 0x47, 0xf0, 0xad, 0xd4, 0xa2, 0xaf, 0x9c, 0xa4, 0x72, 0xc0,
            0xb7, 0xfd, 0x93, 0x26, 0x36, 0x3f, 0xf7, 0xcc, 0x34, 0xa5, 0xe5, 0xf1, 0x71, 0xd8, 0x31, 0x15,
            0x04, 0xc7, 0x23, 0xc3, 0x18, 0x96, 0x05, 0x9a, 0x07, 0x12, 0x80, 0xe2, 0xeb, 0x27, 0xb2, 0x75,
            0x09, 0x83, 0x2c, 0x1a, 0x1b, 0x6e, 0x5a, 0xa0, 0x52, 0x3b, 0xd6, 0xb3, 0x29, 0xe3, 0x2f, 0x84,
            0x53, 0xd1, 0x00, 0xed, 0x20, 0xfc, 0xb1, 0x5b, 0x6a, 0xcb, 0xbe, 0x39, 0x4a, 0x4c, 0x58, 0xcf,
            0xd0, 0xef, 0xaa, 0xfb, 0x43, 0x4d, 0x33, 0x85, 0x45, 0xf9, 0x02, 0x7f, 0x50, 0x3c, 0x9f, 0xa8,
            0x51, 0xa3, 0x40, 0x8f, 0x92, 0x9d, 0x38, 0xf5, 0xbc, 0xb6, 0xda, 0x21, 0x10, 0xff, 0xf3, 0xd2,
            0xcd, 0x0c, 0x13, 0xec, 0x5f, 0x97, 0x44, 0x17, 0xc4, 0xa7, 0x7e, 0x3d, 0x64, 0x5d, 0x19, 0x73,
            0x60, 0x81, 0x4f, 0xdc, 0x22, 0x2a, 0x90, 0x88, 0x46, 0xee, 0xb8, 0x14, 0xde, 0x5e, 0x0b, 0xdb,
            0xe0, 0x32, 0x3a, 0x0a, 0x49, 0x06, 0x24, 0x5c, 0xc2, 0xd3, 0xac, 0x62, 0x91, 0x95, 0xe4, 0x79,
            0xe7, 0xc8, 0x37, 0x6d, 0x8d, 0xd5, 0x4e, 0xa9, 0x6c, 0x56, 0xf4, 0xea, 0x65, 0x7a, 0xae, 0x08,
            0xba, 0x78, 0x25, 0x2e, 0x1c, 0xa6, 0xb4, 0xc6, 0xe8, 0xdd, 0x74, 0x1f, 0x4b, 0xbd, 0x8b, 0x8a,
            0x70, 0x3e, 0xb5, 0x66, 0x48, 0x03, 0xf6, 0x0e, 0x61, 0x35, 0x57, 0xb9, 0x86, 0xc1, 0x1d, 0x9e,
            0xe1, 0xf8, 0x98, 0x11, 0x69, 0xd9, 0x8e, 0x94, 0x9b, 0x1e, 0x87, 0xe9, 0xce, 0x55, 0x28, 0xdf,
            0x8c, 0xa1, 0x89, 0x0d, 0xbf, 0xe6, 0x42, 0x68, 0x41, 0x99, 0x2d, 0x0f, 0xb0, 0x54, 0xbb, 0x16
        };

        private static readonly byte[] Td_sbox = InvertSbox();

        /// <summary>
        /// MixColumns and its inverse are circulant: row r of a column takes coefficient
        /// [(k - r) mod 4] for byte k.
        /// </summary>
        private static readonly byte[] mix_enc = { 2, 3, 1, 1 };
        private static readonly byte[] mix_dec = { 14, 11, 13, 9 };

        private static byte[] InvertSbox()
        {
            byte[] inv = new byte[256];
            for (int i = 0; i < 256; i++)
                inv[Te_sbox[i]] = (byte)i;
            return inv;
        }

        /// <summary>
        /// Multiplication in GF(2^8) modulo x^8 + x^4 + x^3 + x + 1.
        /// </summary>
        private static byte gf_mul(byte a, byte b)
        {
            byte p = 0;
            while (b != 0)
            {
                if ((b & 1) != 0)
                    p ^= a;
                a = (byte)((a << 1) ^ (((a & 0x80) != 0) ? 0x1b : 0));
                b >>= 1;
            }
            return p;
        }

        private static uint SubWord(uint w)
        {
            return ((uint)Te_sbox[w >> 24] << 24) ^ ((uint)Te_sbox[(w >> 16) & 0xff] << 16) ^
                   ((uint)Te_sbox[(w >> 8) & 0xff] << 8) ^ Te_sbox[w & 0xff];
        }

        /// <summary>
        /// FIPS-197 key expansion for 128, 192 or 256 bits. Returns 0, -1 for a null pointer and
        /// -2 for any other bit count.
        /// </summary>
        unsafe int private_AES_set_encrypt_key(byte* userKey, int bits, AES_KEY* key)
        {
            if (userKey == null || key == null)
                return -1;
            if (bits != 128 && bits != 192 && bits != 256)
                return -2;

            int nk = bits / 32;
            uint* rk = key->rd_key;
            uint rcon = 0x01;
            key->rounds = nk + 6;

            for (int i = 0; i < nk; i++)
                rk[i] = GETU32(userKey + 4 * i);

            for (int i = nk; i < 4 * (key->rounds + 1); i++)
            {
                uint temp = rk[i - 1];
                if (i % nk == 0)
                {
                    temp = SubWord((temp << 8) | (temp >> 24)) ^ (rcon << 24);
                    rcon = gf_mul((byte)rcon, 2);
                }
                else if (nk > 6 && i % nk == 4)
                {
                    temp = SubWord(temp);
                }
                rk[i] = rk[i - nk] ^ temp;
            }
            return 0;
        }

        /// <summary>
        /// AES_decrypt runs the inverse cipher over the same round keys in reverse, so the
        /// decryption key is the encryption schedule itself.
        /// </summary>
        unsafe int private_AES_set_decrypt_key(byte* userKey, int bits, AES_KEY* key)
        {
            return private_AES_set_encrypt_key(userKey, bits, key);
        }

        unsafe void AddRoundKey(byte* state, uint* rk)
        {
            for (int c = 0; c < 4; c++)
            {
                state[4 * c] ^= (byte)(rk[c] >> 24);
                state[4 * c + 1] ^= (byte)(rk[c] >> 16);
                state[4 * c + 2] ^= (byte)(rk[c] >> 8);
                state[4 * c + 3] ^= (byte)rk[c];
            }
        }

        /// <summary>
        /// SubBytes with the given table, then row r is rotated left by r columns (shift 1) or
        /// right by r columns (shift 3, the inverse).
        /// </summary>
        unsafe void SubShift(byte* state, byte[] sbox, int shift)
        {
            byte* old = stackalloc byte[AES_BLOCK_SIZE];
            for (int i = 0; i < AES_BLOCK_SIZE; i++)
                old[i] = state[i];
            for (int r = 0; r < 4; r++)
                for (int c = 0; c < 4; c++)
                    state[r + 4 * c] = sbox[old[r + 4 * ((c + shift * r) % 4)]];
        }

        unsafe void MixColumns(byte* state, byte[] coef)
        {
            byte* col = stackalloc byte[4];
            for (int c = 0; c < 4; c++)
            {
                for (int k = 0; k < 4; k++)
                    col[k] = state[4 * c + k];
                for (int r = 0; r < 4; r++)
                {
                    byte v = 0;
                    for (int k = 0; k < 4; k++)
                        v ^= gf_mul(col[k], coef[(k - r + 4) % 4]);
                    state[4 * c + r] = v;
                }
            }
        }

        /// <summary>
        /// Encrypts one 16-byte block; in and out may be the same buffer.
        /// </summary>
        unsafe void AES_encrypt(byte* cin, byte* cout, AES_KEY* key)
        {
            byte* state = stackalloc byte[AES_BLOCK_SIZE];
            for (int i = 0; i < AES_BLOCK_SIZE; i++)
                state[i] = cin[i];

            AddRoundKey(state, key->rd_key);
            for (int round = 1; round <= key->rounds; round++)
            {
                SubShift(state, Te_sbox, 1);
                if (round != key->rounds)
                    MixColumns(state, mix_enc);
                AddRoundKey(state, key->rd_key + 4 * round);
            }

            for (int i = 0; i < AES_BLOCK_SIZE; i++)
                cout[i] = state[i];
        }

        /// <summary>
        /// The FIPS-197 inverse cipher over the round keys of AES_set_encrypt_key.
        /// </summary>
        unsafe void AES_decrypt(byte* cin, byte* cout, AES_KEY* key)
        {
            byte* state = stackalloc byte[AES_BLOCK_SIZE];
            for (int i = 0; i < AES_BLOCK_SIZE; i++)
                state[i] = cin[i];

            AddRoundKey(state, key->rd_key + 4 * key->rounds);
            for (int round = key->rounds - 1; round >= 0; round--)
            {
                SubShift(state, Td_sbox, 3);
                AddRoundKey(state, key->rd_key + 4 * round);
                if (round != 0)
                    MixColumns(state, mix_dec);
            }

            for (int i = 0; i < AES_BLOCK_SIZE; i++)
                cout[i] = state[i];
        }
    }

    public static class Modes
    {
        public unsafe delegate void block128_f(byte* cin, byte* cout, AESEncrypt.AES_KEY* key);

        /// <summary>
        /// Counter mode (NIST SP 800-38A). ecount_buf holds the current keystream block and *num
        /// the next position in it; when it is used up, ivec is encrypted into ecount_buf and then
        /// incremented as a 128-bit big-endian counter. Calls that share ivec, ecount_buf and num
        /// continue one stream.
        /// </summary>
        public static unsafe void CRYPTO_ctr128_encrypt(byte* cin, byte* cout, uint len, AESEncrypt.AES_KEY* key,
            byte* ivec, byte* ecount_buf, uint* num, block128_f block)
        {
            uint n = *num;
            for (uint i = 0; i < len; i++)
            {
                if (n == 0)
                {
                    block(ivec, ecount_buf, key);
                    for (int k = 15; k >= 0; k--)
                    {
                        if (++ivec[k] != 0)
                            break;
                    }
                }
                cout[i] = (byte)(cin[i] ^ ecount_buf[n]);
                n = (n + 1) % 16;
            }
            *num = n;
        }
    }
}
