/*
 * Holds one OTA image header and writes it as a binary record: the label padded to four bytes,
 * then five little-endian uint fields. Offset has no constructor argument, so it must be set
 * before store_to_file or zero is written.
 */
using System.IO;

namespace ImageTool
{
    class ota_header
    {
        byte[] label;
        uint header_len;
        uint check_sum;
        uint image_len;
        uint offset;
        uint flash_addr;

        public ota_header(byte[] label, uint ilen, uint addr, uint sum)
        {
            this.label = label;
            image_len = ilen;
            flash_addr = addr;
            check_sum = sum;
            // 24 bytes is four label bytes plus five four-byte fields.
            header_len = 24; // sizeof(struct header_part);
        }

        public uint Image_len
        {
            get
            {
                return image_len;
            }
        }

        public uint Offset
        {
            set
            {
                offset = value;
            }
        }

        public uint Header_len {
            get {
                return header_len;
            }
        }

        public void store_to_file(BinaryWriter bw)
        {
            // A 3-byte label gets one zero byte; a label of four or more bytes gets none.
            int padding_len = 4 - label.Length;

            bw.Write(label);
            for (; padding_len > 0; padding_len--)
            {
                bw.BaseStream.WriteByte(0);
            }
            bw.Write(header_len);
            bw.Write(check_sum);
            bw.Write(image_len);
            bw.Write(offset);
            bw.Write(flash_addr);
        }
    }
}
