using System;
using System.Windows.Forms;

namespace Memoma2010_0122
{
    /// <summary>
    /// A memo list with an editor for the selected memo, the part that the Finder and the Clip
    /// share. The close box only hides the window, so the main menu can show it again.
    /// </summary>
    public class FormMemoList : FormC
    {
        public Form1 window;
        internal ListViewEX listViewEX1 = new ListViewEX();
        internal RichTextBox richTextBox1 = new RichTextBox();
        internal SplitContainer splitMemo = new SplitContainer();
        internal ContextMenuStrip listMenu = new ContextMenuStrip();

        public FormMemoList()
        {
            listViewEX1.Dock = DockStyle.Fill;
            listViewEX1.Columns.Add("Text", 300);
            listViewEX1.Columns.Add("Length", 60);
            listViewEX1.ContextMenuStrip = listMenu;
            listViewEX1.SelectedIndexChanged += new EventHandler(listViewEX1_SelectedIndexChanged);
            richTextBox1.Dock = DockStyle.Fill;
            richTextBox1.Leave += new EventHandler(richTextBox1_Leave);
            splitMemo.Dock = DockStyle.Fill;
            splitMemo.Orientation = Orientation.Horizontal;
            splitMemo.Panel1.Controls.Add(listViewEX1);
            splitMemo.Panel2.Controls.Add(richTextBox1);
            Controls.Add(splitMemo);
            FormClosing += new FormClosingEventHandler(FormMemoList_FormClosing);
        }

        public static void AddMenuItem(ContextMenuStrip menu, string text, EventHandler onClick)
        {
            menu.Items.Add(new ToolStripMenuItem(text, null, onClick));
        }

        /// <summary>
        /// Writes the editor's text back to the selected memo and its file when it was changed.
        /// </summary>
        public void selectedItemOverWrite()
        {
            Memo m = listViewEX1.SelectedMemo;
            if (m == null || richTextBox1.Text == m.Text) return;
            listViewEX1.SelectedText = richTextBox1.Text;
            m.OverWright(Form1.textDataFolderPath);
            listViewEX1.RedrawItems(listViewEX1.SelectedIndex, listViewEX1.SelectedIndex, false);
        }

        /// <summary>
        /// Keeps a pending edit, then empties the selection and the editor before the listed memos
        /// change, so the editor never holds the text of a memo other than the selected one.
        /// </summary>
        protected void ClearSelection()
        {
            selectedItemOverWrite();
            listViewEX1.SelectedIndices.Clear();
            richTextBox1.Clear();
        }

        private void listViewEX1_SelectedIndexChanged(object sender, EventArgs e)
        {
            richTextBox1.Text = listViewEX1.SelectedText;
        }

        private void richTextBox1_Leave(object sender, EventArgs e)
        {
            selectedItemOverWrite();
        }

        private void FormMemoList_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing) {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
