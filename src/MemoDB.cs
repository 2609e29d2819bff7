/*
 * In-memory list of memos with substring searches, each returning a new MemoDB that holds the same
 * Memo objects. Keywords that are empty or start with '@' are dropped before any search. AddSave
 * and Divide also write memo files, and Divide moves the original file to the recycle folder.
 */
using System;
using System.Collections.Generic;

namespace Memoma2010_0122 {
    public class MemoDB {

        #region memosを返すプロパティ
        public int Count {
            get { return memos.Count; }
        }
        public List<Memo> Memos {
            get { return memos; }
        }
        #endregion

        /// <summary>
        /// Memos and this public field return the same list, so callers can change it directly.
        /// </summary>
        public List<Memo> memos = new List<Memo>();


        /// <summary>
        /// List.Sort is not stable, so memos of equal length may change order.
        /// </summary>
        public void sortByLength() {
                this.memos.Sort(this.CompareLength);
        }

        public int CompareLength(Memo ma, Memo mb) {
            if (ma.Text.Length < mb.Text.Length) {
                return -1;
        }
            if (ma.Text.Length == mb.Text.Length) {
                return 0;
            }
            if (ma.Text.Length > mb.Text.Length) {
                return 1;
            }
            return 666;
        }

        #region search

        /// <summary>
        /// キーワードリストに@マークから始まっているものがあったら削除します。
        /// </summary>
        public List<string> RemoveKWwithAtMark(List<string> keywords) {
            // The length check comes before s[0], so empty strings are dropped too; ["@tag", "",
            // "foo"] gives ["foo"].
            List<string> rtnList = new List<string>();
            foreach (string s in keywords) {
                if (s.Length > 0) {
                    if (s[0] != '@') {
                        rtnList.Add(s);
                    }
                }
            }
            return rtnList;
        }

        public MemoDB search(String keyword) {
            List<string> keywords = new List<string>();
            keywords.Add(keyword);
            return searchAND(keywords);
        }

        /// <summary>
        /// A memo matches only if it contains every keyword; with an empty filtered list every memo
        /// matches. IndexOf(string) compares culture-sensitively, while searchNOR's Contains is
        /// ordinal.
        /// </summary>
        public MemoDB searchAND(List<string> keywords) {
            keywords = RemoveKWwithAtMark(keywords);//@が頭についているKWを削除
            bool found = true;
            MemoDB rtnDB = new MemoDB();

            foreach (Memo memo in memos) {
                found = true;
                foreach (string kw in keywords) {
                    if (memo.Text.IndexOf(kw) == -1) {
                        found = false;
                        break;
                    }
                }
                if (found) {
                    rtnDB.Add(memo);
                }
            }
            return rtnDB;

        }


        /// <summary>
        /// With an empty filtered list no memo matches.
        /// </summary>
        public MemoDB searchOR(List<string> keywords) {
            keywords = RemoveKWwithAtMark(keywords);//@が頭についているKWを削除
            MemoDB rtnDB = new MemoDB();

            bool tmpfound;
            foreach (Memo memo in memos) {
                tmpfound = false;
                foreach (string kw in keywords) {
                    if (memo.Text.IndexOf(kw) != -1) {
                        tmpfound = true;
                    }
                }
                if (tmpfound) {
                    rtnDB.Add(memo);
                }

            }
            return rtnDB;
        }


        /// <summary>
        /// The complement of searchOR; with an empty filtered list every memo matches.
        /// </summary>
        public MemoDB searchNOR(List<string> keywords) {
            keywords = RemoveKWwithAtMark(keywords);//@が頭についているKWを削除
            MemoDB rtnDB = new MemoDB();

            bool tmpfound;
            foreach (Memo memo in memos) {
                tmpfound = false;
                foreach (string kw in keywords) {
                    if (memo.Text.Contains(kw)) {
                        tmpfound = true;
                        break;
                    }
                }
                if (!tmpfound) {
                    rtnDB.Add(memo);
                }
            }
            return rtnDB;
        }
        #endregion
        #region Add, Remove
        public void Add(Memo m) {
            memos.Add(m);
        }

        /// <summary>
        /// Memo does not override Equals, so this removes the first entry that is the same object.
        /// </summary>
        public void Remove(Memo m) {
            memos.Remove(m);
        }
        /// <summary>
        /// The memo joins the list before its file is written; FileName is the bare name taken from
        /// the new path.
        /// </summary>
        public void AddSave(Memo m, string textFolderPath) {
            memos.Add(m);
            string filePath = IOtools.getNewFilenamePath(textFolderPath, "txt");
            m.FileName = System.IO.Path.GetFileName(filePath);
            System.IO.StreamWriter sw = new System.IO.StreamWriter(filePath);
            sw.Write(m.Text);
            sw.Flush();
            sw.Close();
        }
        #endregion
        #region Divide
        /// <summary>
        /// Returns an empty DB, with no file changes, when m is not in this DB. Otherwise m is
        /// replaced by one new saved memo per non-empty piece; "a\n---\nb" splits into "a\n" and
        /// "b". Text holding only separators yields no pieces, so the original is recycled and
        /// nothing replaces it.
        /// </summary>
        public MemoDB Divide(Memo m, string separator, string textDataFolderPath, string recycleDataFolderPath) {
            
            MemoDB mdb = new MemoDB();
            
            //m が 無かったらリターン
            if (!Memos.Contains(m)) { return mdb; }

            //元となるメモのテキストを区切り文字で分割
            string[] texts = m.Text.Split(new string[] { separator }, StringSplitOptions.RemoveEmptyEntries);

            //元となるメモをDBとフォルダから削除する
            Remove(m);
            // m is already out of the list here, so a failing move leaves it removed from the DB
            // but still in the text folder.
            m.MoveMemoFile(textDataFolderPath, recycleDataFolderPath);

            Memo m2;
            foreach (string s in texts) {
                m2 = new Memo(s);
                AddSave(m2, textDataFolderPath);
                mdb.Add(m2);
            }
            return mdb;
        }
        #endregion


        public MemoDB() {
        }
    }
}
