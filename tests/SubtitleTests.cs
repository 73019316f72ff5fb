/*
 * Tests reading and writing SRT subtitles: parsing entries with or without index lines, dropping
 * entries that run backwards in time, merging and retiming on save, pulling one language out of
 * bilingual entries, and choosing a text encoding from a byte-order mark.
 */
using System;
using System.IO;
using System.Text;
using SubTool.Plugin;
using Xunit;

namespace SubTool.Tests
{
    public class SubtitleTests
    {
        /// <summary>
        /// The prefixed U+FEFF becomes the UTF-8 byte-order mark EF BB BF, which
        /// GetEncodingReadsByteOrderMarksAndRewinds shows is read as UTF-8.
        /// </summary>
        private static Subtitle Parse(string text)
        {
            Subtitle subtitle = new Subtitle();
            subtitle.LoadFromStream(new MemoryStream(Encoding.UTF8.GetBytes("\uFEFF" + text)));
            return subtitle;
        }

        [Fact]
        public void OpenAndSaveMergesSplitsRenumbersAndWritesBothEncodings()
        {
            string file = Path.GetTempFileName();
            // Entries 1 and 2 differ only in the case of "Hello" and are 10 ms apart, and entry 7
            // starts at 2.800, before entry 2 ends at 3.000.
            File.WriteAllText(file,
                "1\r\n00:00:01,000 --> 00:00:02,000\r\nHello\r\n你好\r\n\r\n" +
                "2\r\n00:00:02,010 --> 00:00:03,000\r\nhello\r\n你好\r\n\r\n" +
                "7\r\n00:00:02,800 --> 00:00:04,000\r\nWorld\r\n世界\r\n", Encoding.UTF8);
            Subtitle subtitle = new Subtitle();
            subtitle.LoadFromFile(file);

            // As btnSave_Click: Sort before the plugins, ReSort after them, then save.
            subtitle.Sort();
            subtitle.ReSort();
            subtitle.SaveToFile(file, true);
            Subtitle reloaded = new Subtitle();
            reloaded.LoadFromFile(file);

            // Expected after the save: entries 1 and 2 merged under the first one's text, IDs
            // renumbered 1 and 2, and the 2.800–3.000 overlap split at 2.900, with the first entry
            // ending 1 ms before it.
            Assert.Equal(2, reloaded.Count);
            Assert.Equal(new[] { 1, 2 }, new[] { reloaded[0].ID, reloaded[1].ID });
            Assert.Equal("Hello\r\n你好", reloaded[0].Content);
            Assert.Equal(TimeSpan.Parse("00:00:01.000"), reloaded[0].BeginTime);
            Assert.Equal(TimeSpan.Parse("00:00:02.899"), reloaded[0].EndTime);
            Assert.Equal(TimeSpan.Parse("00:00:02.900"), reloaded[1].BeginTime);
            Assert.Equal("World\r\n世界", reloaded[1].Content);

            // Saving with false is expected to write exactly the gb2312 bytes of the text, so with
            // no byte-order mark in front.
            subtitle.SaveToFile(file, false);
            Assert.Equal(Encoding.GetEncoding("gb2312").GetBytes(reloaded.ToString()), File.ReadAllBytes(file));
            File.Delete(file);
        }

        [Fact]
        public void ExtractSplitsABilingualSubtitleIntoItsHalves()
        {
            Subtitle subtitle = Parse(
                "1\r\n00:00:01,000 --> 00:00:02,000\r\nHello\r\n你好\r\n\r\n" +
                "2\r\n00:00:03,000 --> 00:00:04,000\r\nBye\r\n");

            // As btnExtractSubtitle_Click: En_Chs for .chs.srt, En for .eng.srt.
            Subtitle chs = subtitle.Extract(Language.En_Chs);
            Subtitle eng = subtitle.Extract(Language.En);

            Assert.Single(chs);
            Assert.Equal("你好", chs[0].Content);
            Assert.Equal(1, chs[0].ID);
            Assert.Equal(new[] { "Hello", "Bye" }, new[] { eng[0].Content, eng[1].Content });
        }

        [Fact]
        public void TimingLinesWithoutAnIndexAreNumberedByTheirCount()
        {
            // With no index lines, the entries are expected to be numbered 1 and 2 in order, and a
            // two-line text stays joined by CRLF.
            Subtitle subtitle = Parse(
                "00:00:01,000 --> 00:00:02,000\r\nA\r\nsecond line\r\n\r\n" +
                "00:00:03,000 --> 00:00:04,000\r\nB\r\n");

            Assert.Equal(new[] { 1, 2 }, new[] { subtitle[0].ID, subtitle[1].ID });
            Assert.Equal("A\r\nsecond line", subtitle[0].Content);
            Assert.Equal("B", subtitle[1].Content);
        }

        [Fact]
        public void EntriesEndingBeforeTheyBeginAreDropped()
        {
            // The first entry ends at 4.000, before it begins at 5.000.
            Subtitle subtitle = Parse(
                "1\r\n00:00:05,000 --> 00:00:04,000\r\nBackwards\r\n\r\n" +
                "2\r\n00:00:06,000 --> 00:00:07,000\r\nForwards\r\n");

            Assert.Single(subtitle);
            Assert.Equal("Forwards", subtitle[0].Content);
        }

        [Theory]
        [InlineData(new byte[] { 0xFE, 0xFF, 0, 0x41 }, "utf-16BE")]
        [InlineData(new byte[] { 0xFF, 0xFE, 0x41, 0 }, "utf-16")]
        [InlineData(new byte[] { 0xFF, 0xFE, 0xFF, 0 }, "gb2312")]
        [InlineData(new byte[] { 0xEF, 0xBB, 0xBF, 0x41 }, "utf-8")]
        [InlineData(new byte[] { 0x41, 0x42 }, "gb2312")]
        [InlineData(new byte[] { 0xFE }, "gb2312")]
        public void GetEncodingReadsByteOrderMarksAndRewinds(byte[] bytes, string expected)
        {
            MemoryStream stream = new MemoryStream(bytes);
            // Starting at the end of the stream shows that GetEncoding seeks back to read the
            // mark.
            stream.Position = bytes.Length;

            Encoding encoding = Utils.GetEncoding(stream, Encoding.GetEncoding("gb2312"));

            Assert.Equal(expected, encoding.WebName, true);
            // Streams of two bytes or more are expected to be rewound to 0, including those with
            // no mark, while a one-byte stream stays at its end.
            Assert.Equal(bytes.Length < 2 ? bytes.Length : 0, stream.Position);
        }
    }
}
