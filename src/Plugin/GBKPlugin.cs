/*
 * Wraps HZHelper as a built-in plugin that converts subtitle text between Chinese scripts in one
 * fixed direction. The direction is set by the Chinese value given to the constructor, and Name,
 * Comment and CLSID follow it.
 */
namespace SubTool.Plugin
{
	using System;
	using System.Collections.Generic;
	using System.Text.RegularExpressions;
	public sealed class GBKPlugin : IPlugin
	{
		private Chinese chinese;
		private HZHelper hz;

		public GBKPlugin(HZHelper _hz, Chinese convertTo)
		{
			this.chinese = convertTo;
			this.hz = _hz;
		}

		#region IPlugin 成员

		public string Name
		{
			get
			{
				if (chinese == Chinese.Chs)
					return "CHT2CHS";
				else
					return "CHS2CHT";
			}
		}

		public string Author
		{
			get { return "Velroto@cnblog"; }
		}

		public string Version
		{
			get { return "1.00"; }
		}

		public string Comment
		{
			get
			{
				if (chinese == Chinese.Chs)
					return "繁体转换为简体";
				else
					return "简体转换为繁体";
			}
		}

		public Guid CLSID
		{
			get
			{
				if (chinese == Chinese.Chs)
					return new Guid("{545f2b88-b5b8-43de-1111-e75646a18230}");
				else
					return new Guid("{545f2b88-b5b8-43de-1111-e75646a18240}");
			}
		}

		public string FileName
		{
			get { return "VirtualFile"; }
		}

		public string[] Depend
		{
			get { return new string[] { }; }
		}

		public string Group
		{
			// Both directions return the same Author, so the two instances share one group.
			get { return this.Author.GetHashCode().ToString(); }
		}

		public void Apply(List<ISub> subtitle, Language language)
		{
			// Lists marked with any other language pass through unchanged.
			if (language == Language.Chinese)
			{
				foreach (ISub sub in subtitle)
				{
					// Cht names the target script, so text goes through Chs2Cht; Chs runs the
					// reverse conversion.
					if (chinese == Chinese.Cht)
						sub.Content = hz.Chs2Cht(sub.Content);
					else
						sub.Content = hz.Cht2Chs(sub.Content);
				}
			}
		}

		#endregion
	}
}
