// Stand-in for the Nini.Config INI library, which no registry here serves: only the members that
// SubTool calls, written from those calls. A line "[name]" starts a section and "key = value"
// sets a key; a value is cut at ';', trimmed and loses its surrounding double quotes.
namespace Nini.Config
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    public interface IConfig
    {
        string GetString(string key, string defaultValue);
        bool GetBoolean(string key, bool defaultValue);
        void Set(string key, object value);
        string[] GetKeys();
    }

    /// <summary>
    /// Words that GetBoolean reads as true or false, beside True and False.
    /// </summary>
    public class AliasText
    {
        private Dictionary<string, bool> booleans = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

        public void AddAlias(string alias, bool value)
        {
            booleans[alias] = value;
        }

        internal bool GetBoolean(string text)
        {
            bool value;
            if (booleans.TryGetValue(text, out value) || bool.TryParse(text, out value))
                return value;
            throw new ArgumentException("Not a boolean value: " + text);
        }
    }

    public class ConfigCollection : List<IConfig>
    {
        private IniConfigSource source;

        internal ConfigCollection(IniConfigSource source)
        {
            this.source = source;
        }

        /// <summary>
        /// The section of that name, or null.
        /// </summary>
        public IConfig this[string name]
        {
            get { return Find(delegate(IConfig config) { return source.SameName(((IniConfig)config).Name, name); }); }
        }
    }

    internal class IniConfig : IConfig
    {
        private IniConfigSource source;
        private List<string> keys = new List<string>();
        private List<string> values = new List<string>();
        internal string Name;

        internal IniConfig(IniConfigSource source, string name)
        {
            this.source = source;
            Name = name;
        }

        private int IndexOf(string key)
        {
            return keys.FindIndex(delegate(string k) { return source.SameName(k, key); });
        }

        public string GetString(string key, string defaultValue)
        {
            int i = IndexOf(key);
            return i < 0 ? defaultValue : values[i];
        }

        public bool GetBoolean(string key, bool defaultValue)
        {
            int i = IndexOf(key);
            return i < 0 ? defaultValue : source.Alias.GetBoolean(values[i]);
        }

        public void Set(string key, object value)
        {
            int i = IndexOf(key);
            if (i < 0)
            {
                keys.Add(key);
                values.Add(value.ToString());
            }
            else
                values[i] = value.ToString();
            if (source.AutoSave)
                source.Save();
        }

        /// <summary>
        /// The keys in file order.
        /// </summary>
        public string[] GetKeys()
        {
            return keys.ToArray();
        }

        internal void Write(StringBuilder text)
        {
            text.AppendLine("[" + Name + "]");
            for (int i = 0; i < keys.Count; i++)
                text.AppendLine(keys[i] + " = " + values[i]);
            text.AppendLine();
        }
    }

    public class IniConfigSource
    {
        private ConfigCollection configs;
        private AliasText alias = new AliasText();
        private string savePath;

        public IniConfigSource(string filePath)
        {
            savePath = filePath;
            configs = new ConfigCollection(this);
            CaseSensitive = true;
            Reload();
        }

        /// <summary>
        /// When false, section names and keys match in any case.
        /// </summary>
        public bool CaseSensitive { get; set; }

        /// <summary>
        /// When true, every Set writes the file.
        /// </summary>
        public bool AutoSave { get; set; }

        public AliasText Alias
        {
            get { return alias; }
        }

        public ConfigCollection Configs
        {
            get { return configs; }
        }

        public string SavePath
        {
            get { return savePath; }
        }

        internal bool SameName(string a, string b)
        {
            return string.Equals(a, b, CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
        }

        public IConfig AddConfig(string name)
        {
            IniConfig config = new IniConfig(this, name);
            configs.Add(config);
            return config;
        }

        /// <summary>
        /// Reads the file again, in place of what was read or set before.
        /// </summary>
        public void Reload()
        {
            configs.Clear();
            IConfig config = null;
            foreach (string fileLine in File.ReadAllLines(savePath))
            {
                string line = fileLine.Trim();
                int equals = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    string name = line.Substring(1, line.Length - 2).Trim();
                    config = configs[name] ?? AddConfig(name);
                }
                else if (config != null && equals > 0 && !line.StartsWith(";"))
                {
                    string value = line.Substring(equals + 1);
                    int comment = value.IndexOf(';');
                    if (comment >= 0)
                        value = value.Substring(0, comment);
                    value = value.Trim();
                    if (value.Length > 1 && value.StartsWith("\"") && value.EndsWith("\""))
                        value = value.Substring(1, value.Length - 2);
                    config.Set(line.Substring(0, equals).Trim(), value);
                }
            }
        }

        public void Save()
        {
            StringBuilder text = new StringBuilder();
            foreach (IniConfig config in configs)
                config.Write(text);
            File.WriteAllText(savePath, text.ToString());
        }
    }
}
