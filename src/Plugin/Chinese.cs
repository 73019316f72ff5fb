/*
 * Target script for GBKPlugin's conversion: Chs selects the Cht2Chs direction and Cht the Chs2Cht
 * one.
 */
namespace SubTool.Plugin
{
    public enum Chinese
    {
        Chs = 0,
        Cht = 1,
    }
}
