/*
 * Represents one numbered subtitle entry with a start time, an end time and text, and renders it
 * as the SRT-style block that Subtitle writes out. Entries order by start time and then by ID, and
 * Subtitle's sorting relies on this. Extract builds a copy that keeps only the lines of one
 * language, classifying each line with Subtitle.CalcChineseCount. It then rebalances markup tags
 * left open or unopened by that filtering.
 */
using System;

namespace SubTool
{
    using SubTool.Plugin;
    using System.IO;
    using System.Text.RegularExpressions;

    public class Sub : IComparable, ISub
    {

        #region 属性

        private int id;
        private string content = "";
        private TimeSpan beginTime;
        private TimeSpan endTime;

        #endregion

        #region 构造函数

        public Sub(int subID)
        {
            this.id = subID;
        }

        #endregion

        #region 比较器

        public int CompareTo(object obj)
        {
            Sub sub = obj as Sub;
            if (sub != null)
            {
                return CompareTo(sub);
            }
            else
            {
                throw new ArgumentException("object is not Sub");
            }
        }

        public int CompareTo(Sub sub)
        {
            // Equal start times fall back to ID, so entries that start together keep their
            // numbering order.
            if (BeginTime == sub.BeginTime)
            {
                return ID.CompareTo(sub.ID);
            }
            else
            {
                return BeginTime.CompareTo(sub.BeginTime);
            }
        }

        #endregion

        #region 属性访问器

        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        public string Content
        {
            get
            {
                return content;
            }
            set
            {
                content = value;
            }
        }

        public TimeSpan BeginTime
        {
            get
            {
                return this.beginTime;
            }
            set
            {
                this.beginTime = value;
            }
        }

        public TimeSpan EndTime
        {
            get
            {
                return this.endTime;
            }
            set
            {
                this.endTime = value;
            }
        }

        #endregion

        public bool HasChinese(string str)
        {
            return Subtitle.CalcChineseCount(str) > 0;
        }



        /// <summary>
        /// 清理字幕
        /// </summary>
        public void Clear()
        {
            // MinValue marks the entry as empty; ToString then yields "" and Subtitle's cleanup
            // removes it.
            this.BeginTime = TimeSpan.MinValue;
            this.EndTime = TimeSpan.MinValue;
            this.Content = String.Empty;
        }

        public ISub CreateSub(int subID)
        {
            return new Sub(subID);
        }

        public override string ToString()
        {
            // An entry with no end time or no text renders as "". For ID 1 from 24.8 s to 26.8 s
            // with text "Hi", the result is "1", "00:00:24,800 --> 00:00:26,800" and "Hi", joined
            // by \r\n. Only the Hours component is printed, so whole days are dropped.
            if (EndTime != TimeSpan.MinValue && Content.Length > 0)
            {
                string str = ID.ToString();
                str += string.Format("\r\n{0}:{1}:{2},{3} {4} {5}:{6}:{7},{8}",
                format(BeginTime.Hours,2),
                format(BeginTime.Minutes,2),
                format(BeginTime.Seconds,2),
                format(BeginTime.Milliseconds,3),
                Subtitle.SUBFLAG,
                format(EndTime.Hours,2),
                format(EndTime.Minutes,2),
                format(EndTime.Seconds,2),
                format(EndTime.Milliseconds,3)
                );
                str += "\r\n" + Content;
                return str;
            }
            else
            {
                return "";
            }
        }

        internal static string format(object i, int length)
        {
            // Keeps only the digits of the value's text and left-pads them to the given width
            // without truncating. For example, 7 with width 2 gives "07", "800" with width 3 stays
            // "800" and 1234 stays "1234"; a minus sign is dropped.
            string str = i.ToString();
            string s = "";
            for (int n = 0; n < str.Length; ++n)
                if ("0123456789".IndexOf(str[n]) >= 0)
                    s += str[n];
            if (s.Length < length)
                return s.PadLeft(length, '0');
            else
                return s;
        }

        public Sub Extract(Language lang)
        {
            StringReader reader = new StringReader(Content);
            string tmpLine;
            string lastTmpLine = String.Empty;
            string result = String.Empty;
            while ((tmpLine = reader.ReadLine()) != null)
            {
                // A line equal to the one just before it is skipped. If nothing has been kept yet,
                // such a repeat becomes the result even in the other language: for lines "ok",
                // "ok" with lang Chinese, the first is rejected and the second is kept.
                if (tmpLine != lastTmpLine)
                {
                    lastTmpLine = tmpLine;
                    bool chinese = HasChinese(tmpLine);
                    // Language.Chinese keeps lines with at least one counted Chinese character;
                    // any other language keeps lines with none.
                    if (lang == Language.Chinese && chinese || lang != Language.Chinese && !chinese)
                    {
                        if (result.Length > 0)
                            result += "\r\n" + tmpLine;
                        else
                            result += tmpLine;
                    }
                }
                else if (result.Length == 0)
                {
                    result = tmpLine;
                }
            }
            reader.Close();
            if (result.Length > 0)
            {
                Sub sub = new Sub(ID);
                sub.BeginTime = this.BeginTime;
                sub.EndTime = this.EndTime;
                // A leading opening tag without its closer gets one added on each matching line,
                // so "<i>Hello" becomes "<i>Hello</i>". The reverse case turns "Hello</i>" into
                // "<i>Hello</i>".
                if (result[0] == '<' && result[result.Length - 1] != '>')
                    result = Regex.Replace(result, @"(?mi)^<([^/]+?)>(.+?[^>])$", "<$1>$2</$1>");
                if (result[0] != '<' && result[result.Length - 1] == '>')
                    result = Regex.Replace(result, @"(?mi)^([^<].+?)</(.+?)>$", "<$2>$1</$2>");
                sub.Content = result;
                return sub;
            }
            // Null means no line of the requested language was found, and Subtitle.Extract drops
            // such entries.
            return null;
        }

        public int CharCount
        {
            get { return Content.Length; }
        }


        public override int GetHashCode()
        {
            // The hash comes from the rendered text, so it changes whenever ID, times or content
            // change. Every entry that renders as empty shares one hash.
            return ToString().GetHashCode();
        }

    }
}
