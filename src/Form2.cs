using System.Windows.Forms;

namespace ImageTool
{
    public class Form2 : Form
    {
    }
}
