/*
 * Declares the supported languages and reports the current one, which is always the fixed string
 * "ChineseTraditional".
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationMananger
{
    public enum Language { Unknown, ChineseTraditional, ChineseSimplified, English, Japanese }

    public static void Next()
    {
        
    }

    public static void Previous()
    {
        
    }

    public static string GetCurrentLanguage()
    {
        return "ChineseTraditional";
    }
}
