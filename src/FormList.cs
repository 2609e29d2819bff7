using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Memoma2010_0122
{
    /// <summary>
    /// The Finder: a keyword tree (kept in Finder.ini), a box for typing a keyword, the memos
    /// found, and an editor for the selected memo.
    /// </summary>
    public class FormList : FormMemoList
    {
        /// <summary>
        /// Keywords of the selected node's path, read for a QuickNote that starts with them.
        /// </summary>
        public List<string> keywords = new List<string>();
        internal TreeViewEX treeViewEX1 = new TreeViewEX();
        internal TextBox textBox1 = new TextBox();
        internal ContextMenuStrip treeMenu = new ContextMenuStrip();

        public FormList(Form1 f)
        {
            window = f;
            Text = "Finder";

            SplitContainer split = new SplitContainer();
            split.Dock = DockStyle.Fill;
            treeViewEX1.Dock = DockStyle.Fill;
            treeViewEX1.HideSelection = false;
            treeViewEX1.ContextMenuStrip = treeMenu;
            treeViewEX1.AfterSelect += new TreeViewEventHandler(treeViewEX1_AfterSelect);
            textBox1.Dock = DockStyle.Top;
            textBox1.KeyDown += new KeyEventHandler(textBox1_KeyDown);
            split.Panel1.Controls.Add(treeViewEX1);
            split.Panel1.Controls.Add(textBox1);
            split.Panel2.Controls.Add(splitMemo);
            Controls.Add(split);

            AddMenuItem(treeMenu, "OR", delegate { OnSelectedNode(delegate { ShowMemos(window.memoDB.searchOR(treeViewEX1.GetANodeKeyWords(treeViewEX1.SelectedNode))); }); });
            AddMenuItem(treeMenu, "Unfiled", delegate { ShowMemos(window.memoDB.searchNOR(treeViewEX1.GetRootKeyWords())); });
            treeMenu.Items.Add(new ToolStripSeparator());
            AddMenuItem(treeMenu, "Add child", delegate { treeViewEX1.AddChildNodeOfSelectedNode(textBox1.Text); });
            AddMenuItem(treeMenu, "Add root", delegate { treeViewEX1.AddNodeToBaseNodes(textBox1.Text); });
            AddMenuItem(treeMenu, "Rename", delegate { treeViewEX1.RenameSelectedNode(textBox1.Text); });
            AddMenuItem(treeMenu, "Remove", delegate { treeViewEX1.RemoveSelectedNode(); });
            treeMenu.Items.Add(new ToolStripSeparator());
            AddMenuItem(treeMenu, "Cut", delegate { treeViewEX1.CutNode(); });
            AddMenuItem(treeMenu, "Copy", delegate { treeViewEX1.CopyNode(); });
            AddMenuItem(treeMenu, "Paste as child", delegate { treeViewEX1.PasteAsChild(); });
            AddMenuItem(treeMenu, "Paste before", delegate { treeViewEX1.PastePrev(); });
            AddMenuItem(treeMenu, "Paste after", delegate { treeViewEX1.PasteNext(); });
            AddMenuItem(treeMenu, "Clear clipboard", delegate { treeViewEX1.ClearTreeNodeClipBoard(); });
            treeMenu.Items.Add(new ToolStripSeparator());
            AddMenuItem(treeMenu, "Move up", delegate { OnSelectedNode(treeViewEX1.MoveToUp); });
            AddMenuItem(treeMenu, "Move down", delegate { OnSelectedNode(treeViewEX1.MoveToDown); });
            AddMenuItem(treeMenu, "Move left", delegate { OnSelectedNode(treeViewEX1.MoveToLeft); });
            AddMenuItem(treeMenu, "Move right", delegate { OnSelectedNode(treeViewEX1.MoveToRight); });

            AddMenuItem(listMenu, "Delete", new EventHandler(delete_Click));
            AddMenuItem(listMenu, "Divide", new EventHandler(divide_Click));
            AddMenuItem(listMenu, "Sort by length", delegate { ClearSelection(); listViewEX1.ListedMemoDB.sortByLength(); listViewEX1.Invalidate(); });
            AddMenuItem(listMenu, "Add to Clip", delegate { window.AddToClip(listViewEX1.SelectedMemoDB.Memos); });

            ShowMemos(window.memoDB.searchAND(keywords));
        }

        public static MdiClient GetMdiClient(Form f)
        {
            foreach (Control c in f.Controls) {
                if (c is MdiClient) return (MdiClient)c;
            }
            return null;
        }

        /// <summary>
        /// The OR search and the moves read the selected node without a null check of their own.
        /// </summary>
        private void OnSelectedNode(MethodInvoker command)
        {
            if (treeViewEX1.SelectedNode != null) command();
        }

        private void ShowMemos(MemoDB db)
        {
            ClearSelection();
            listViewEX1.ListedMemoDB = db;
            listViewEX1.VirtualListSize = db.Count;
            listViewEX1.Invalidate();
        }

        private void treeViewEX1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            keywords = treeViewEX1.GetSelectedNodeKeyWords();
            ShowMemos(window.memoDB.searchAND(keywords));
        }

        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter) {
                ShowMemos(window.memoDB.search(textBox1.Text));
                e.SuppressKeyPress = true;
            }
        }

        private void delete_Click(object sender, EventArgs e)
        {
            Memo m = listViewEX1.SelectedMemo;
            if (m == null) return;
            ClearSelection();
            window.memoDB.Remove(m);
            listViewEX1.RemoveMemo(m);
            m.MoveMemoFile(Form1.textDataFolderPath, Form1.recycleDataFolderPath);
        }

        private void divide_Click(object sender, EventArgs e)
        {
            Memo m = listViewEX1.SelectedMemo;
            if (m == null) return;
            ClearSelection();
            MemoDB parts = window.memoDB.Divide(m, Form1.separator, Form1.textDataFolderPath, Form1.recycleDataFolderPath);
            listViewEX1.RemoveMemo(m);
            foreach (Memo part in parts.Memos) {
                listViewEX1.AddMemo(part);
            }
        }
    }
}
