using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Memoma2010_0122;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Memoma.Tests
{
    /// <summary>
    /// Runs each test in a new temporary working folder, where the program keeps textdata/,
    /// recycle/, Finder.ini and Clip.ini, and closes the forms it started.
    /// </summary>
    public abstract class FormTest : IDisposable
    {
        /// <summary>
        /// Saved so Dispose can leave the temp folder before deleting it, since Windows can't
        /// delete the current directory.
        /// </summary>
        private readonly string previous = Directory.GetCurrentDirectory();
        /// <summary>
        /// A unique name per test, so runs never share files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "memoma-" + Guid.NewGuid().ToString("N"));
        private readonly List<Form> forms = new List<Form>();

        protected FormTest()
        {
            // Only textdata is made. recycle/ and the ini files are left for the program to
            // create.
            Directory.CreateDirectory(Path.Combine(folder, "textdata"));
            // The current directory is process-wide, which is why parallel test runs are turned
            // off above.
            Directory.SetCurrentDirectory(folder);
        }

        public void Dispose()
        {
            // Disposed here even when a test never closed them.
            foreach (Form f in forms) f.Dispose();
            Directory.SetCurrentDirectory(previous);
            Directory.Delete(folder, true);
        }

        protected static void WriteMemo(string name, string text)
        {
            File.WriteAllText(Path.Combine("textdata", name), text);
        }

        protected static string[] MemoFileTexts()
        {
            // Sorted so asserts don't depend on file names or directory order.
            return Directory.GetFiles("textdata").Select(File.ReadAllText).OrderBy(s => s).ToArray();
        }

        protected Form1 Start()
        {
            Form1 f = new Form1();
            forms.Add(f);
            f.Show();
            // Lets Load handlers run and child windows appear before the test looks at them.
            Application.DoEvents();
            return f;
        }

        protected static void Click(ToolStrip strip, string text)
        {
            ToolStripMenuItem item = FindItem(strip.Items, text);
            Assert.NotNull(item);
            item.PerformClick();
            Application.DoEvents();
        }

        private static ToolStripMenuItem FindItem(ToolStripItemCollection items, string text)
        {
            // Depth-first search through submenus. With duplicate texts, the earlier item wins.
            foreach (ToolStripMenuItem item in items.OfType<ToolStripMenuItem>()) {
                if (item.Text == text) return item;
                ToolStripMenuItem found = FindItem(item.DropDownItems, text);
                if (found != null) return found;
            }
            return null;
        }

        protected static MenuStrip MainMenu(Form1 f)
        {
            return f.Controls.OfType<MenuStrip>().Single();
        }

        /// <summary>
        /// Opens a QuickNote from the main menu ("QuickNote" or the one with the Finder's keywords).
        /// </summary>
        protected static FormQuickNote OpenNote(Form1 f, string menuText)
        {
            Click(MainMenu(f), menuText);
            // Assumes the note just opened is the last MDI child.
            return f.MdiChildren.OfType<FormQuickNote>().Last();
        }

        protected static RichTextBox Editor(Control c)
        {
            return c.Controls.OfType<RichTextBox>().Single();
        }

        internal static string[] Listed(ListViewEX list)
        {
            // Follows the list's current order, not file order.
            return list.ListedMemoDB.Memos.Select(m => m.Text).ToArray();
        }
    }
}
