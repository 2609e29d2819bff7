using System.IO;
using System.Linq;
using System.Windows.Forms;
using Memoma2010_0122;
using Xunit;

namespace Memoma.Tests
{
    public class FinderTests : FormTest
    {
        private Form1 StartWithTree()
        {
            // Each line is one path in the keyword tree, with levels split by backslashes. Lines
            // sharing a root share its node, so the roots are fruit, then @grp.
            File.WriteAllText("Finder.ini", "fruit\\apple\nfruit\\banana\n@grp\\cherry\n");
            WriteMemo("1.txt", "fruit apple");
            WriteMemo("2.txt", "apple banana");
            WriteMemo("3.txt", "cherry");
            WriteMemo("4.txt", "other");
            return Start();
        }

        private static string[] Sorted(FormList finder)
        {
            return Listed(finder.listViewEX1).OrderBy(s => s).ToArray();
        }

        [Fact]
        public void SelectingANodeListsTheMemosHoldingEveryKeywordOnItsPath()
        {
            FormList finder = StartWithTree().formList;
            // Before any node is selected, every memo is listed.
            Assert.Equal(4, finder.listViewEX1.VirtualListSize);
            TreeViewEX tree = finder.treeViewEX1;

            // The path fruit > apple becomes the keyword list, and only 1.txt holds both words.
            tree.SelectedNode = tree.Nodes[0].Nodes[0];
            Assert.Equal(new[] { "fruit", "apple" }, finder.keywords);
            Assert.Equal(new[] { "fruit apple" }, Sorted(finder));

            // The memo holds no "@grp", yet it is listed.
            tree.SelectedNode = tree.Nodes[1].Nodes[0];
            Assert.Equal(new[] { "cherry" }, Sorted(finder));
            Assert.Equal(1, finder.listViewEX1.VirtualListSize);
        }

        [Fact]
        public void OrListsAnyChildKeywordAndUnfiledListsMemosWithNoRootKeyword()
        {
            FormList finder = StartWithTree().formList;
            finder.treeViewEX1.SelectedNode = finder.treeViewEX1.Nodes[0];

            // OR on fruit lists memos holding apple or banana. 2.txt is listed without holding
            // fruit.
            Click(finder.treeMenu, "OR");
            Assert.Equal(new[] { "apple banana", "fruit apple" }, Sorted(finder));

            // Only 1.txt and 3.txt drop out. 2.txt holds apple but not the root fruit.
            Click(finder.treeMenu, "Unfiled");
            Assert.Equal(new[] { "apple banana", "other" }, Sorted(finder));
        }

        [Fact]
        public void TreeEditIsKeptInFinderIni()
        {
            FormList finder = StartWithTree().formList;
            finder.treeViewEX1.SelectedNode = finder.treeViewEX1.Nodes[0];
            finder.textBox1.Text = "kiwi";
            Click(finder.treeMenu, "Add child");

            // A new tree reads Finder.ini again, so this proves the added child was written to
            // disk, last among its siblings.
            TreeNode fruit = new TreeViewEX().Nodes[0];
            Assert.Equal(new[] { "apple", "banana", "kiwi" }, fruit.Nodes.Cast<TreeNode>().Select(n => n.Text));
        }

        [Fact]
        public void EditedMemoIsWrittenBackAtExit()
        {
            Form1 f = StartWithTree();
            FormList finder = f.formList;
            // List order is not fixed, so the index is looked up by text.
            int i = Listed(finder.listViewEX1).ToList().IndexOf("other");
            finder.listViewEX1.SelectedIndices.Add(i);
            // Lets the selection event fill the editor before the assert.
            Application.DoEvents();
            Assert.Equal("other", finder.richTextBox1.Text);

            finder.richTextBox1.Text = "other, edited";
            // Closing the main window is what writes the edit back.
            f.Close();
            Assert.Equal("other, edited", File.ReadAllText(Path.Combine("textdata", "4.txt")));
        }

        [Fact]
        public void DeleteDivideAndSortByLength()
        {
            WriteMemo("long.txt", "a long memo");
            WriteMemo("parts.txt", "one\n---\ntwo three\n");
            Form1 f = Start();
            ListViewEX list = f.formList.listViewEX1;

            // Delete moves the file into recycle and drops the memo from memoDB.
            list.SelectedIndices.Add(Listed(list).ToList().IndexOf("a long memo"));
            Click(list.ContextMenuStrip, "Delete");
            Assert.True(File.Exists(Path.Combine("recycle", "long.txt")));
            Assert.Single(f.memoDB.Memos);

            list.SelectedIndices.Add(0);
            // Divide splits at the "---" line. Each part keeps its trailing newline, the separator
            // line goes away, and the source file moves to recycle.
            Click(list.ContextMenuStrip, "Divide");
            Assert.Equal(new[] { "one\n", "two three\n" }, MemoFileTexts());
            Assert.True(File.Exists(Path.Combine("recycle", "parts.txt")));
            Assert.Equal(2, list.VirtualListSize);

            // Reversed first so the sort must really reorder: "one\n" (4 chars) comes before "two
            // three\n" (10).
            list.ListedMemoDB.Memos.Reverse();
            Click(list.ContextMenuStrip, "Sort by length");
            Assert.Equal(new[] { "one\n", "two three\n" }, Listed(list));
            // Sorting leaves the editor empty.
            Assert.Equal("", f.formList.richTextBox1.Text);
        }

        private static string Roots(TreeViewEX tree)
        {
            return string.Join(" ", tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
        }

        private static void CopyFirstTwoRoots(TreeViewEX tree)
        {
            tree.SelectedNode = tree.Nodes[0];
            tree.CopyNode();
            tree.SelectedNode = tree.Nodes[1];
            tree.CopyNode();
        }

        [Fact]
        public void PastePrevPutsTheLastCopiedFirstAndPasteNextKeepsTheCopyOrder()
        {
            File.WriteAllText("Finder.ini", "x\ny\ns\nt\n");
            TreeViewEX tree = new TreeViewEX();
            CopyFirstTwoRoots(tree);
            // Nodes[3] is t. PastePrev puts the copies before it in reverse order: y, then x.
            tree.SelectedNode = tree.Nodes[3];
            tree.PastePrev();
            Assert.Equal("x y s y x t", Roots(tree));

            // Each paste places exactly the two nodes copied just before it, not the earlier
            // copies as well.
            CopyFirstTwoRoots(tree);
            tree.SelectedNode = tree.Nodes[0];
            // PasteNext puts them after x in copy order, giving x x y.
            tree.PasteNext();
            Assert.Equal("x x y y s y x t", Roots(tree));
        }

        [Fact]
        public void MoveLeftFollowsTheParentAndMoveRightBecomesTheFirstChild()
        {
            // Finder.ini is rewritten at once after every move.
            File.WriteAllText("Finder.ini", "p\\c\nq\\d\n");
            TreeViewEX tree = new TreeViewEX();
            tree.SelectedNode = tree.Nodes[0].Nodes[0];
            // c becomes a root placed right after its old parent. A lone "p" line keeps the now
            // childless node.
            tree.MoveToLeft();
            Assert.Equal(new[] { "p", "c", "q\\d" }, File.ReadAllLines("Finder.ini"));

            // c becomes the first child of the root after it, q, ahead of d.
            tree.MoveToRight();
            Assert.Equal(new[] { "p", "q\\c", "q\\d" }, File.ReadAllLines("Finder.ini"));
        }
    }
}
