/*
 * Tests how plugins are loaded, applied and ordered. Rule files (.spi INI files with [General],
 * [Code], [ChsCode] and [EngCode] sections) go through IniPlugin, C# source (.csp) through
 * CodeDomHelper, and ordering through PluginList.Sort. The helpers write each file into a fresh
 * folder so that tests can reuse a name such as rules.spi.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using SubTool.Plugin;
using Xunit;

namespace SubTool.Tests
{
    public class PluginTests
    {
        /// <summary>
        /// A new GUID-named folder per call keeps two files of the same name from overwriting each
        /// other.
        /// </summary>
        private static string WriteFile(string name, string text)
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, name);
            File.WriteAllText(file, text);
            return file;
        }

        /// <summary>
        /// Holds the General keys that FileWithoutNameCommentOrClsidIsNotAPlugin shows a valid file
        /// needs: a Comment and a CLSID that parses as a GUID.
        /// </summary>
        private const string Tidy = "Name = Tidy\r\nComment = 整理\r\nCLSID = {3f2504e0-4f89-11d3-9a0c-0305e82c3301}";

        /// <summary>
        /// An empty chsCode or engCode still writes that section header, only with no keys under
        /// it.
        /// </summary>
        private static string SpiFile(string general, string code, string chsCode = "", string engCode = "")
        {
            return WriteFile("rules.spi", "[General]\r\n" + general + "\r\n[Code]\r\n" + code +
                "\r\n[ChsCode]\r\n" + chsCode + "\r\n[EngCode]\r\n" + engCode + "\r\n");
        }

        private static IniPlugin Spi(string code, string chsCode = "", string engCode = "")
        {
            return new IniPlugin(SpiFile(Tidy, code, chsCode, engCode));
        }

        private static IniPlugin General(string general)
        {
            return new IniPlugin(SpiFile(general, ""));
        }

        private static List<ISub> OneEntry(string content)
        {
            Sub sub = new Sub(1);
            sub.Content = content;
            return new List<ISub> { sub };
        }

        [Fact]
        public void SpiRuleFileIsListedOnceAndApplied()
        {
            // As PluginManager.LoadIniPlugin: listed when valid and its CLSID is new.
            PluginList list = new PluginList();
            // A rule value is "pattern(DIV)replacement". Under En_Chs, "The  colour" loses its
            // double space through the [Code] rule and "，" becomes ", " through [ChsCode], while
            // the [EngCode] rule colour→color does not run, giving "The colour\r\n你好, 世界".
            IniPlugin plugin = Spi("1 = [ ]{2,}(DIV)(SPACE)", "1 = ，(DIV),(SPACE)", "1 = colour(DIV)color");
            Assert.True(plugin.IsValidPlugin);
            Assert.False(list.Exists(plugin));
            list.Add(plugin);
            // Spi("") is another object read from another file, but with the same Name and CLSID,
            // and Exists is expected to find it already listed.
            Assert.True(list.Exists(Spi("")));

            List<ISub> subtitle = OneEntry("The  colour\r\n你好，世界");
            plugin.Apply(subtitle, Language.En_Chs);
            Assert.Equal("The colour\r\n你好, 世界", subtitle[0].Content);
        }

        [Fact]
        public void CspSourceIsCompiledAndApplied()
        {
            string file = WriteFile("Upper.csp",
                "using System; using System.Collections.Generic; using SubTool.Plugin;\r\n" +
                "public class Upper : IPlugin {\r\n" +
                " public string Name { get { return \"Upper\"; } } public string Author { get { return \"\"; } }\r\n" +
                " public string Version { get { return \"1.00\"; } } public string Comment { get { return \"大写\"; } }\r\n" +
                " public Guid CLSID { get { return Guid.NewGuid(); } } public string FileName { get { return \"Upper.csp\"; } }\r\n" +
                " public string[] Depend { get { return new string[0]; } } public string Group { get { return \"\"; } }\r\n" +
                " public void Apply(List<ISub> subtitle, Language language) { foreach (ISub sub in subtitle) sub.Content = sub.Content.ToUpper(); }\r\n" +
                "}\r\n");

            // As PluginManager.LoadCodeDomPlugin and LoadDllPlugin(Assembly).
            Assembly assembly = CodeDomHelper.CompileFromFile(file);
            // GetInterface matches the full interface name; Array.Find gives null if no type
            // implements IPlugin, and CreateInstance would then throw.
            Type type = Array.Find(assembly.GetTypes(), t => t.GetInterface(typeof(IPlugin).ToString()) != null);
            IPlugin plugin = (IPlugin)Activator.CreateInstance(type);
            List<ISub> subtitle = OneEntry("hello");
            plugin.Apply(subtitle, Language.En);

            Assert.Equal("HELLO", subtitle[0].Content);
        }

        [Fact]
        public void CspSourceThatDoesNotCompileReportsTheCompilerErrors()
        {
            string file = WriteFile("Bad.csp", "public class Bad : { }");

            // A compile failure is expected to arrive as an ApplicationException whose message
            // holds the file path and the compiler's error text.
            ApplicationException e = Assert.Throws<ApplicationException>(() => CodeDomHelper.CompileFromFile(file));

            Assert.Contains(file, e.Message);
            Assert.Contains("error", e.Message);
        }

        [Theory]
        [InlineData(Language.En_Chs, "[all]x[chs]")]
        [InlineData(Language.En, "[all]x[eng]")]
        public void RuleSectionsApplyByTheSubtitlesLanguage(Language language, string expected)
        {
            // The [Code] rule puts "[all]" at the start for any language, and only the section for
            // the subtitle's language adds its tag at the end. For En_Chs, "x" becomes
            // "[all]x[chs]".
            IniPlugin plugin = Spi("1 = ^(DIV)[all]", "1 = $(DIV)[chs]", "1 = $(DIV)[eng]");
            List<ISub> subtitle = OneEntry("x");

            plugin.Apply(subtitle, language);

            Assert.Equal(expected, subtitle[0].Content);
        }

        [Fact]
        public void RuleEscapesStandForWhatAValueCannotHold()
        {
            // The INI reader cuts a value at ';', trims it and strips surrounding quotes, so the
            // escapes stand for those characters. Rule 1 removes the three characters space,
            // quote, semicolon, rule 2 has no (DIV) and is expected to be skipped without error,
            // and rule 3 maps b to B. So "a \";b" becomes "ab", then "aB".
            IniPlugin plugin = Spi("1 = (SPACE)(QUOTE)(SEMICOLON)(DIV)(EMPTY)\r\n2 = no divider\r\n3 = b(DIV)B");
            List<ISub> subtitle = OneEntry("a \";b");

            plugin.Apply(subtitle, Language.En);

            Assert.Equal("aB", subtitle[0].Content);
        }

        [Fact]
        public void BadPatternStopsWithAnErrorNamingFileAndRule()
        {
            // "([" is not a valid regular expression, so building the pattern fails, and Apply is
            // expected to turn that into EPluginApplyError with "file: pattern => replacement" at
            // the start of the message.
            IniPlugin plugin = Spi("1 = ([(DIV)x");

            EPluginApplyError e = Assert.Throws<EPluginApplyError>(() => plugin.Apply(OneEntry("x"), Language.En));

            Assert.StartsWith("rules.spi: ([ => x", e.Message);
        }

        [Fact]
        public void FileWithoutChsCodeOrEngCodeLoads()
        {
            // Only [General] and [Code] are present; the [Code] rule is still expected to apply
            // under En_Chs.
            IniPlugin plugin = new IniPlugin(WriteFile("rules.spi", "[General]\r\n" + Tidy + "\r\n[Code]\r\n1 = a(DIV)b\r\n"));
            List<ISub> subtitle = OneEntry("a");

            plugin.Apply(subtitle, Language.En_Chs);

            Assert.True(plugin.IsValidPlugin);
            Assert.Equal("b", subtitle[0].Content);
        }

        [Fact]
        public void FileWithoutNameCommentOrClsidIsNotAPlugin()
        {
            // Each file lacks one requirement: first the CLSID, then the Comment, then a CLSID
            // that parses.
            Assert.False(General("Name = Tidy\r\nComment = 整理").IsValidPlugin);
            Assert.False(General("Name = Tidy\r\nCLSID = {3f2504e0-4f89-11d3-9a0c-0305e82c3301}").IsValidPlugin);
            Assert.False(General("Name = Tidy\r\nComment = 整理\r\nCLSID = not a guid").IsValidPlugin);
        }

        [Fact]
        public void EditedFileIsReloaded()
        {
            string file = SpiFile(Tidy, "1 = a(DIV)b");
            IniPlugin plugin = new IniPlugin(file);
            File.WriteAllText(file, File.ReadAllText(file).Replace("整理", "清理").Replace("a(DIV)b", "a(DIV)c"));
            File.SetLastWriteTime(file, DateTime.Now.AddMinutes(1));

            // As PluginManager.OnPluginChange.
            plugin.Load(file);
            List<ISub> subtitle = OneEntry("a");
            plugin.Apply(subtitle, Language.En);

            Assert.Equal("清理", plugin.Comment);
            Assert.Equal("c", subtitle[0].Content);
        }

        [Fact]
        public void ListIsOrderedByDependThenCommentThenVersion()
        {
            IniPlugin first = General("Name = First\r\nComment = b");
            IniPlugin second = General("Name = Second\r\nComment = a\r\nDepend = Other|First");
            IniPlugin older = General("Name = Older\r\nComment = a\r\nVersion = 1.00");
            IniPlugin newer = General("Name = Newer\r\nComment = a\r\nVersion = 2.00");
            // Each list starts in the reverse of the expected order, so a Sort that changed
            // nothing would fail. Depend holds names separated by '|'; "Other" names no listed
            // plugin.
            PluginList byDepend = new PluginList { second, first };
            PluginList byVersion = new PluginList { newer, older };

            // As PluginManager.LoadPlugins sorts after the folder scan, by a copy of the list.
            byDepend.Sort(new PluginList { second, first });
            byVersion.Sort(new PluginList { newer, older });

            // First precedes Second because Second depends on it, although Second's Comment "a"
            // sorts before "b". Older precedes Newer because their Comments tie and Version 1.00
            // sorts before 2.00.
            Assert.Equal(new IPlugin[] { first, second }, byDepend);
            Assert.Equal(new IPlugin[] { older, newer }, byVersion);

            // A dependency whose Comment sorts last still comes before its dependent.
            IniPlugin a = General("Name = A\r\nComment = z");
            IniPlugin b = General("Name = B\r\nComment = m");
            IniPlugin c = General("Name = C\r\nComment = a\r\nDepend = A");
            // Sorted by Comment alone, the order would be c (a), b (m), a (z); the test requires
            // only that a comes before c.
            PluginList chain = new PluginList { a, b, c };
            chain.Sort(new PluginList { a, b, c });
            Assert.True(chain.IndexOf(a) < chain.IndexOf(c));
        }
    }
}
