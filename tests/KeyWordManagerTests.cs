using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Memoma2010_0122;
using Xunit;

namespace Memoma.Tests
{
    public class KeyWordManagerTests : FormTest
    {
        private static CheckBox Box(FormKeyWordManager manager, string keyword)
        {
            // Each tab's first control holds the checkboxes. Single throws if the keyword is on no
            // tab or on two.
            return manager.tabControl1.TabPages.Cast<TabPage>()
                .SelectMany(page => page.Controls[0].Controls.Cast<CheckBox>())
                .Single(box => box.Text == keyword);
        }

        /// <summary>
        /// Runs the answer once the dialog is up, from inside its modal loop. A dialog that its
        /// buttons could not end is ended with Abort, so the test fails instead of hanging.
        /// </summary>
        private static void Answer(FormKeyWordManager manager, Action answer)
        {
            // A Windows Forms timer ticks on the UI thread, so it keeps firing inside ShowDialog's
            // modal loop.
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate {
                // Started before the click that shows the dialog, so ticks before it is modal are
                // skipped.
                if (!manager.Modal) return;
                // Stopped first so a later tick can't run the answer twice.
                timer.Stop();
                answer();
                // Setting DialogResult on a modal form closes it.
                if (manager.DialogResult == DialogResult.None) manager.DialogResult = DialogResult.Abort;
            };
            timer.Start();
        }

        [Fact]
        public void CheckedKeywordsOfTwoTabsAreInsertedAtTheCaretEvenAfterTheMenuShowedItAndCancelInsertsNothing()
        {
            // The childless root "a" goes on the Major tab, and fruit gets a tab of its own.
            File.WriteAllText("Finder.ini", "a\nfruit\\b\nfruit\\c\n");
            Form1 f = Start();
            FormKeyWordManager manager = f.formKeyWordManager;
            // The main menu shows the manager first, so the note's dialog must still work after
            // that.
            Click(MainMenu(f), "KeyWordManager");
            FormQuickNote note = OpenNote(f, "QuickNote");
            Editor(note).Text = "[]";
            // Caret between the brackets. Each checked keyword is inserted there followed by a
            // space, giving "[a b ]".
            Editor(note).Select(1, 0);

            Answer(manager, delegate {
                Assert.Equal(new[] { "Major", "fruit" }, manager.tabControl1.TabPages.Cast<TabPage>().Select(p => p.Text));
                Box(manager, "a").Checked = true;
                Box(manager, "b").Checked = true;
                ((Button)manager.AcceptButton).PerformClick();
            });
            Click(note.MainMenuStrip, "Keyword Manager");
            Assert.Equal("[a b ]", Editor(note).Text);

            Answer(manager, delegate {
                Box(manager, "c").Checked = true;
                ((Button)manager.CancelButton).PerformClick();
            });
            // Cancel inserts nothing, so the text is unchanged.
            Click(note.MainMenuStrip, "Keyword Manager");
            Assert.Equal("[a b ]", Editor(note).Text);
        }

        [Fact]
        public void MainMenuOpensItAfreshWithEveryBoxOffOnMajor()
        {
            File.WriteAllText("Finder.ini", "a\nfruit\\b\n");
            Form1 f = Start();
            FormKeyWordManager manager = f.formKeyWordManager;
            Click(MainMenu(f), "KeyWordManager");
            // Changes made before Cancel must not survive to the next opening.
            Box(manager, "b").Checked = true;
            manager.tabControl1.SelectedIndex = 1;
            ((Button)manager.CancelButton).PerformClick();
            Assert.False(manager.Visible);

            // A keyword added after the manager was built must appear when it is shown again.
            f.formList.treeViewEX1.AddNodeToBaseNodes("z");
            Click(MainMenu(f), "KeyWordManager");
            Assert.True(manager.Visible);
            Assert.Equal("Major", manager.tabControl1.SelectedTab.Text);
            Assert.False(Box(manager, "b").Checked);
            Assert.False(Box(manager, "z").Checked);
            manager.Close();
            Assert.False(manager.Visible);
            manager.Dispose();
        }
    }
}
