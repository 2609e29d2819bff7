using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Memoma2010_0122;
using Xunit;

namespace Memoma.Tests
{
    public class ClipTests : FormTest
    {
        [Fact]
        public void ClippedMemosAreKeptAcrossRunsAndEditsReachTheFile()
        {
            WriteMemo("kept.txt", "kept");
            Form1 f = Start();
            // Turns the date prefix off, so the saved note holds only "noted".
            Click(MainMenu(f), "QuickNote に日時を加える");
            FormQuickNote note = OpenNote(f, "QuickNote");
            Editor(note).Text = "noted";
            Click(note.MainMenuStrip, "保存して閉じる");
            f.AddToClip(f.memoDB.Memos.Where(m => m.FileName == "kept.txt").ToList());
            f.Close();

            List<string> lines = File.ReadAllLines("Clip.ini").ToList();
            // Two memos are clipped: the saved note, because clipping on close is on by default,
            // and kept.txt.
            Assert.Equal(2, lines.Count);
            // A name with no file behind it must be skipped on load, not listed.
            lines.Insert(1, "gone.txt");
            File.WriteAllLines("Clip.ini", lines);
            FormClip formClip = Start().formClip;
            ListViewEX clip = formClip.listViewEX1;
            // The clip is listed in Clip.ini order.
            Assert.Equal(new[] { "noted", "kept" }, Listed(clip));

            clip.SelectedIndices.Add(1);
            Application.DoEvents();
            Assert.Equal("kept", formClip.richTextBox1.Text);
            // The edit reaches the file even though the memo then leaves the clip.
            formClip.richTextBox1.Text = "kept, edited";
            Click(clip.ContextMenuStrip, "Remove from Clip");
            Assert.Equal(new[] { "noted" }, Listed(clip));
            Assert.Equal(new[] { "kept, edited", "noted" }, MemoFileTexts());
        }
    }
}
