using System.Collections.Generic;
using System.IO;

namespace Memoma2010_0122
{
    /// <summary>
    /// A kept list of memos. Clip.ini in the working folder holds their file names, one a line.
    /// </summary>
    public class FormClip : FormMemoList
    {
        public static string IniFileName = "Clip.ini";

        public FormClip()
        {
            AddMenuItem(listMenu, "Remove from Clip", delegate {
                // The edit is kept before the list shifts; after it, the selection may point at
                // another memo, so it is cleared without writing back.
                selectedItemOverWrite();
                listViewEX1.RemoveSelectedMemos();
                listViewEX1.SelectedIndices.Clear();
                richTextBox1.Clear();
            });
        }

        /// <summary>
        /// Lists the memo of each file name in Clip.ini; a name with no memo is skipped.
        /// </summary>
        public void ClipInitIniOpen()
        {
            if (!File.Exists(IniFileName)) return;
            foreach (string name in File.ReadAllLines(IniFileName)) {
                Memo m = window.memoDB.Memos.Find(delegate(Memo x) { return x.FileName == name; });
                if (m != null) AddMemo(m);
            }
        }

        public void AddMemo(Memo m)
        {
            listViewEX1.AddMemo(m);
        }

        public void SaveClip()
        {
            List<string> names = listViewEX1.ListedMemoDB.Memos.ConvertAll(delegate(Memo m) { return m.FileName; });
            File.WriteAllLines(IniFileName, names.ToArray());
        }
    }
}
