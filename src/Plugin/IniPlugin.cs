/*
 * Loads a text-replacement plugin from an INI file and applies its rules to subtitles. Load reads
 * plugin details from the General section and rules from three code sections into Code entries,
 * each a regex pattern and replacement tagged with a language. Apply then runs every matching rule
 * over each subtitle's text in list order. Load keeps the parsed source and the file's write time,
 * so a later call re-reads only after the file changes. Every property reads from that source, so
 * a load must succeed before any getter is used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Nini.Config;

namespace SubTool.Plugin
{
    /// <summary>
    /// One replacement rule: SrcString is a regular-expression pattern and DestString its
    /// replacement. It applies when language is Both or matches the language passed to Apply.
    /// </summary>
    public struct Code
    {
        public string SrcString;
        public string DestString;
        public Language language;
        public Code(string str, Language lang)
        {
            // Placeholders are expanded before splitting, so "(SPACE)x(DIV)(EMPTY)" becomes "
            // x(DIV)" and yields the pattern " x" with an empty replacement.
            str = str.Replace("(EMPTY)", "").Replace("(SPACE)", " ").Replace("(QUOTE)", "\"").Replace("(SEMICOLON)", ";");
            string[] arr = Regex.Split(str, @"[(]DIV[)]");
            // Anything other than exactly one (DIV) leaves both strings empty, and Load then
            // discards the rule.
            if (arr.Length == 2)
            {
                SrcString = arr[0];
                DestString = arr[1];
            }
            else
            {
                SrcString = "";
                DestString = "";
            }
            language = lang;
        }
    }

    /// <summary>
    /// 默认的插件类
    /// </summary>
    public sealed class IniPlugin : IPlugin
    {
        private const string GeneralSection = "General";
        private const string CodeSection = "Code";
        private const string ChsCodeSection = "ChsCode";
        private const string EngCodeSection = "EngCode";

        #region 构造函数 析构函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public IniPlugin() { }
        
        public IniPlugin(string pluginName)
        {
            Load(pluginName);
        }

        public void Load(string pluginName)
        {
            // A missing file is ignored, and the rules loaded earlier stay in effect.
            if (File.Exists(pluginName))
            {
                FileInfo info = new FileInfo(pluginName);
                // lastWriteTime starts at DateTime.MinValue, so the first call always reads the
                // file. Later calls skip all work while the write time is unchanged.
                if (info.LastWriteTime != lastWriteTime)
                {
                    lastWriteTime = info.LastWriteTime;
                    try
                    {
                        if (source == null)
                        {
                            source = new IniConfigSource(pluginName);
                            // Section and key names match regardless of case, and the sections
                            // added below are not saved back to the file.
                            source.CaseSensitive = false;
                            source.AutoSave = false;
                        }
                        else
                        {
                            source.Reload();
                        }
                    }
                    catch
                    {
                        // A failed read is tried again at the next Load. On the first load there
                        // is nothing to keep, so the error goes to the caller.
                        lastWriteTime = DateTime.MinValue;
                        if (source == null)
                            throw;
                    }
                    // General and the three code sections are added when absent, so the property
                    // getters and the rule loops always find a section.
                    if (source.Configs[GeneralSection] == null)
                    {
                        source.AddConfig(GeneralSection);
                    }
                    if (source.Configs[CodeSection] == null)
                    {
                        source.AddConfig(CodeSection);
                    }
                    if (source.Configs[ChsCodeSection] == null)
                    {
                        source.AddConfig(ChsCodeSection);
                    }
                    if (source.Configs[EngCodeSection] == null)
                    {
                        source.AddConfig(EngCodeSection);
                    }
                    // The list is reused and emptied, so a reload replaces the earlier rules
                    // instead of adding to them.
                    if (codeList == null)
                        codeList = new List<Code>();
                    else
                        codeList.Clear();

                    // Rules are appended section by section: Code, then ChsCode, then EngCode.
                    // Apply runs them in that order, so a shared rule sees the text before any
                    // language-specific one.
                    IConfig entry = source.Configs[CodeSection];
                    foreach (string key in entry.GetKeys())
                    {
                        string str = entry.GetString(key, "");
                        // Empty values, and values that parse to an empty pattern, are skipped.
                        if (str.Length > 0)
                        {
                            Code code = new Code(str, Language.Both);
                            if (code.SrcString.Length > 0)
                                codeList.Add(code);
                        }
                    }

                    entry = source.Configs[ChsCodeSection];
                    foreach (string key in entry.GetKeys())
                    {
                        string str = entry.GetString(key, "");
                        if (str.Length > 0)
                        {
                            Code code = new Code(str, Language.Chinese);
                            if (code.SrcString.Length > 0)
                                codeList.Add(code);
                        }
                    }

                    entry = source.Configs[EngCodeSection];
                    foreach (string key in entry.GetKeys())
                    {
                        string str = entry.GetString(key, "");
                        if (str.Length > 0)
                        {
                            Code code = new Code(str, Language.English);
                            if (code.SrcString.Length > 0)
                                codeList.Add(code);
                        }
                    }
                    // Dependency names are separated by '|'. An absent Depend entry yields an
                    // array holding one empty string, not an empty array.
                    depend = source.Configs[GeneralSection].GetString("Depend", "").Split(new char[] { '|' });
                    group = source.Configs[GeneralSection].GetString("Group", "");
                }
            }
        }

        #endregion

        #region IPlugin 成员

        public bool IsValidPlugin
        {
            get
            {
                // A plugin is valid only with a non-empty Name and Comment and a CLSID that parses
                // to a non-empty Guid.
                return Name.Length > 0 && Comment.Length > 0 && CLSID != Guid.Empty;
            }
        }

        public string Name
        {
            get
            {
                return source.Configs[GeneralSection].GetString("Name", "");
            }
        }

        public string Author
        {
            get
            {
                return source.Configs[GeneralSection].GetString("Author", "Unknown");
            }
        }

        public string Version
        {
            get
            {
                return source.Configs[GeneralSection].GetString("Version", "1.00");
            }
        }

        public string Comment
        {
            get
            {
                return source.Configs[GeneralSection].GetString("Comment", "");
            }
        }

        public Guid CLSID
        {
            get
            {
                Guid guid = Guid.Empty;
                string tmpStr = source.Configs[GeneralSection].GetString("CLSID", "");
                // A malformed CLSID string reads as Guid.Empty instead of throwing, which makes
                // IsValidPlugin false.
                try
                {
                    if (tmpStr != "")
                        guid = new Guid(tmpStr);
                }
                catch { }
                return guid;
            }
        }

        // 插件对应的文件名
        public string FileName
        {

            get
            {
                return Path.GetFileName(source.SavePath);
            }
        }

        public string[] Depend
        {
            get { return depend; }
        }

        public string Group
        {
            get
            {
                return group;
            }
        }

        public void Apply(List<ISub> subtitle, Language language)
        {
            string str;
            foreach (ISub sub in subtitle)
            {
                str = sub.Content;
                // Each applicable rule works on the output of the one before it. For example, the
                // pattern \s+ with a single-space replacement turns "a   b" into "a b", and later
                // rules see that text.
                foreach (Code code in codeList)
                {
                    try
                    {
                        if (code.language == Language.Both || code.language == language)
                            str = Regex.Replace(str, code.SrcString, code.DestString);
                    }
                    catch (Exception ex)
                    {
                        // A bad pattern or replacement surfaces as EPluginApplyError carrying this
                        // plugin and the failing rule. Subtitles processed before it keep their
                        // new text.
                        throw new EPluginApplyError(this, code, ex);
                    }
                }
                // The result is trimmed even when no rule matched, so leading and trailing
                // whitespace is always removed.
                sub.Content = str.Trim();
            }
        }

        #endregion

        #region 插件文件
        public const string Extension = ".spi";
        #endregion

        #region 属性

        private DateTime lastWriteTime = DateTime.MinValue;

        private IniConfigSource source = null;
        private List<Code> codeList = null;
        private string[] depend = null;
        private string group;
        #endregion
    }
}
