/*
 * Main MDI window: on construction it reads every .txt file in the textdata folder into one shared
 * MemoDB, then creates the Finder (FormList), Clip (FormClip) and KeyWordManager forms once and
 * afterwards only shows or hides them. QuickNote and PickUp windows are instead created anew on
 * each menu click. The option menu's check marks are exposed as public properties, so the check
 * state itself is the stored setting. On load, and on resize while the keep option is checked,
 * Finder and Clip are tiled side by side; on closing, both write back their selected item and Clip
 * saves.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Drawing;

namespace Memoma2010_0122 {
    public class Form1 : FormC{
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

//----------------------------------------------------
        #region MenuStrip試験
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem windowsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem quickNoteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem listToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pickUpToolStripMenuItem;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripMenuItem clipToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem optionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addDateAndTimeToQuickMemoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addQuickMemoToClipToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem keyWordManagerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem keepFinderClipToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem quickNoteFinderToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;

        #endregion

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows フォーム デザイナで生成されたコード
        public string pathExe;
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.windowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.quickNoteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.quickNoteFinderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.listToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clipToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pickUpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.keyWordManagerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addDateAndTimeToQuickMemoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addQuickMemoToClipToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.keepFinderClipToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.windowsToolStripMenuItem,
            this.optionToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(784, 24);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // windowsToolStripMenuItem
            // 
            this.windowsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.quickNoteToolStripMenuItem,
            this.quickNoteFinderToolStripMenuItem,
            this.toolStripSeparator1,
            this.listToolStripMenuItem,
            this.clipToolStripMenuItem,
            this.pickUpToolStripMenuItem,
            this.keyWordManagerToolStripMenuItem});
            this.windowsToolStripMenuItem.Name = "windowsToolStripMenuItem";
            this.windowsToolStripMenuItem.Size = new System.Drawing.Size(51, 20);
            this.windowsToolStripMenuItem.Text = "ツール";
            // 
            // quickNoteToolStripMenuItem
            // 
            this.quickNoteToolStripMenuItem.Name = "quickNoteToolStripMenuItem";
            this.quickNoteToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this.quickNoteToolStripMenuItem.Size = new System.Drawing.Size(267, 22);
            this.quickNoteToolStripMenuItem.Text = "QuickNote";
            this.quickNoteToolStripMenuItem.Click += new System.EventHandler(this.quickNoteToolStripMenuItem_Click);
            // 
            // quickNoteFinderToolStripMenuItem
            // 
            this.quickNoteFinderToolStripMenuItem.Name = "quickNoteFinderToolStripMenuItem";
            this.quickNoteFinderToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.M)));
            this.quickNoteFinderToolStripMenuItem.Size = new System.Drawing.Size(267, 22);
            this.quickNoteFinderToolStripMenuItem.Text = "QuickNote+Finderのキーワード";
            this.quickNoteFinderToolStripMenuItem.Click += new System.EventHandler(this.quickNoteFinderToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(264, 6);
            // 
            // listToolStripMenuItem
            // 
            this.listToolStripMenuItem.Name = "listToolStripMenuItem";
            this.listToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
            this.listToolStripMenuItem.Size = new System.Drawing.Size(267, 22);
            this.listToolStripMenuItem.Text = "Finder";
            this.listToolStripMenuItem.Click += new System.EventHandler(this.listToolStripMenuItem_Click);
            // 
            // clipToolStripMenuItem
            // 
            this.clipToolStripMenuItem.Name = "clipToolStripMenuItem";
            this.clipToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.B)));
            this.clipToolStripMenuItem.Size = new System.Drawing.Size(267, 22);
            this.clipToolStripMenuItem.Text = "Clip";
            this.clipToolStripMenuItem.Click += new System.EventHandler(this.clipToolStripMenuItem_Click);
            // 
            // pickUpToolStripMenuItem
            // 
            this.pickUpToolStripMenuItem.Enabled = false;
            this.pickUpToolStripMenuItem.Name = "pickUpToolStripMenuItem";
            this.pickUpToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
            this.pickUpToolStripMenuItem.Size = new System.Drawing.Size(267, 22);
            this.pickUpToolStripMenuItem.Text = "PickUp";
            this.pickUpToolStripMenuItem.Click += new System.EventHandler(this.pickUpToolStripMenuItem_Click);
            // 
            // keyWordManagerToolStripMenuItem
            // 
            this.keyWordManagerToolStripMenuItem.Name = "keyWordManagerToolStripMenuItem";
            this.keyWordManagerToolStripMenuItem.Size = new System.Drawing.Size(267, 22);
            this.keyWordManagerToolStripMenuItem.Text = "KeyWordManager";
            this.keyWordManagerToolStripMenuItem.Click += new System.EventHandler(this.keyWordManagerToolStripMenuItem_Click);
            // 
            // optionToolStripMenuItem
            // 
            this.optionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addDateAndTimeToQuickMemoToolStripMenuItem,
            this.addQuickMemoToClipToolStripMenuItem,
            this.keepFinderClipToolStripMenuItem});
            this.optionToolStripMenuItem.Name = "optionToolStripMenuItem";
            this.optionToolStripMenuItem.Size = new System.Drawing.Size(68, 20);
            this.optionToolStripMenuItem.Text = "オプション";
            // 
            // addDateAndTimeToQuickMemoToolStripMenuItem
            // 
            this.addDateAndTimeToQuickMemoToolStripMenuItem.Checked = true;
            this.addDateAndTimeToQuickMemoToolStripMenuItem.CheckOnClick = true;
            this.addDateAndTimeToQuickMemoToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.addDateAndTimeToQuickMemoToolStripMenuItem.Name = "addDateAndTimeToQuickMemoToolStripMenuItem";
            this.addDateAndTimeToQuickMemoToolStripMenuItem.Size = new System.Drawing.Size(251, 22);
            this.addDateAndTimeToQuickMemoToolStripMenuItem.Text = "QuickNote に日時を加える";
            // 
            // addQuickMemoToClipToolStripMenuItem
            // 
            this.addQuickMemoToClipToolStripMenuItem.Checked = true;
            this.addQuickMemoToClipToolStripMenuItem.CheckOnClick = true;
            this.addQuickMemoToClipToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.addQuickMemoToClipToolStripMenuItem.Name = "addQuickMemoToClipToolStripMenuItem";
            this.addQuickMemoToClipToolStripMenuItem.Size = new System.Drawing.Size(251, 22);
            this.addQuickMemoToClipToolStripMenuItem.Text = "QuickNote を閉じたら Clip に加える";
            // 
            // keepFinderClipToolStripMenuItem
            // 
            this.keepFinderClipToolStripMenuItem.Checked = true;
            this.keepFinderClipToolStripMenuItem.CheckOnClick = true;
            this.keepFinderClipToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.keepFinderClipToolStripMenuItem.Name = "keepFinderClipToolStripMenuItem";
            this.keepFinderClipToolStripMenuItem.Size = new System.Drawing.Size(251, 22);
            this.keepFinderClipToolStripMenuItem.Text = "Finder と Clip を比率を保って表示";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 541);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(784, 22);
            this.statusStrip1.TabIndex = 3;
            this.statusStrip1.Text = "statusStrip1";
            this.statusStrip1.Visible = false;
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(64, 17);
            this.toolStripStatusLabel1.Text = "StackCount";
            this.toolStripStatusLabel1.Click += new System.EventHandler(this.toolStripStatusLabel1_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 563);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.IsMdiContainer = true;
            this.Name = "Form1";
            this.Text = "memoma";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.SizeChanged += new System.EventHandler(this.Form1_SizeChanged);
            this.DoubleClick += new System.EventHandler(this.Form1_DoubleClick);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Relative paths, so they resolve against the process's current working directory rather
        /// than the executable's folder.
        /// </summary>
        public static string textDataFolderPath = "textdata";
        public static string recycleDataFolderPath = "recycle";
        /// <summary>
        /// Split marker for MemoDB.Divide; it matches only three hyphens followed by a bare \n, so
        /// a line ending in \r\n is not treated as a separator.
        /// </summary>
        public static string separator = "---\n";
        public MemoDB memoDB;
        /// <summary>
        /// Read live from the menu check marks, which CheckOnClick toggles with no handler, so no
        /// separate field holds these settings.
        /// </summary>
        public bool IsAddDateTimeToQuickMemo { get { return addDateAndTimeToQuickMemoToolStripMenuItem.Checked; } }
        public bool IsAddQuickMemoToClip { get { return addQuickMemoToClipToolStripMenuItem.Checked; } }
        public bool IsFinderWorking;
        public bool IsClipWorking;
        /// <summary>
        /// Unlike the two above this is writable, and the setter moves the menu check mark;
        /// Form1_SizeChanged reads it on each resize.
        /// </summary>
        public bool IsKeepFinderClipOption {
            get { return keepFinderClipToolStripMenuItem.Checked; }
            set { keepFinderClipToolStripMenuItem.Checked = value; }
        }

        public FormList formList;
        public FormClip formClip;
        public FormKeyWordManager formKeyWordManager;
        public Form1() {
            InitializeComponent();

            // memoDB is filled before FormList is constructed with this form, so every loaded memo
            // is already in it by then.
            memoDB = new MemoDB();
            // A creation failure only shows a message; construction goes on, and the Exists check
            // below then skips loading, leaving memoDB empty.
            try {
                if (!System.IO.Directory.Exists(textDataFolderPath)) {
                    System.IO.Directory.CreateDirectory(textDataFolderPath);
                }
            }
            catch {
                MessageBox.Show("TextDataFolderCreationError");
            }
            if (System.IO.Directory.Exists(textDataFolderPath)) {
                // Each file becomes one Memo holding only the bare file name, which later writes
                // and moves recombine with a folder path; the extension test is case-sensitive, so
                // "a.TXT" is skipped.
                foreach (string path in System.IO.Directory.GetFiles(textDataFolderPath)) {
                    if (System.IO.Path.GetExtension(path) == ".txt") {
                        System.IO.StreamReader sr = new System.IO.StreamReader(path);
                        string s = sr.ReadToEnd();
                        sr.Close();
                        Memo m = new Memo(s, System.IO.Path.GetFileName(path));
                        memoDB.Add(m);
                    }
                }
            }

            formList = new FormList(this);
            formList.MdiParent = this;

            // Hide keeps Clip alive after its setup so later Show calls reuse the same instance.
            formClip = new FormClip();
            formClip.MdiParent = this;
            formClip.window = this;
            formClip.Text = "Clip";
            formClip.ClipInitIniOpen();
            formClip.Hide();

            // No MdiParent is set, so the keyword manager opens as a separate top-level window
            // rather than inside this one.
            formKeyWordManager = new FormKeyWordManager();
            formKeyWordManager.window = this;
            formKeyWordManager.Hide();
        }

        /// <summary>
        /// Each click makes a new QuickNote child, so several can be open at once.
        /// </summary>
        private void quickNoteToolStripMenuItem_Click(object sender, EventArgs e) {
            FormQuickNote form = new FormQuickNote(this);
            form.MdiParent = this;
            form.Show();
        }

        #region FormList Showing
        private void listToolStripMenuItem_Click(object sender, EventArgs e) {
            formList.Show();
        }
        #endregion
        #region SaveAll
        /// <summary>
        /// Rewrites every memo's file with its current text; a memo whose FileName is still null
        /// makes Path.Combine throw and ends the loop.
        /// </summary>
        private void saveAllToolStripMenuItem_Click(object sender, EventArgs e) {
            foreach (Memo m in memoDB.Memos) {
                System.IO.StreamWriter sw = new System.IO.StreamWriter(Path.Combine(textDataFolderPath, m.FileName));
                sw.Write(m.Text);
                sw.Flush();
                sw.Close();
            }
        }
        #endregion
        #region FormPickUp display
        private void pickUpToolStripMenuItem_Click(object sender, EventArgs e) {
            FormPickUp f = new FormPickUp();
            f.MdiParent = this;
            f.window = this;
            f.Show();
        }

        /// <summary>
        /// Keeps the FormPickUp child with the smallest Manhattan distance between top-left
        /// corners. Type is matched exactly, so subclasses are skipped; ties keep the earlier
        /// child; null returns when none is open or all are 999999 or more away. Example: sender at
        /// (100,50), candidates at (120,80) and (0,0) give 50 and 150, so the first wins.
        /// </summary>
        public FormPickUp GetClosestFormPickUp(FormC sender) {
            int distance = 999999;
            FormPickUp closestForm = null;

            foreach (Form f in this.MdiChildren) {
                if (f.GetType() == typeof(FormPickUp)) {
                    int d = MHDistance(f.Location, sender.Location);
                    if (d < distance) {
                        distance = d;
                        closestForm = (FormPickUp)f;
                    }
                }
            }
            return closestForm;
        }
        /// <summary>
        /// Sum of horizontal and vertical differences; (3,4) and (0,0) give 7.
        /// </summary>
        public static int MHDistance(Point a, Point b) {
            return Math.Abs(a.X - b.X) + Math.Abs(a.Y - b.Y);
        }
        #endregion

        #region ShowTray
        private void showTrayToolStripMenuItem_Click(object sender, EventArgs e) {
        }
        #endregion
        #region Other no need stuff
        private void Form1_DoubleClick(object sender, EventArgs e) {
            MessageBox.Show("DC");
        }

        #endregion

        #region UpdateStackCount
        public void UpdateStackCount() {
            toolStripStatusLabel1.Text = "Memo Copied: " + Program.MemoStackCount;
        }
        #endregion
        #region Load
        private void Form1_Load(object sender, EventArgs e) {
            // This runs whatever the keep option says, so Finder and Clip are always shown and
            // tiled at startup.
            UpdateStackCount();
            KeepFinderClip64();
        }
        #endregion
        #region UpdateStackStripLabel
        private void toolStripStatusLabel1_Click(object sender, EventArgs e) {
            Program.MemoStack.Clear();
            Program.MemoStackCount = 0;
            UpdateStackCount();
        }
        #endregion

        private void verticalToolStripMenuItem_Click(object sender, EventArgs e) {
            LayoutMdi(MdiLayout.TileVertical);
        }

        private void horizontalToolStripMenuItem_Click(object sender, EventArgs e) {
            LayoutMdi(MdiLayout.TileHorizontal);
        }

        #region FormClip open

        private void clipToolStripMenuItem_Click(object sender, EventArgs e) {
            formClip.Show();
        }
        #endregion

        public void AddToClip(List<Memo> memos) {
            foreach (Memo m in memos) {
                formClip.AddMemo(m);
            }
        }

        private void keyWordManagerToolStripMenuItem_Click(object sender, EventArgs e) {
            // The reset runs before Show, so each opening starts from the same checkbox and tab
            // state.
            formKeyWordManager.ChechBoxAllOffandSelectTabMajor();
            formKeyWordManager.Show();
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e) {
            // The open QuickNotes have already saved: an MDI parent raises each child's
            // FormClosing before its own.
            formClip.selectedItemOverWrite();
            formList.selectedItemOverWrite();
            formClip.SaveClip();
        }

        private void Form1_SizeChanged(object sender, EventArgs e) {
            // The null check skips layout for any SizeChanged raised before the constructor has
            // assigned formList.
            if (IsKeepFinderClipOption && formList != null) {
                KeepFinderClip64();
            }

        }

        /// <summary>
        /// Forces both forms visible, then gives Finder 60% of the MDI client width (truncated) at
        /// the left and Clip the rest after a 1-pixel gap, both at full client height. Example: a
        /// 999×500 client gives Finder 599 wide, Clip at x 600 and 399 wide.
        /// </summary>
        private void KeepFinderClip64() {
            if (!formList.Visible) { formList.Visible = true; }
            if (!formClip.Visible) { formClip.Visible = true; }//これがないと WindowStateがMinimizeのときに値が拾えない
            MdiClient mc = FormList.GetMdiClient(this);
            formList.Location = new Point(0, 0);
            formList.Height = mc.ClientRectangle.Height;
            formList.Width = (int)(mc.ClientRectangle.Width * 0.6);
            formClip.Location = new Point(formList.Width + 1, 0);
            formClip.Height = formList.Height;
            formClip.Width = mc.ClientRectangle.Width - formList.Width - 1;
        }

        private void quickNoteFinderToolStripMenuItem_Click(object sender, EventArgs e) {
            // Same as the QuickNote item, but the new note also receives Finder's current
            // keywords.
            FormQuickNote form = new FormQuickNote(this, formList.keywords);
            form.MdiParent = this;
            form.Show();
        }
    }
}
