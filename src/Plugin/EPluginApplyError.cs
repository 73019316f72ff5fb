/*
 * Wraps an exception raised while applying a plugin, adding a label for the plugin that is
 * serialized with the base exception data and placed before Message.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace SubTool.Plugin
{
	/// <summary>
	/// 应用插件时可能发生的异常
	/// </summary>
	[Serializable]
	public sealed class EPluginApplyError : ApplicationException
	{
		/// <summary>
		/// 指示要提示的插件名称
		/// </summary>
		private string pluginCode;
		public string PluginCode
		{
			get { return pluginCode; }
		}
		
		public EPluginApplyError(IPlugin plugin, Code code, Exception e) : base(e.Message) 
		{
			// The label reads "file: src => dest", for example "a.ini: X => Y", so the failing
			// mapping is named.
			pluginCode = String.Format("{0}: {1} => {2}", plugin.FileName, code.SrcString, code.DestString);
		}
		
		/// <summary>
		/// Unlike the Code overload, this one keeps e as the InnerException.
		/// </summary>
		public EPluginApplyError(IPlugin plugin, Exception e) : base(e.Message, e) 
		{
			pluginCode = plugin.FileName;
		}
		
		// 序列化函数
		private EPluginApplyError(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            pluginCode = info.GetString("PluginCode");
        }
		
		// 序列化函数
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // 添加自己的序列化
            info.AddValue("PluginCode", pluginCode);
            // 调用基类的序列化
            base.GetObjectData(info, context);
        }
		
        public override string Message
        {
            get {
            	// A blank line separates the plugin label from the wrapped message.
            	return pluginCode + "\r\n\r\n" + base.Message;
            }
        }
	}
}
