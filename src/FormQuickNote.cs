/*
 * Provides a quick-memo editor window whose text becomes a new Memo in the owning Form1's memo
 * database when the window closes. The text box may start with a date stamp, and optionally
 * keywords, depending on the constructor and a Form1 setting. Every way of closing passes through
 * FormClosing, which saves whenever any text remains. Discarding works by clearing the text first,
 * so that save is skipped. The caption follows the first line of the text, and the Tool menu
 * inserts keywords chosen in the keyword manager dialog at the caret.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;


namespace Memoma2010_0122
{
    public class FormQuickNote : FormC
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAndExitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem keywordTrayToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem discardAndExitToolStripMenuItem;

        /// <summary>
        /// Owning main form, read for settings, the memo database, the clip window and the keyword
        /// manager; it must be assigned before anything reads it.
        /// </summary>
        public Form1 window;
        public bool DoesFileExist;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAndExitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.discardAndExitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.keywordTrayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // richTextBox1
            // 
            this.richTextBox1.AcceptsTab = true;
            this.richTextBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBox1.Location = new System.Drawing.Point(0, 24);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new System.Drawing.Size(284, 239);
            this.richTextBox1.TabIndex = 0;
            this.richTextBox1.Text = "";
            this.richTextBox1.TextChanged += new System.EventHandler(this.richTextBox1_TextChanged);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.toolToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(284, 24);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveAndExitToolStripMenuItem,
            this.discardAndExitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(36, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // saveAndExitToolStripMenuItem
            // 
            this.saveAndExitToolStripMenuItem.Name = "saveAndExitToolStripMenuItem";
            this.saveAndExitToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.W)));
            this.saveAndExitToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.saveAndExitToolStripMenuItem.Text = "保存して閉じる";
            this.saveAndExitToolStripMenuItem.Click += new System.EventHandler(this.saveAndExitToolStripMenuItem_Click);
            // 
            // discardAndExitToolStripMenuItem
            // 
            this.discardAndExitToolStripMenuItem.Name = "discardAndExitToolStripMenuItem";
            this.discardAndExitToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E)));
            this.discardAndExitToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.discardAndExitToolStripMenuItem.Text = "破棄して閉じる";
            this.discardAndExitToolStripMenuItem.Click += new System.EventHandler(this.discardAndExitToolStripMenuItem_Click);
            // 
            // toolToolStripMenuItem
            // 
            this.toolToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.keywordTrayToolStripMenuItem});
            this.toolToolStripMenuItem.Name = "toolToolStripMenuItem";
            this.toolToolStripMenuItem.Size = new System.Drawing.Size(39, 20);
            this.toolToolStripMenuItem.Text = "Tool";
            // 
            // keywordTrayToolStripMenuItem
            // 
            this.keywordTrayToolStripMenuItem.Name = "keywordTrayToolStripMenuItem";
            this.keywordTrayToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.K)));
            this.keywordTrayToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.keywordTrayToolStripMenuItem.Text = "Keyword Manager";
            this.keywordTrayToolStripMenuItem.Click += new System.EventHandler(this.keywordTrayToolStripMenuItem_Click);
            // 
            // FormQuickNote
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 263);
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "FormQuickNote";
            this.Text = "QuickNote";
            this.Load += new System.EventHandler(this.FormQuickNote_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormQuickNote_FormClosing);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public FormQuickNote(Form1 f)
        {
            InitializeComponent();

            // Has to precede addDate, which reads window.IsAddDateTimeToQuickMemo.
            window = f;

            richTextBox1.LanguageOption = RichTextBoxLanguageOptions.AutoFont;
            // Lets text be dragged into and out of the box.
            richTextBox1.EnableAutoDragDrop = true;

            addDate();
        }

        /// <summary>
        /// Keywords are appended after the date stamp that the chained constructor may already have
        /// written, each followed by one space. The caret is then put at the end so typing
        /// continues after them.
        /// </summary>
        public FormQuickNote(Form1 f, List<string> keywords):this(f)
        {
            foreach (var item in keywords)
            {
                richTextBox1.Text += item + " ";
            }
            richTextBox1.Select(richTextBox1.Text.Length, 0);
        }

        /// <summary>
        /// Runs for every close, including the title-bar button and both menu items, so saving
        /// lives here.
        /// </summary>
        private void FormQuickNote_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveNewMemo();
        }

        private void SaveNewMemo()
        {
            // Empty text saves nothing; this is what makes "discard and exit" discard.
            if (richTextBox1.Text.Length > 0) {
                Memo m = new Memo(richTextBox1.Text);
                window.memoDB.AddSave(m,Form1.textDataFolderPath);

                // The new memo is mirrored into the clip window only while that window is shown
                // and the option is on.
                if (window.formClip.Visible && window.IsAddQuickMemoToClip) {
                    window.formClip.AddMemo(m);
                }
            }
        }

        private void addDate()
        {
            if (window.IsAddDateTimeToQuickMemo) {
                // Assigns rather than appends, replacing any text; at construction the box is
                // still empty.
                richTextBox1.Text = IOtools.getYearMonthDateHourMinute() + " ";
                richTextBox1.Select(richTextBox1.Text.Length,0);
          }
        }

        private void richTextBox1_TextChanged(object sender, EventArgs e)
        {
            // Text is non-empty here, so Lines has at least one element; "meeting\nroom 3" gives
            // the caption "meeting".
            if (richTextBox1.Text != "") {
                this.Text = richTextBox1.Lines[0];
            } else {
                this.Text = "Quick Memo";
            }
        }

        private void richTextBox1_KeyDown(object sender, KeyEventArgs e)
        {

        }

        public override void update()
        {
            base.update();
        }

        private void FormQuickNote_Load(object sender, EventArgs e)
        {
            
        }

        private void keywordTrayToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Replaces the current selection with the returned keywords, or inserts them at the
            // caret when nothing is selected.
            richTextBox1.SelectedText = window.formKeyWordManager.ShowDialogReturnKeyWords();
        }

        private void saveAndExitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void discardAndExitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Emptying the box before Close makes SaveNewMemo skip the save.
            richTextBox1.Clear();
            this.Close();
        }
    }
}
