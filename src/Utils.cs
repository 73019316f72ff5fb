using System;
using System.Text;
using System.IO;

namespace SubTool
{
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// Field order Left, Right, Top, Bottom must stay as it is, because the struct is passed by
    /// reference to DwmExtendFrameIntoClientArea.
    /// </summary>
    public struct Margins
    {
        public int Left;
        public int Right;
        public int Top;
        public int Bottom;
    }
    static class Utils
    {
        /// <summary>
        /// A nonzero handle must be released with DestroyIcon.
        /// </summary>
        [DllImport("Shell32.dll")]
        public static extern IntPtr ExtractIcon(IntPtr hInst, string lpszExeFileName, int nIconIndex);

        // Summary:
        //     Destroys an icon and frees any memory the icon occupied.
        //
        // Parameters:
        //   hIcon:
        //     Handle to the icon to be destroyed. The icon must not be in use.
        //
        // Returns:
        //     true if the function succeeds; otherwise, false.
        [DllImport("User32.dll")]
        public static extern Boolean DestroyIcon(IntPtr hIcon);

        #region Dwm 部分
        /// <summary>
        /// 是否启用了Aero特效
        /// </summary>
        /// <param name="pfEnabled">返回值,如启用就为true,否则为false</param>
        [DllImport("dwmapi.dll")]
        public static extern void DwmIsCompositionEnabled(ref bool pfEnabled);
        /// <summary>
        /// 扩展Aero效果到窗体的MARGINS部分
        /// </summary>
        /// <param name="hWnd">窗体的句柄</param>
        /// <param name="pMarInset">需要扩展的部分,为MARGINS类型</param>
        [DllImport("dwmapi.dll")]
        public static extern void DwmExtendFrameIntoClientArea(IntPtr hWnd, ref Margins pMarInset);
        #endregion
        /// <summary>
        /// 获得编码
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <param name="defaultEncoding">默认编码</param>
        /// <returns></returns>
        public static Encoding GetEncoding(string fileName, Encoding defaultEncoding)
        {
            Encoding retVal = defaultEncoding;

            // The file must exist. It is only read, and others may keep it open; it is closed even
            // if detection throws.
            Stream stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            try
            {
                retVal = GetEncoding(stream, defaultEncoding);
            }
            finally
            {
                stream.Close();
            }

            return retVal;
        }
        /// <summary>
        /// 从流中获得编码
        /// </summary>
        /// <param name="stream">文件流</param>
        /// <param name="defaultEncoding">默认编码</param>
        /// <returns></returns>
        public static Encoding GetEncoding(Stream stream, Encoding defaultEncoding)
        {
            // Detects only byte order marks; without one defaultEncoding is returned, so UTF-8
            // without a mark is not recognised. The stream must be seekable, since Length and Seek
            // are used.
            Encoding retVal = defaultEncoding;
            // Streams under 2 bytes return defaultEncoding without being read.
            if (stream != null && stream.Length >= 2)
            {
                byte byte0 = 0;
                byte byte1 = 0;
                byte byte2 = 0;
                byte byte3 = 0;
                long origPos = stream.Seek(0, SeekOrigin.Begin);

                byte0 = Convert.ToByte(stream.ReadByte());
                byte1 = Convert.ToByte(stream.ReadByte());
                // Bytes past the end of the stream stay 0.
                if (stream.Length >= 3)
                {
                    byte2 = Convert.ToByte(stream.ReadByte());
                }
                if (stream.Length >= 4)
                {
                    byte3 = Convert.ToByte(stream.ReadByte());
                }

                if (byte0 == 0xFE && byte1 == 0xFF)
                {
                    retVal = Encoding.BigEndianUnicode;
                }
                // FF FE counts as little-endian UTF-16 only when the third byte is not FF.
                if (byte0 == 0xFF && byte1 == 0xFE && byte2 != 0xFF)
                {
                    retVal = Encoding.Unicode;
                }
                if (byte0 == 0xEF && byte1 == 0xBB && byte2 == 0xBF)
                {
                    retVal = Encoding.UTF8;
                }

                // Leaves the stream at position 0, so the caller reads from the start.
                stream.Seek(origPos, SeekOrigin.Begin);
            }

            return retVal;
        }
    }
}
