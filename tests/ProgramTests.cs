using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Memoma2010_0122;
using Xunit;

namespace Memoma.Tests
{
    public class ProgramTests : FormTest
    {
        [Fact]
        public void StartLoadsEveryTxtMemoAndTilesFinderAndClip()
        {
            WriteMemo("a.txt", "first");
            WriteMemo("b.txt", "second");
            // Only .txt files are loaded as memos.
            WriteMemo("c.md", "not a memo");
            Form1 f = Start();

            Assert.Equal(new[] { "first", "second" }, f.memoDB.Memos.Select(m => m.Text).OrderBy(s => s));
            Assert.True(f.formList.Visible && f.formClip.Visible);
            int width = FormList.GetMdiClient(f).ClientRectangle.Width;
            // The Finder takes 60% of the MDI client width and the Clip starts 1 pixel to its
            // right. For example, width 1000 gives Finder 600 and Clip left 601.
            Assert.Equal((int)(width * 0.6), f.formList.Width);
            Assert.Equal(f.formList.Width + 1, f.formClip.Left);
        }

        [Fact]
        public void SavedNoteIsWrittenListedAndClippedWhileTheOptionIsOn()
        {
            Form1 f = Start();
            FormQuickNote note = OpenNote(f, "QuickNote");
            // While the date prefix is on, a new note starts with the year followed by "_".
            Assert.StartsWith(DateTime.Now.Year + "_", Editor(note).Text);
            Editor(note).AppendText("hello\nworld");
            // The window title tracks the first line, date prefix included.
            Assert.EndsWith("hello", note.Text);
            Click(note.MainMenuStrip, "保存して閉じる");

            Memo saved = f.memoDB.Memos.Single();
            Assert.EndsWith("hello\nworld", File.ReadAllText(Path.Combine("textdata", saved.FileName)));
            // The clip lists the same Memo instance that memoDB holds.
            Assert.Same(saved, f.formClip.listViewEX1.ListedMemoDB.Memos.Single());

            // Turns clipping on close off, so the second note is saved but not clipped.
            Click(MainMenu(f), "QuickNote を閉じたら Clip に加える");
            note = OpenNote(f, "QuickNote");
            Editor(note).AppendText("not clipped");
            Click(note.MainMenuStrip, "保存して閉じる");
            Assert.Equal(2, f.memoDB.Count);
            Assert.Single(f.formClip.listViewEX1.ListedMemoDB.Memos);
        }

        [Fact]
        public void NoteIsSavedInTheWorkingFolderWhenOnlyTheExecutableFolderHoldsTextdata()
        {
            string besideExe = Path.Combine(IOtools.ExePath, "textdata");
            // The folder beside the executable is made only if absent, and removed only then.
            bool made = !Directory.Exists(besideExe);
            Directory.CreateDirectory(besideExe);
            try {
                Form1 f = Start();
                // Removed after start, so the save must recreate textdata in the working folder.
                Directory.Delete("textdata", true);
                FormQuickNote note = OpenNote(f, "QuickNote");
                Editor(note).AppendText("kept");
                Click(note.MainMenuStrip, "保存して閉じる");
                Assert.EndsWith("kept", MemoFileTexts().Single());
            } finally {
                if (made) Directory.Delete(besideExe, true);
            }
        }

        [Fact]
        public void DiscardedAndEmptyNotesSaveNothing()
        {
            Form1 f = Start();
            FormQuickNote note = OpenNote(f, "QuickNote");
            Editor(note).AppendText("thrown away");
            Click(note.MainMenuStrip, "破棄して閉じる");

            Click(MainMenu(f), "QuickNote に日時を加える");
            note = OpenNote(f, "QuickNote");
            // With the date off, a new note is empty, and closing it empty saves nothing.
            Assert.Equal("", Editor(note).Text);
            note.Close();

            Assert.Empty(MemoFileTexts());
            Assert.Equal(0, f.memoDB.Count);
        }

        [Fact]
        public void NoteWithFinderKeywordsStartsWithThePathOfTheSelectedNode()
        {
            File.WriteAllText("Finder.ini", "fruit\\apple\n");
            Form1 f = Start();
            Click(MainMenu(f), "QuickNote に日時を加える");
            TreeViewEX tree = f.formList.treeViewEX1;
            tree.SelectedNode = tree.Nodes[0].Nodes[0];

            FormQuickNote note = OpenNote(f, "QuickNote+Finderのキーワード");
            Assert.Equal("fruit apple ", Editor(note).Text);
            Assert.Equal("fruit apple ".Length, Editor(note).SelectionStart);
        }

        [Fact]
        public void ClosingTheMainWindowSavesAnOpenNoteOnce()
        {
            Form1 f = Start();
            FormQuickNote note = OpenNote(f, "QuickNote");
            Editor(note).Text = "left open";
            f.Close();

            Assert.Equal(new[] { "left open" }, MemoFileTexts());
            // Saved exactly once, and clipped because clipping is on by default, so Clip.ini holds
            // that one file name.
            Assert.Equal(Path.GetFileName(Directory.GetFiles("textdata").Single()), File.ReadAllText("Clip.ini").Trim());
        }

        [Fact]
        public void FinderAndClipKeepTheirRatioOnResizeOnlyWhileTheOptionIsOn()
        {
            Form1 f = Start();
            f.Width += 200;
            Application.DoEvents();
            // By default a resize tiles the Finder back to 60% of the new width.
            Assert.Equal((int)(FormList.GetMdiClient(f).ClientRectangle.Width * 0.6), f.formList.Width);

            // Turns the ratio option off, so the Finder then keeps its width.
            Click(MainMenu(f), "Finder と Clip を比率を保って表示");
            int kept = f.formList.Width;
            f.Width += 200;
            Application.DoEvents();
            Assert.Equal(kept, f.formList.Width);
        }
    }
}
