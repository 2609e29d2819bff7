/*
 * A single memo: its text plus the bare file name it is stored under, with a cached list row kept
 * alongside. The memo can write its text over its file or move that file into a recycle folder.
 */
using System;
using System.IO;
using System.Windows.Forms;
namespace Memoma2010_0122 {
    public class Memo {
        /// <summary>
        /// FormListで表示するためののオブジェクト。
        /// なかったら毎回表示用の文字列を生成するのだが、
        /// 高速化のためにここで一つ持っておく。
        /// </summary>
        public ListViewItem ListViewItemCache;

        #region FredpropertyForMemo
        public string Text {
            get;
            set;
        }

        public string FileName {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// FileName stays null here until MemoDB.AddSave assigns one.
        /// </summary>
        public Memo(string s) {
            Text = s;
        }

        public Memo(String s, string fileName) {
            Text = s;
            FileName = fileName;
        }

        /// <summary>
        /// Both folders are created if missing; File.Move still throws if the source file is gone
        /// or a file of that name already sits in the recycle folder.
        /// </summary>
        public void MoveMemoFile(string textFolderPath, string recycleFolderPath) {
            if(!Directory.Exists(textFolderPath)) {
                Directory.CreateDirectory(textFolderPath);
            }
            if (!Directory.Exists(recycleFolderPath)) {
                Directory.CreateDirectory(recycleFolderPath);
            }
            File.Move(Path.Combine(textFolderPath, FileName), Path.Combine(recycleFolderPath, FileName));
        }
        public void SaveMemo() {
        }

        internal void OverWright(string textDataFolderPath) {
            System.IO.StreamWriter sw = new System.IO.StreamWriter(Path.Combine(textDataFolderPath, FileName));
            sw.Write(Text);
            sw.Flush();
            sw.Close();
        }
    }
}
