/*
 * Holds a whole subtitle file as a list of entries and handles reading, writing, cleanup and
 * language extraction. LoadFromStream parses SRT-style text into Sub objects, and ToString and
 * SaveToFile write them back out. Sort and ReSort order entries through Sub's comparison; Sort
 * also merges touching repeats and trims short overlaps, then removes emptied entries.
 * CalcChineseCount classifies text for both this class and Sub. Several members cast items to Sub,
 * so the list is expected to hold Sub instances only.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SubTool
{
    using SubTool.Plugin;
    using System.IO;

    /// <summary>
    /// 字幕文件类，该类继承与List<ISub>
    /// </summary>
    public class Subtitle : List<ISub>
    {
        internal const string SUBFLAG = "-->";
        #region 构造函数

        public Subtitle() { }

        #endregion

        #region 文件操作

        /// <summary>
        /// 从流中加载字幕
        /// </summary>
        /// <param name="stream">字幕流</param>
        public void LoadFromStream(Stream stream)
        {
            this.Clear();
            // The encoding comes from a byte-order mark when Utils.GetEncoding finds one, and
            // otherwise from Encoding.Default.
            StreamReader reader = new StreamReader(stream, Utils.GetEncoding(stream, Encoding.Default));
            string str = "";
            string lastLine = "";
            int pos = 0;
            // 格式化字符串
            Sub sub = null;
            while (!reader.EndOfStream)
            {
                // Each line reaches appendSub one pass late, as lastLine. If the next line turns
                // out to be a timing line, the held-back line can be tested as that entry's index
                // number instead of being added as text.
                lastLine = str;
                str = reader.ReadLine().Trim();
                // 这里判断是时间轴字符串
                if (str.IndexOf(SUBFLAG) > 0 && str.IndexOf(":") > 0)
                {
                    appendSub(sub, lastLine, true);
                    pos++;
                    int subID;
                    try
                    {
                        // A non-numeric line before the timing line was already appended to the
                        // previous entry as text, and the ID falls back to pos, the count of
                        // timing lines seen so far.
                        subID = Convert.ToInt32(lastLine);
                    }
                    catch
                    {
                        subID = pos;
                    }
                    sub = new Sub(subID);
                    // 这里开始转换时间轴为标准格式
                    // hh:mm:ss.ffffff
                    //00:00:24,800 --> 00:00:26,800
                    str = str.Replace(" ", "").Replace(",", ":").Replace(".", ":").Replace(SUBFLAG, ":");
                    string[] time = str.Split(':');

                    // Fewer than eight fields gives a throwaway Sub(0) that is never added, so the
                    // text lines after it are dropped.
                    if (time.Length < 8)
                        sub = new Sub(0);
                    else
                    {
                        try
                        {
                            sub.BeginTime = TimeSpan.Parse(
                                string.Format("{0}:{1}:{2}.{3}",
                                time[0],
                                time[1],
                                time[2],
                                Sub.format(time[3], 3)));

                            sub.EndTime = TimeSpan.Parse(
                                string.Format("{0}:{1}:{2}.{3}",
                                time[4],
                                time[5],
                                time[6],
                                Sub.format(time[7], 3)));

                            // Entries ending before they begin are not added, though they still
                            // collect the following text. A parse error sets sub to null, so the
                            // following text is discarded.
                            if (sub.BeginTime <= sub.EndTime)
                                this.Add(sub);
                        }
                        catch
                        {
                            sub = null;
                        }
                        // Clearing str keeps the timing line from being appended as text on the
                        // next pass.
                        str = "";
                    }
                }
                else
                {
                    appendSub(sub, lastLine, false);
                    lastLine = "";
                }
            }
            // The last line read is still pending because of the one-pass delay, so it is appended
            // here.
            appendSub(sub, str, false);
        }

        private void appendSub(Sub sub, string str, bool checkNumber)
        {
            // With checkNumber, a line that parses as an integer counts as an index number and is
            // not added.
            if (checkNumber)
            {
                try
                {
                    Convert.ToInt32(str);
                    return;
                }
                catch { }
            }
            if (sub != null && str.Length > 0)
            {
                if (sub.Content.Length > 0)
                {
                    sub.Content += "\r\n" + str;
                    return;
                }
                sub.Content += str;
            }
        }

        public void LoadFromFile(string fileName)
        {
            if (!File.Exists(fileName))
            {
                // The list is emptied before throwing, so a failed load never leaves the previous
                // contents.
                this.Clear();
                throw new FileNotFoundException("文件 " + fileName + " 不存在！");
            }

            Stream stream = File.OpenRead(fileName);
            try
            {
                LoadFromStream(stream);
            }
            finally
            {
                stream.Close();
            }
        }

        public static int CalcChineseCount(string str)
        {
            byte[] bytestr = Encoding.UTF8.GetBytes(str);
            byte[] destbytestr = Encoding.Convert(Encoding.UTF8, Encoding.GetEncoding("gb2312"), bytestr);
            // Each character that is three bytes in UTF-8 and two in GB2312, as common Han
            // characters are, adds 1; ASCII adds 0. For example, "中a" gives 4 - 3 = 1.
            return bytestr.Length - destbytestr.Length;
        }
        /// <summary>
        /// 计算字幕中可能中文的可能性
        /// </summary>
        public double ChineseSubtitlePossibility
        {
            get
            {
                int totalChars = 0;
                int chineseChars = 0;
                foreach (ISub sub in this)
                {
                    totalChars += sub.Content.Length;
                    chineseChars += CalcChineseCount(sub.Content);
                }
                // Returns a percentage: 4 counted characters out of 10 give 40.0. With no text at
                // all the result is 0 instead of a division by zero.
                if (totalChars != 0)
                    return 100 * (double)chineseChars / totalChars;
                else
                    return 0.0;
            }
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < this.Count; ++i)
            {
                string str = this[i].ToString();
                builder.AppendLine(str);
                if (i < this.Count - 1)
                {
                    // Blocks are separated by a blank line. An entry that renders as empty adds
                    // just one empty line, and no blank line follows the last entry.
                    if (str.Length > 0)
                        builder.AppendLine("");
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// 保存到文件
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <param name="Unicode">是否为Unicode格式</param>
        public void SaveToFile(string fileName, bool Unicode)
        {
            try
            {
                // The Unicode branch writes UTF-8, and the other converts the text to GB2312
                // bytes. Any failure is rethrown as ApplicationException with the original as the
                // inner exception.
                if (Unicode)
                    File.WriteAllText(fileName, ToString(), Encoding.UTF8);
                else
                    File.WriteAllBytes(fileName,
                        Encoding.Convert(Encoding.UTF8, Encoding.GetEncoding("gb2312"), Encoding.UTF8.GetBytes(this.ToString())));
            }
            catch (Exception ex)
            {
                throw new ApplicationException("保存出错。", ex);
            }
        }

        #endregion

        /// <summary>
        /// 提取字幕文字
        /// </summary>
        public Subtitle Extract(Language lang)
        {
            Subtitle extracted = new Subtitle();
            foreach (Sub item in this)
            {
                Sub res = item.Extract(lang);
                if (res != null)
                    extracted.Add(res);
            }
            // ReSort drops empty entries, orders the extracted list and renumbers it from 1.
            extracted.ReSort();
            return extracted;
        }

        /// <summary>
        /// 排序并清理字幕
        /// </summary>
        public new void Sort()
        {
            // Sorting must come first, because MergeSub only compares each entry with the one
            // before it. Clean then removes the entries that MergeSub emptied.
            base.Sort();
            MergeSub();
            clean();
        }

        private void clean()
        {
            // 清理没有 EndTime 的字幕
            Subtitle removing = new Subtitle();
            foreach (ISub sub in this)
            {
                if (sub.EndTime == TimeSpan.MinValue || sub.Content.Length <= 0)
                    removing.Add(sub);
            }
            foreach (ISub sub in removing)
                this.Remove(sub);
        }

        public void ReSort()
        {
            clean();
            base.Sort();
            for (int i = 0; i < Count; ++i)
            {
                this[i].ID = i + 1;
            }
        }

        private TimeSpan getDiffTime(ISub sub1, ISub sub2)
        {
            // MaxValue for a missing neighbour keeps the first entry out of both the merge case
            // and the overlap case.
            if (sub1 == null || sub2 == null)
                return TimeSpan.MaxValue;
            return sub2.BeginTime - sub1.EndTime;
        }

        /// <summary>
        /// 合并字幕
        /// </summary>
        private void MergeSub()
        {
            ISub lastSub = null;
            for (int i = 0; i < this.Count; ++i)
            {
                TimeSpan ts = getDiffTime(lastSub, this[i]);
                double diff = ts.TotalMilliseconds;
                // An entry that starts within 20 ms of the previous end, either way, and has the
                // same text ignoring case is folded into the previous entry and emptied. lastSub
                // stays put, so a run of such repeats all merge into the first.
                if (Math.Abs(diff) < 20
                    && lastSub != null
                    && string.Compare(lastSub.Content, this[i].Content, true) == 0)
                {
                    lastSub.EndTime = this[i].EndTime;
                    this[i].Clear();
                    continue;
                }
                // For an overlap under 500 ms both ends move apart. With a previous end of 10.000
                // s and a current start of 9.800 s, diff is -200 and adt is 101 ms, so the
                // previous entry ends at 9.899 and the current one starts at 9.900.
                if (diff < 0 && diff > -500)
                {
                    TimeSpan adt = TimeSpan.FromMilliseconds(-diff / 2 + 1);
                    lastSub.EndTime -= adt;
                    this[i].BeginTime += adt;
                    this[i].BeginTime = lastSub.EndTime.Add(TimeSpan.FromMilliseconds(1));
                }
                lastSub = this[i];
            }
        }

        /// <summary>
        /// 计算字幕总字数
        /// </summary>
        public int CharCount
        {
            get
            {
                Int32 count = 0;
                foreach (Sub sub in this)
                {
                    count += sub.CharCount;
                }
                return count;
            }
        }
    }

}
