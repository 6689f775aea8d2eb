/*
 * Declares ECB and CTR as the encryption modes inside the ImageTool form.
 */
using System.Windows.Forms;
using System.Security.Cryptography;

namespace ImageTool
{
    public partial class ImageTool : Form
    {

        private enum EncryptMode { ecb_encryption, ctr_encryption };
    }
}
