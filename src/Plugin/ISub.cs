namespace SubTool.Plugin
{
    using System;

    /// <summary>
    /// One subtitle entry as plugins see it.
    /// </summary>
    public interface ISub
    {
        int ID { get; set; }
        string Content { get; set; }
        TimeSpan BeginTime { get; set; }
        TimeSpan EndTime { get; set; }
        void Clear();
    }
}
