using System.Windows.Forms;

namespace ImageTool
{
    /// <summary>
    /// The log boxes are written from background workers. Appending from a worker thread can
    /// deadlock under Mono once the text scrolls, so AppendText always runs on the UI thread.
    /// </summary>
    public class LogRichTextBox : RichTextBox
    {
        public new void AppendText(string text)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => base.AppendText(text)));
            }
            else
            {
                base.AppendText(text);
            }
        }
    }
}
