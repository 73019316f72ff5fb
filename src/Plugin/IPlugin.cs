namespace SubTool.Plugin
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A plugin in the list: Apply changes the subtitle for the given language.
    /// </summary>
    public interface IPlugin
    {
        string Name { get; }
        string Author { get; }
        string Version { get; }
        string Comment { get; }
        Guid CLSID { get; }
        string FileName { get; }
        string[] Depend { get; }
        string Group { get; }
        void Apply(List<ISub> subtitle, Language language);
    }
}
