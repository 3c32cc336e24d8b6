/*
 * Maps the system language to a code: any Chinese variant gives CN, every other language EN.
 */
using UnityEngine;

public static class ZHLocalization
{
    public static string GetLanguageAB(SystemLanguage language)
    {
        switch (language)
        {
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
                return "CN";
            default:
                return "EN";
        }
    }
}
