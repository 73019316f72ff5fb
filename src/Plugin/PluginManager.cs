using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace SubTool.Plugin
{
	public sealed class PluginManager
	{
		private FileSystemWatcher watcher;
		private IPluginListUI ui;
		private bool useInternalPlugin;
		private bool busy;
		
		// 占用标志，复杂代码如果支持异步执行，可设置此标志避免冲突
		public bool Busy
		{
			get { return busy; }
			set { busy = value; }
		}
		
		private PluginList pluginList;
		private HZHelper hz;
		
		public PluginManager(IPluginListUI plui, bool _useInternalPlugin)
		{
			// 若插件设置界面存在，则更新其ListView
			ui = plui;
			// 是否启用内置的插件
			useInternalPlugin = _useInternalPlugin;
			// 插件列表对象
			pluginList = new PluginList();
			
			if(Directory.Exists(PluginDir)) {
				watcher = new FileSystemWatcher ();
				watcher.IncludeSubdirectories = false;
				watcher.Path = PluginDir;
	 			watcher.Filter = "*.*";
				watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite;
				// A rename is handled as a removal plus a new file; removing first keeps the renamed
				// plugin, with its same CLSID, from being rejected as a duplicate of its old entry.
				watcher.Renamed += new RenamedEventHandler(
					delegate(object source, RenamedEventArgs e)
				{
					OnPluginRemove(e.OldFullPath);
					OnPluginNew(e.FullPath);
				});
				watcher.Changed += new FileSystemEventHandler(
					delegate(object source, FileSystemEventArgs e)
				{
					OnPluginChange(e.FullPath);
				});
				watcher.Created += new FileSystemEventHandler(
					delegate(object source, FileSystemEventArgs e)
				{
					OnPluginNew(e.FullPath);
				});
				watcher.Deleted += new FileSystemEventHandler(
					delegate(object source, FileSystemEventArgs e)
				{
					OnPluginRemove(e.FullPath);
				});
				// When ui is a form, events are raised one after another on its thread, so the last
				// event of a save reads the written file.
				watcher.SynchronizingObject = plui as System.ComponentModel.ISynchronizeInvoke;
				watcher.EnableRaisingEvents = true;
			}
		}
		
		// 根据文件名求插件和索引
		private IPlugin getPluginByFileName(String fileName, out int index) {
			index = -1;
			for(int i=0; i<pluginList.Count; i++) {
				// Plugins are matched by bare file name, ignoring case, since watcher paths are
				// full paths.
				if(String.Compare(pluginList[i].FileName, Path.GetFileName(fileName), true)==0) {
					index = i;
					return pluginList[i];
				}
			}
			return null;
		}
		
		// 响应插件修改事件
		private void OnPluginChange(string fileName)
		{
			// Events that arrive while Busy is set, which only an error box opened meanwhile
			// lets through, are dropped, not queued.
			if(!Busy) {
				Busy = true;
				try {
					if(String.Compare(Path.GetExtension(fileName), IniPlugin.Extension, true)==0) {
						int n;
						IniPlugin p = getPluginByFileName(fileName, out n) as IniPlugin;
						if(p != null) {
							// 重载该插件并更新ListView
							p.Load(fileName);
							// The index n comes from the list before reload and is only valid
							// while the list and the ListView stay in the same order.
							ui.ReloadPlugin(n);
						} else if(LoadPlugin(fileName)) {
							// A file still empty when it was created is added at its first write.
							ui.LoadPlugin(pluginList[pluginList.Count-1]);
						}
					}
				} finally {
					Busy = false;
				}
			}
		}
		
		// 响应插件新增事件
		private void OnPluginNew(string fileName)
		{
			if(!Busy) {
				Busy = true;
				try {
					if(LoadPlugin(fileName)) {
						// 将新插件添加到ListView并排序
						ui.LoadPlugin(pluginList[pluginList.Count-1]);
					}
				} finally {
					Busy = false;
				}
			}
		}
		
		// 响应插件移除事件
		private void OnPluginRemove(string fileName)
		{
			if(!Busy) {
				Busy = true;
				try {
					int n;
					IPlugin p = getPluginByFileName(fileName, out n);
					if(p != null) {
						// The ListView row is removed by index before the list changes, while n
						// still points at the same plugin.
						ui.UnloadPlugin(n);
						pluginList.Remove(p);
					}
				} finally {
					Busy = false;
				}
			}
		}
		
		public PluginList PluginList
		{
			get { return pluginList; }
		}
		
		// 插件目录
		private string PluginDir
		{
			get { return Path.Combine(Application.StartupPath, "Plugins"); }
		}
		
		private bool LoadPlugin(string fileName)
		{
			// The watcher path goes through the same extension dispatch as the startup scan.
			return LoadPlugin(fileName, Path.GetExtension(fileName));
		}
		
		private bool LoadPlugin(string fileName, string extension)
		{
			try {
				if(String.Compare(extension, IniPlugin.Extension, true)==0) {
					return LoadIniPlugin(fileName);
				} else if(String.Compare(extension, ".dll", true)==0) {
					return LoadDllPlugin(fileName);
				} else if(CodeDomHelper.GetCodeLanguage(fileName)!=CodeLanguage.Unknown) {
					return LoadCodeDomPlugin(fileName);
				}
			} catch(Exception e) {
				// Any load failure is shown and counted as not loaded, so one bad file does not
				// stop the folder scan.
				ui.ShowError("加载插件 " + Path.GetFileName(fileName) + " 时发生了未处理的异常：\r\n\r\n" + e.Message);
			}
			return false;
		}
		
		/// <summary>
		/// 加载Plugins文件夹下的所有插件
		/// </summary>
		public bool LoadPlugins()
		{
			// 清空以前加载过的内容
			pluginList.Clear();		

			// 使用内置的支持简体<==>繁体的插件
			if(useInternalPlugin) {
				// The dictionary is looked for next to the executable, not in Plugins; without it
				// neither conversion plugin is added.
				String dictFile = Path.Combine(Application.StartupPath, "DICT.TXT");
				if(File.Exists(dictFile)) {
					hz = new HZHelper(dictFile, true);
					pluginList.Add(new GBKPlugin(hz, Chinese.Chs));
					pluginList.Add(new GBKPlugin(hz, Chinese.Cht));
				}
			}
			
			// 继续搜索Plugins目录
			if(Directory.Exists(PluginDir)) {
				DirectoryInfo dir = new DirectoryInfo(PluginDir);
				foreach(FileInfo file in dir.GetFiles()) {
					LoadPlugin(file.FullName, file.Extension);
				}
				// Sorting happens only after a folder scan; plugins added later through the
				// watcher are appended unsorted. Depend chains are looked up in a copy, since the
				// list itself is reordered while it sorts.
				PluginList order = new PluginList();
				order.AddRange(pluginList);
				pluginList.Sort(order);
			}
			// Returns false when nothing was loaded, including when the folder is missing and the
			// dictionary is absent.
			return pluginList.Count>0;
		}
		
		/// <summary>
		/// 加载一个CodeDom的插件
		/// </summary>
		private bool LoadCodeDomPlugin(string fileName)
		{
			Assembly assembly = CodeDomHelper.CompileFromFile(fileName);
			return assembly==null ? false : LoadDllPlugin(assembly);
		}
		
		/// <summary>
		/// 加载一个ini的插件
		/// </summary>
		/// <param name="fileName">INI插件文件名</param>
		/// <returns>是否成功</returns>
		private bool LoadIniPlugin(string fileName)
		{
			IniPlugin plugin = new IniPlugin(fileName);
			// Duplicates are judged by CLSID, so a second file with the same CLSID is ignored.
			if(plugin.IsValidPlugin && !pluginList.Exists(plugin)) {
				pluginList.Add(plugin);
				return true;
			} else {
				return false;
			}
		}
		
		/// <summary>
		/// 加载一个dll的插件
		/// </summary>
        private bool LoadDllPlugin(String fileName)
		{
			Assembly assembly = Assembly.LoadFile(fileName);
			return assembly==null ? false : LoadDllPlugin(assembly);
		}
		
		/// <summary>
		/// 加载一个实现 IPlugin接口的程序集
		/// </summary>
		/// <param name="assembly">某dll程序集</param>
		private bool LoadDllPlugin(Assembly assembly)
		{
			Type[] types = assembly.GetTypes();
			// Find the IPlugin
			foreach(Type type in types) {
				// Only the first type that implements IPlugin, creates an instance, has a
				// non-empty name and is not a duplicate is added; other plugin types in the same
				// assembly are skipped.
				if(type.GetInterface(typeof(IPlugin).ToString()) != null) {
					IPlugin p = Activator.CreateInstance(type) as IPlugin;
					if(p!=null && p.Name.Length > 0 && !pluginList.Exists(p)) {
						pluginList.Add(p);
						return true;
					}
				}
			}
			return false;
		}
	}
	
	// 继承自基类，方便判定是否存在
	public class PluginList : List<IPlugin>, IComparer<IPlugin>
	{
		public PluginList() : base()
		{
		}
		
		// 依赖先后规则较强
		public int Compare(IPlugin x, IPlugin y)
		{
			// Dependency wins over all else: a plugin with a shorter chain of dependencies in this
			// list sorts first, so one that another depends on comes before it.
			// Otherwise the order is by Comment, then by Version.
			int xDepth = DependDepth(x, Count), yDepth = DependDepth(y, Count);
			if(xDepth < yDepth)
				return -1;
			if(xDepth > yDepth)
				return 1;
			if(x.Comment == y.Comment)
				return x.Version.CompareTo(y.Version);
			else
				return x.Comment.CompareTo(y.Comment);
		}

		// Length of the longest chain of plugins in this list that x depends on; limit ends a
		// circular Depend.
		private int DependDepth(IPlugin x, int limit)
		{
			int depth = 0;
			foreach(IPlugin p in this) {
				if(limit > 0 && Array.IndexOf(x.Depend, p.Name) >= 0)
					depth = Math.Max(depth, DependDepth(p, limit-1) + 1);
			}
			return depth;
		}

		// 判定此插件是否存在
		public bool Exists(IPlugin plugin)
		{
			foreach(IPlugin p in this) {
				if(p.CLSID == plugin.CLSID) {
					return true;
				}
			}
			return false;
		}
	}
}
