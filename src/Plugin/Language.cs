namespace SubTool.Plugin
{
    /// <summary>
    /// Language a subtitle or a rule is for: En_Chs and Chinese are one value, En and English
    /// another, Both applies to either.
    /// </summary>
    public enum Language
    {
        En = 0,
        En_Chs = 1,
        Chinese = En_Chs,
        English = En,
        Both = 2,
    }
}
