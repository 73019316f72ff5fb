/*
 * Compiles a plugin source file into an in-memory assembly, picking the compiler from the file's
 * extension. CompileFromFile(string) maps the name to a CodeLanguage through GetCodeLanguage and
 * passes it to the private overload. That overload returns null for Unknown, and otherwise sets
 * references and options and compiles. It then either returns the loaded assembly or throws one
 * ApplicationException listing the compiler errors.
 */
using System;
using System.Text;
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using Microsoft.VisualBasic;
using System.Reflection;

namespace SubTool.Plugin
{
    using System.IO;
    internal static class CodeDomHelper
    {
        // 动态插件支持的后缀名
        private const string CSExtension = ".csp";
        private const string VBExtension = ".vbp.暂时不支持";
        public static CodeLanguage GetCodeLanguage(string fileName)
        {
            string ext = Path.GetExtension(fileName);
            // The whole extension is compared ignoring case, so "plugin.CSP" matches. A name with
            // no extension gives an empty string and falls through to Unknown.
            if (string.Compare(CSExtension, ext, true) == 0)
                return CodeLanguage.CSharp;
            else if (string.Compare(VBExtension, ext, true) == 0)
                return CodeLanguage.VisualBasic;
            return CodeLanguage.Unknown;
        }
        public static Assembly CompileFromFile(string sourceFile)
        {
            return CompileFromFile(GetCodeLanguage(sourceFile), sourceFile);
        }
        private static Assembly CompileFromFile(CodeLanguage cl, string sourceFile)
        {
            if (cl == CodeLanguage.Unknown)
                return null;
            CodeDomProvider provider;
            CompilerParameters cp = new CompilerParameters();
            // 添加 C# 插件的动态链接库引用
            cp.ReferencedAssemblies.Add("System.dll");
            // Plugin source may use types from these assemblies as well as from System.
            cp.ReferencedAssemblies.Add("SubTool.Plugin.dll");
            cp.ReferencedAssemblies.Add("SubTool.exe");

            cp.GenerateExecutable = false;
            // The compiled assembly is loaded into the current process and handed back through
            // CompiledAssembly instead of being kept as a DLL.
            cp.GenerateInMemory = true;
            cp.IncludeDebugInformation = false;

            // Each option ends with a space so that options appended later, such as /optimize,
            // stay separate arguments.
            cp.CompilerOptions += "/define:TRACE ";

            StringBuilder sb = new StringBuilder();
            // The header is written before compiling so that the thrown message names the file
            // above its error list.
            sb.AppendLine(string.Format("编译 {0} 时发生错误：", sourceFile));
            CompilerResults results;
            switch (cl)
            {
                case CodeLanguage.CSharp:
                    provider = new CSharpCodeProvider();
                    cp.CompilerOptions += "/optimize ";
                    break;
                case CodeLanguage.VisualBasic:
                    provider = new VBCodeProvider();
                    cp.CompilerOptions += "/optimize /optionexplicit+ /optionstrict+ /optioncompare:text /imports:Microsoft.VisualBasic,System,System.Collections,System.Diagnostics ";
                    cp.ReferencedAssemblies.Add("Microsoft.VisualBasic.dll");
                    break;
                default:
                    return null;
            }
            results = provider.CompileAssemblyFromFile(cp, sourceFile);
            if (results.Errors.HasErrors)
            {
                foreach (CompilerError error in results.Errors)
                {
                    sb.AppendLine(string.Format("  {0}", error.ToString()));
                    sb.AppendLine();
                }
                // Every entry in the error collection goes into one exception, warnings included,
                // and nothing is returned on failure.
                throw new ApplicationException(sb.ToString());
            }
            return results.CompiledAssembly;
        }
    }
}
