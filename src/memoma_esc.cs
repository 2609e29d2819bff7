/*
 * Defines a memo marker shown as a toggle button whose tooltip shows its memo's text, plus static
 * helpers for building timestamped file paths. getNewFilenamePath creates the folder if needed and
 * names the file from getYearMonthDateMinuteSecondMS, while getYearMonthDateHourMinute gives a
 * display-only stamp.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;


namespace Memoma2010_0122
{
    class MemoPoint : CheckBox
    {

        private Memo memo;
        /// <summary>
        /// The setter refreshes the tooltip only for a non-null memo, so assigning null leaves the
        /// previous tooltip text in place.
        /// </summary>
        public Memo Memo
        {
            get { return memo; }
            set
            {
                memo = value;
                if (memo != null)
                {
                    this.toolTip.SetToolTip(this, memo.Text);
                }
            }
        }

        public List<Memo> Connected
        {
            get;
            set;
        }

        private ToolTip toolTip;
        public MemoPoint()
        {
            this.Appearance = Appearance.Button;
            this.toolTip = new ToolTip();
            if (Memo != null)
            {
                this.toolTip.SetToolTip(this, Memo.Text);
            }
        }
    }



    // 入出力用ツールセット
    public class IOtools
    {
        // 新規に存在させるファイル名(フォルダ名付)
        public static string getNewFilenamePath(
            string folderName, string extention)
        {
            if (folderName.Length == 0)
            {
                // A null folder name fails on Length before this check, so only the empty string
                // reaches this throw.
                throw new FieldAccessException("Folder Name is empty.");
            }
            if (!Directory.Exists(folderName))
            {
                Directory.CreateDirectory(folderName);
            }

            string initFilename = "";
            // The stamp has millisecond resolution, so if a file with that name already exists,
            // the loop keeps regenerating until the clock moves on to a free name.
            do
            {
                initFilename = getYearMonthDateMinuteSecondMS();
            } while (File.Exists(Path.Combine(folderName, initFilename + "." + extention)));

            return Path.Combine(folderName, initFilename + "." + extention);
        }


        // 時刻のみ取得
        // ファイル名に使う。
        public static string getYearMonthDateMinuteSecondMS()
        {
            DateTime dt = DateTime.Now;
            // Produces the pattern yyyy_MMdd_HHmm_ssfff, zero-padded, which contains only digits
            // and underscores and so is valid in file names.
            string tm = dt.Year.ToString() +
                "_" + String.Format("{0:D2}", dt.Month) +
                String.Format("{0:D2}", dt.Day) +
                         "_" + String.Format("{0:D2}", dt.Hour) +
                String.Format("{0:D2}", dt.Minute) +
                "_" + String.Format("{0:D2}", dt.Second) +
                             String.Format("{0:D3}", dt.Millisecond);

            return tm;
        }

        // 日時取得
        // ファイル名に使わない。
        public static string getYearMonthDateHourMinute()
        {
            DateTime dt = DateTime.Now;
            // Produces yyyy_MM/dd HH:mm; the slash and colon are not allowed in Windows file
            // names, which is why this stamp is not used for them.
            string tm = dt.Year.ToString() +
                "_" + String.Format("{0:D2}", dt.Month) +
                "/" + String.Format("{0:D2}", dt.Day) +
                " " + String.Format("{0:D2}", dt.Hour) +
                ":" + String.Format("{0:D2}", dt.Minute);

            return tm;
        }


        public static string ExePath
        {
            get
            {
                // Returned without a trailing separator, so callers join it with Path.Combine.
                return Path.GetDirectoryName(Application.ExecutablePath);
            }
        }

    }
}
