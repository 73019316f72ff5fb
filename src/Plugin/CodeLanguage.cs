/*
 * Source language of a dynamic plugin file; Unknown makes CompileFromFile return null.
 */
namespace SubTool.Plugin
{
    public enum CodeLanguage
    {
        CSharp = 0,
        VisualBasic = 1,
        Unknown = 2,
    }
}
