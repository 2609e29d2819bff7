using System.Windows.Forms;

namespace Memoma2010_0122
{
    /// <summary>
    /// Base of the main window and of every MDI child, so Form1 can treat its children alike.
    /// </summary>
    public class FormC : Form
    {
        public virtual void update()
        {
        }
    }
}
