/*
 * Loads one subtitle file, chosen through the open dialog or dropped onto the form, then applies
 * the checked plugins, optionally renumbers and backs up, saves it, and can launch an external
 * compare tool on the backup and the new file. Options and per-plugin check states live in an ini
 * file next to the executable. The constructor reads that file before it creates the plugin
 * manager, and the close handler writes it back. The manager's Busy flag stops a save, an extract
 * or a drop from starting while a save runs. Item i of the plugin list box stays paired with
 * PluginList[i] through the IPluginListUI callbacks, which switch to the UI thread when needed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Reflection;
using Nini.Config;
using System.Threading;
using SubTool.Plugin;
using System.Text.RegularExpressions;

namespace SubTool
{
    public partial class frmSubTool : Form, IPluginListUI
    {
        #region private Variables

        /// <summary>
        /// Ini section for the form options; each option checkbox's Tag is its key inside this
        /// section.
        /// </summary>
        private const string APPSETTINGS = "AppSettings";
        /// <summary>
        /// Ini section holding one boolean per plugin Name, true when that plugin's item was
        /// checked when the form last closed.
        /// </summary>
        private const string PLUGINSECTION = "Plugins";

        /// <summary>
        /// Created in the constructor so Count can be read before any file is loaded; each
        /// assignment to SubFile reloads it from disk.
        /// </summary>
        private Subtitle subtitle;
        /// <summary>
        /// Its PluginList is indexed in step with the items of cbPlugins, and its Busy flag is
        /// raised for the whole of a save.
        /// </summary>
        private PluginManager pluginManager;
        private Margins marg;
        /// <summary>
        /// Set by InitDWMAPI; when true, the Paint handler fills the client area black.
        /// </summary>
        private bool isGlassSupported;
        private uint transparentColor = 0xff0000;

        /// <summary>
        /// AutoSave is off, so changes made through SaveConfig or the plugin states reach disk only
        /// when the form closes and calls Save.
        /// </summary>
        private IniConfigSource source;

        /// <summary>
        /// Read from the UseInternalPlugin key (default true) and passed to the PluginManager
        /// constructor, so LoadConfigs has to run before that constructor.
        /// </summary>
        private bool useInternalPlugin;

        #endregion

        #region WIN32 API
        [DllImport("user32.dll")]
        public static extern bool SetLayeredWindowAttributes(IntPtr hwnd, uint crKey, byte bAlpha, uint dwFlags);

        private static uint LWA_COLORKEY = 0x00000001;

        [DllImport("user32.dll")]
        public static extern uint SetWindowLong(IntPtr hwnd, int nIndex, uint dwNewLong);
        [DllImport("user32.dll")]
        public static extern uint GetWindowLong(IntPtr hwnd, int nIndex);

        private static int GWL_EXSTYLE = -20;
        private static uint WS_EX_LAYERED = 0x00080000;
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
       
        #region Init（初始化）

        /// <summary>
        /// Resolved path of the compare program, or empty when none is configured or the file does
        /// not exist.
        /// </summary>
        private string diffTool = String.Empty;

        /// <summary>
        /// Splits a configured command into program and parameters. Example: "'tools\diff.exe' {0}
        /// {1}" matches the quoted pattern, giving program tools\diff.exe and parameters "{0} {1}".
        /// Because that program has no colon, it becomes the startup folder plus tools\diff.exe,
        /// and the property is emptied if that file is missing.
        /// </summary>
        private String  DiffTool
        {
            get { return diffTool;}
            set
            {
                diffTool = value.Trim();
                if (diffTool.Length > 0)
                {
                    Match m;

                    //取带路径的文件名是为了获取路径参数
                    if (diffTool[0] == '\'')
                    {
                        m = Regex.Match(value,"\\'(.*?)\\'[ ]+(.*)");
                    }
                    else
                    {
                        // The lazy group ends the program at the first run of spaces, so an
                        // unquoted path that contains a space is cut there; wrapping it in single
                        // quotes keeps it whole.
                        m = Regex.Match(value, "(.*?)[ ]+(.*)");
                    }

                    // No match means there were no space-separated parameters, so the whole
                    // trimmed value, with quotes removed, is taken as the program.
                    if (m.Success)
                    {
                        diffTool = m.Result("$1").Trim();
                        diffToolParams = m.Result("$2").Trim();
                    }
                    else
                    {
                        //去掉路径中的单引号
                        diffTool = diffTool.Replace("'", "");
                        diffToolParams = "";
                    }

                    // A value with no drive colon is treated as relative to the executable's
                    // folder.
                    if (diffTool.IndexOf(":") < 0)
                    {
                        diffTool = Path.Combine(Application.StartupPath, diffTool);
                    }

                    if (!File.Exists(diffTool))
                    {
                        diffTool = "";
                    }
                }
            }
        }

        /// <summary>
        /// Used as a String.Format pattern when the compare tool starts: {0} receives the quoted
        /// backup path and {1} the quoted subtitle path.
        /// </summary>
        private string diffToolParams = String.Empty;

        /// <summary>
        /// 比较工具的参数
        /// </summary>
        private string DiffToolParams
        {
            get{return diffToolParams;}
            set { diffToolParams = value;}
        }

        public frmSubTool()
        {
            InitializeComponent();
            // Unhandled exceptions on the UI thread are reported in an error message box.
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            subtitle = new Subtitle();

            //set icon
            IntPtr hIcon = Utils.ExtractIcon(this.Handle, Application.ExecutablePath,0);
            
            if (hIcon != IntPtr.Zero)
            {
                Icon newIcon = Icon.FromHandle(hIcon);
                if (newIcon != null)
                {
                   // A copy that owns its handle, since hIcon is destroyed below.
                   this.Icon = (Icon)newIcon.Clone();
                }
                Utils.DestroyIcon(hIcon);
            }

            // Version and Author are read from the running assembly, so the window title and the
            // About tab follow its attributes.
            lblProjectName.Text = "Subtitle Tool v" + this.Version;
            lblAuthor.Text = "作者：" + this.Author;
            this.Text = lblProjectName.Text + " (c) 2007 by " + this.Author;
            // Must run before the PluginManager is built, because it sets useInternalPlugin and
            // ensures the Plugins section exists for LoadPlugin.
            LoadConfigs();
            pluginManager = new PluginManager(this,useInternalPlugin);
            // Plugins are added only when LoadPlugins reports success; each LoadPlugin call
            // appends one item, so list order matches PluginList order.
            if (pluginManager.LoadPlugins())
            {
                foreach (IPlugin plugin in pluginManager.PluginList)
                {
                    LoadPlugin(plugin);
                }
            }
        }

        private void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            this.ShowError("未处理的异常：\r\n\r\n" + e.Exception.Message);
        }

        #endregion

        public string Version
        {
            get
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                return assembly.GetName().Version.ToString();
            }
        }

        /// <summary>
        /// Falls back to a built-in text when the assembly has no company attribute.
        /// </summary>
        public string Author
        {
            get
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                AssemblyCompanyAttribute attr = getAttribute(assembly, typeof(AssemblyCompanyAttribute)) as AssemblyCompanyAttribute;
                if (attr != null)
                {
                    return attr.Company;
                }
                return "Velroto@cnblog";
            }
        }

        /// <summary>
        /// Returns the first attribute of the given type declared directly on the assembly,
        /// ignoring inheritance, or null when there is none.
        /// </summary>
        private object getAttribute(Assembly assembly, Type type)
        {
            object[] atts = assembly.GetCustomAttributes(type, false);
            if (atts.Length > 0)
            {
                return atts[0];
            }
            return null;
        }

        #region DWMAPI
        /// <summary>
        /// On Windows version 6 or later, asks the desktop window manager whether composition is
        /// on; if it is, margins of -1 on every side extend the frame over the whole client area.
        /// </summary>
        public void InitDWMAPI()
        {
            if (Environment.OSVersion.Version.Major >= 6)
            {
                Utils.DwmIsCompositionEnabled(ref isGlassSupported);
            }
            if (isGlassSupported)
            {
                marg.Top = -1;
                marg.Left = -1;
                marg.Right = -1;
                marg.Bottom = -1;
                Utils.DwmExtendFrameIntoClientArea(this.Handle, ref marg);
            }
        }

        /// <summary>
        /// The base handler runs first so that m.Result already holds the default answer; for
        /// message 0x84, a result of 1 is then rewritten to 2.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == 0x84)
            {
                if (m.Result.ToInt32() == 1)	
                {
                    m.Result = new IntPtr(2);
                }
            }
        }
        #endregion

        #region LoadConfigs（载入配置）

        /// <summary>
        /// The ini path is the executable path with its extension changed to .ini. A missing file
        /// is first created holding only the AppSettings header, so IniConfigSource has a file to
        /// open.
        /// </summary>
        private void LoadConfigs()
        {
            string ini = Path.ChangeExtension(Application.ExecutablePath, ".ini");

            if (!File.Exists(ini))
            {
                //The new method creates a file
                //if it does not exist, writes the specified string to the file, and then closes the file.
                StreamWriter sw = File.CreateText(ini);
                sw.WriteLine("[" + APPSETTINGS + "]");
                sw.Close(); 
            }
            
            source = new IniConfigSource(ini);
            source.CaseSensitive = false;
            source.AutoSave = false;

            // The aliases let "On" and "Off" in the file be read as true and false by GetBoolean.
            source.Alias.AddAlias("On", true);
            source.Alias.AddAlias("Off", false);
            
            IConfig config = source.Configs[APPSETTINGS];

            if (config == null)
            {
                config = source.AddConfig(APPSETTINGS);
            }

            if (source.Configs[PLUGINSECTION] == null)
            {
                source.AddConfig(PLUGINSECTION);
            }

            // Dropping the two-letter prefix gives the ini key, for example cbUseUnicode becomes
            // UseUnicode; OptionChanged writes to that same key.
            cbUseUnicode.Tag = cbUseUnicode.Name.Remove(0, 2);
            cbReGenerateID.Tag = cbReGenerateID.Name.Remove(0, 2);
            cbBackupSubtitle.Tag = cbBackupSubtitle.Name.Remove(0, 2);
            cbAutoSaveSubtitle.Tag = cbAutoSaveSubtitle.Name.Remove(0, 2);
            cbUseDiffTool.Tag = cbUseDiffTool.Name.Remove(0, 2);

            // OptionChanged is already wired, so a checkbox whose stored value differs from its
            // designer state raises CheckedChanged here and writes the value back into the config.
            cbUseUnicode.Checked = config.GetBoolean(cbUseUnicode.Tag.ToString(),false);
            cbReGenerateID.Checked = config.GetBoolean(cbReGenerateID.Tag.ToString(), true);
            cbBackupSubtitle.Checked = config.GetBoolean(cbBackupSubtitle.Tag.ToString(), true);
            cbAutoSaveSubtitle.Checked = config.GetBoolean(cbAutoSaveSubtitle.Tag.ToString(), false);
            // Set before the checkbox states are applied, so the visibility test below sees the
            // resolved path; an empty or missing program hides the option.
            this.DiffTool = config.GetString("DiffTool", "");
            cbUseDiffTool.Checked = config.GetBoolean(cbUseDiffTool.Tag.ToString(),false);
            
            // The compare runs against the .bak file, which exists only when backups are on, so
            // the option is enabled only with backups.
            cbUseDiffTool.Enabled = cbBackupSubtitle.Checked;
            cbUseDiffTool.Visible = diffTool.Length > 0;

            this.useInternalPlugin = config.GetBoolean("UseInternalPlugin",true);
        }

        /// <summary>
        /// Changes the in-memory config only; nothing reaches disk until frmSubTool_FormClosed
        /// calls Save.
        /// </summary>
        private void SaveConfig(string key, bool value)
        {
            source.Configs[APPSETTINGS].Set(key,value);
        }

        private void btnFileName_Click(object sender, EventArgs e)
        {
            if (dlgOpen.ShowDialog() == DialogResult.OK)
            {
                this.SubFile= dlgOpen.FileName;
            }
        }
        /// <summary>
        /// Returns the first dropped path when it names an existing file, otherwise an empty
        /// string, whose empty extension makes both drag handlers reject the drop.
        /// </summary>
        private string getFileNameFromData(System.Windows.Forms.IDataObject data)
        {
            if (data.GetDataPresent(DataFormats.FileDrop))
            {
                Array aryFile = data.GetData(DataFormats.FileDrop) as Array;
                if (aryFile.Length > 0)
                {
                   string sFileName = aryFile.GetValue(0).ToString();
                   if (File.Exists(sFileName))
                   {
                       return sFileName;
                   }
                }
            }
            return "";
        }

        /// <summary>
        /// Accepts the drop only while no save is running and the first file ends in .srt in any
        /// letter case.
        /// </summary>
        private void frmSubTool_DragEnter(object sender, DragEventArgs e)
        {
            if (!pluginManager.Busy && Path.GetExtension(getFileNameFromData(e.Data)).ToLower() == ".srt")
            {
                e.Effect = e.AllowedEffect;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void frmSubTool_DragDrop(object sender, DragEventArgs e)
        {
            if (!pluginManager.Busy && Path.GetExtension(getFileNameFromData(e.Data)).ToLower() == ".srt")
            {
                this.SubFile = getFileNameFromData(e.Data);
            }
        }

        #endregion
        #region Properties
        /// <summary>
        /// Assigning a path starts the whole pipeline: the path is shown, the subtitle is loaded,
        /// the buttons are enabled when it has entries, and in auto-save mode the save runs at
        /// once.
        /// </summary>
        private string SubFile
        {
            get
            {
                return tbFileName.Text;
            }
            set
            {
                tbFileName.Text = value;
                toolTip.SetToolTip(tbFileName, value);

                subtitle.LoadFromFile(value);

                // In auto-save mode the Save button stays disabled because saving already happens
                // right here.
                btnSave.Enabled = !cbAutoSaveSubtitle.Checked && subtitle.Count > 0;
                btnExtractSubtitle.Enabled = subtitle.Count > 0;

                if (cbAutoSaveSubtitle.Checked)
                {
                    btnSave_Click(this, EventArgs.Empty);
                }
            }
        }
        #endregion

        #region press button 
        /// <summary>
        /// 保存字幕
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Raising Busy and disabling the file, plugin and option controls stops a second save
            // or a new file from starting midway.
            if (pluginManager.Busy) return;

            // The backup shares the subtitle's name with its extension replaced, for example
            // movie.srt gives movie.bak.
            string bakFileName = Path.ChangeExtension(this.SubFile, ".bak");

            Cursor.Current = Cursors.WaitCursor;
            pluginManager.Busy = true;
            gbFileName.Enabled = false;
            cbPlugins.Enabled = false;
            gbOption.Enabled = false;
            
            try
            {
                try
                {
                    if (cbPlugins.CheckedIndices.Count > 0)
                    {
                        //先排序，再应用插件。
                        //插件如果用到了排序的话，那么插件可能会出现异常。
                        subtitle.Sort(); 
                    }

                    // A ChineseSubtitlePossibility above 1 treats the file as bilingual (En_Chs);
                    // anything else is treated as English only.
                    Language language = this.subtitle.ChineseSubtitlePossibility > 1 ? Language.En_Chs : Language.En;

                    for (int i = 0; i < cbPlugins.CheckedIndices.Count; i++)
                    {
                        int pluginIndex = cbPlugins.CheckedIndices[i];
                        // A checked index with no matching plugin is skipped instead of throwing.
                        if (pluginIndex < pluginManager.PluginList.Count)
                        {
                            IPlugin plugin = pluginManager.PluginList[pluginIndex];
                            //应用插件
                            plugin.Apply(this.subtitle, language);
                        }
                    }

                    if (cbReGenerateID.Checked)
                    {
                        //应用插件后重新排序。因为插件可能会改变字幕顺序号。
                        subtitle.ReSort();
                    }

                    // Any older .bak is deleted first so that File.Move does not fail on an
                    // existing target; with backups off, the original file is deleted before the
                    // new one is written.
                    if (File.Exists(SubFile))
                    {
                        if (File.Exists(bakFileName))
                        {
                            File.Delete(bakFileName);
                        }
                        if (cbBackupSubtitle.Checked)
                        {
                            File.Move(SubFile, bakFileName);
                        }
                        else
                        {
                            File.Delete(SubFile);
                        }
                    }

                    this.subtitle.SaveToFile(SubFile,cbUseUnicode.Checked);

                }
                catch (EPluginApplyError ex)
                {
                    this.ShowError(String.Format("应用插件时发生了未处理的异常：\r\n\r\n{0}", ex.Message));
                    return;
                }
                catch (Exception ex)
                {
                    this.ShowError(String.Format("发生了未处理的异常：\r\n\r\n{0}", ex.Message));
                    return;
                }
            }
            finally
            {
                // Runs on both success and failure, so Busy is cleared and the controls are
                // enabled again either way.
                Cursor.Current = Cursors.Default;
                pluginManager.Busy = false;
                gbFileName.Enabled = true;
                cbPlugins.Enabled = true;
                gbOption.Enabled = true;
            }
            
            this.ShowMessage("字幕保存完毕。");

            try
            {
                // Runs only when the program was resolved (Visible), backups are on (Enabled) and
                // the option is checked. With parameters "{0} {1}", the arguments become
                // "movie.bak" "movie.srt", both quoted. A failure to start the program is ignored.
                if (cbUseDiffTool.Visible && cbUseDiffTool.Enabled && cbUseDiffTool.Checked && DiffTool.Length > 0)
                {
                    Process.Start(DiffTool,String.Format(DiffToolParams,"\"" + bakFileName + "\"", "\"" + SubFile + "\""));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 从双语字幕中释放出单语字幕
        /// </summary>
        private void btnExtractSubtitle_Click(object sender, EventArgs e)
        {
            // Writes two files next to the source: movie.srt gives movie.chs.srt from the En_Chs
            // extract and movie.eng.srt from the En extract.
            if (pluginManager.Busy) return;
            //无法保证字幕的内容都是双语的，所以无法采用排序的方法。有可能导致单语字幕没有被释放
            subtitle.Extract(Language.En_Chs).SaveToFile(Path.ChangeExtension(this.SubFile, ".chs.srt"),cbUseUnicode.Checked);
            subtitle.Extract(Language.En).SaveToFile(Path.ChangeExtension(this.SubFile, ".eng.srt"),cbUseUnicode.Checked);
        }
        #endregion

        #region Form Closed Event
        /// <summary>
        /// The Plugins section is rebuilt from scratch, so only plugins currently listed keep an
        /// entry. Each plugin Name is stored with its item's check state, and then the whole
        /// source, including the options set through SaveConfig, is written to the ini file.
        /// </summary>
        private void frmSubTool_FormClosed(object sender, FormClosedEventArgs e)
        {
            //重新 new 了一个 PLUGINSECTION 的值，确保该section 没有复用
            IConfig config = source.Configs[PLUGINSECTION];
            source.Configs.Remove(config);
            
            config = source.AddConfig(PLUGINSECTION);
            
            for (int i = 0; i < cbPlugins.Items.Count; i++)
            {
                if (i < pluginManager.PluginList.Count)
                {
                    source.Configs[PLUGINSECTION].Set(pluginManager.PluginList[i].Name,cbPlugins.GetItemChecked(i));
                }
            }
            //Save the entire source to the default file.
            source.Save();
        }
        #endregion

        #region Options
        /// <summary>
        /// Shared CheckedChanged handler for the five option checkboxes; it stores the new state
        /// under the box's Tag key, then updates the controls that depend on it.
        /// </summary>
        private void OptionChanged(object sender, EventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb != null)
            {
                SaveConfig(cb.Tag.ToString(),cb.Checked);
                if (cb == cbAutoSaveSubtitle)
                {
                    btnSave.Enabled = !cbAutoSaveSubtitle.Checked && subtitle.Count > 0;
                }
                else
                    if (cb == cbBackupSubtitle)
                    {
                        cbUseDiffTool.Enabled = cbBackupSubtitle.Checked;
                    }
            }
        }
        #endregion

        #region Plugin
        /// <summary>
        /// Makes plugins that share a non-empty Group mutually exclusive: checking one unchecks the
        /// others in its group. The unchecks re-enter this handler with NewValue Unchecked, which
        /// does nothing.
        /// </summary>
        private void cbPlugins_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            if (sender == null)
                return;

            if (e.NewValue == CheckState.Checked)
            {
                if (pluginManager.PluginList[e.Index].Group.Length > 0)
                {
                    string group = pluginManager.PluginList[e.Index].Group;
                    for (int i = 0; i < cbPlugins.Items.Count; i++)
                    {
                        if (i != e.Index)
                        {
                            IPlugin plugin = pluginManager.PluginList[i];
                            if (plugin.Group == group)
                            {
                                cbPlugins.SetItemCheckState(i, CheckState.Unchecked);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Delegate types passed to Invoke so that callbacks arriving on another thread change the
        /// list box on the UI thread.
        /// </summary>
        delegate void SafeSetValue(int i);
        delegate void SafeAdd(object item, bool isChecked);
        delegate void SafeRemove(int i);
        #endregion

        #region IPluginListUI Members
        /// <summary>
        /// Replaces the item's text with the plugin's current Comment; an index outside the list is
        /// ignored.
        /// </summary>
        public void ReloadPlugin(int index)
        {
            if ((index >= 0)&&(index < cbPlugins.Items.Count))
            {
                if (cbPlugins.InvokeRequired)
                {
                    cbPlugins.Invoke(new SafeSetValue(i => { cbPlugins.Items[i] = pluginManager.PluginList[i].Comment; }), index);
                    return;
                }
                cbPlugins.Items[index] = pluginManager.PluginList[index].Comment;
            }
        }

        /// <summary>
        /// Removing an item shifts the later items up by one, so PluginList has to shift the same
        /// way to keep the indices paired.
        /// </summary>
        public void UnloadPlugin(int index)
        {
            if ((index >= 0) && (index < cbPlugins.Items.Count))
            {
                if (cbPlugins.InvokeRequired)
                {
                    cbPlugins.Invoke(new SafeRemove(i => { cbPlugins.Items.RemoveAt(i); }), index);
                    return;
                }
                cbPlugins.Items.RemoveAt(index);
            }
        }

        /// <summary>
        /// The initial check state comes from the Plugins section, keyed by plugin Name with a
        /// default of false; any exception while reading it leaves the item unchecked.
        /// </summary>
        public void LoadPlugin(IPlugin plugin)
        {
            string text = plugin.Comment;
            bool isChecked;
            try
            {
                isChecked = source.Configs[PLUGINSECTION].GetBoolean(plugin.Name, false);
            }
            catch
            {
                isChecked = false;
            }

            if (cbPlugins.InvokeRequired)
            {
                cbPlugins.Invoke(new SafeAdd((item, check) => { cbPlugins.Items.Add(item, check); }), text, isChecked);
                return;
            }
            cbPlugins.Items.Add(text, isChecked);
        }
        #endregion

        #region IPluginListUI Members


        public void ShowMessage(string message)
        {
            MessageBox.Show(this, message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public void ShowError(string message)
        {
            MessageBox.Show(this, message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        #endregion

        /// <summary>
        /// KeyPreview is on, so Escape closes the form even while a child control has focus.
        /// </summary>
        private void frmSubTool_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode== System.Windows.Forms.Keys.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// Fills the client area black only when InitDWMAPI found composition enabled; otherwise
        /// painting is left to the default.
        /// </summary>
        private void frmSubTool_Paint(object sender, PaintEventArgs e)
        {
            if (isGlassSupported)
            {
                Graphics g = e.Graphics;
                using (Brush brush = new SolidBrush(Color.Black))
                    g.FillRectangle(brush, this.ClientRectangle);
            }
        }
    }
}
