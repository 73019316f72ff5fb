/*
 * Checks that two converters built over one dictionary file turn traditional Chinese characters
 * into simplified ones and back again, and leave the text alone when the subtitle's language is
 * English. Both converters share one HZHelper and are expected to report the same Group.
 */
using System.Collections.Generic;
using System.IO;
using SubTool.Plugin;
using Xunit;

namespace SubTool.Tests
{
    public class ChineseTests
    {
        [Fact]
        public void ShippedDictionaryConvertsChineseTextBothWays()
        {
            // As PluginManager.LoadPlugins builds the two converters from DICT.TXT, here while
            // another reader holds the file open, as for a file that cannot be written.
            string dictFile = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "DICT.TXT");
            HZHelper hz;
            // The open FileStream shares the file for reading only, so the load succeeds only if
            // HZHelper opens DICT.TXT without asking for write access.
            using (new FileStream(dictFile, FileMode.Open, FileAccess.Read, FileShare.Read))
                hz = new HZHelper(dictFile, true);
            IPlugin toChs = new GBKPlugin(hz, Chinese.Chs);
            IPlugin toCht = new GBKPlugin(hz, Chinese.Cht);
            Sub sub = new Sub(1);
            sub.Content = "Hello\r\n這是電腦";
            List<ISub> subtitle = new List<ISub> { sub };

            // Language.En is expected to leave the content unchanged; En_Chs, the same value as
            // Chinese, turns the conversion on.
            toChs.Apply(subtitle, Language.En);
            Assert.Equal("Hello\r\n這是電腦", sub.Content);
            toChs.Apply(subtitle, Language.En_Chs);
            Assert.Equal("Hello\r\n这是电脑", sub.Content);
            toCht.Apply(subtitle, Language.En_Chs);
            Assert.Equal("Hello\r\n這是電腦", sub.Content);
            Assert.Equal(toChs.Group, toCht.Group);
        }
    }
}
