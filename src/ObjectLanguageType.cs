/*
 * Defines the five supported languages as static instances, each with a code, display name,
 * ordinal and voice flag; only English has voice. fromName matches the code exactly and returns
 * null otherwise. GetDeviceLang maps Unity's system language onto one of the five.
 */
using UnityEngine;

public class ObjectLanguageType
{
    public readonly string langCode;
    public readonly string languageName;
    /// <summary>
    /// Equals each instance's index in values, 0 for EN through 4 for DE.
    /// </summary>
    public readonly int ordinal;
    public readonly bool voiceAvailable;

    public static readonly ObjectLanguageType EN = new ObjectLanguageType("EN", "English", 0, true);
    public static readonly ObjectLanguageType ES = new ObjectLanguageType("ES", "Español", 1, false);
    public static readonly ObjectLanguageType PT = new ObjectLanguageType("PT", "Português", 2, false);
    public static readonly ObjectLanguageType FR = new ObjectLanguageType("FR", "Français", 3, false);
    public static readonly ObjectLanguageType DE = new ObjectLanguageType("DE", "Deutsch", 4, false);

    public static readonly ObjectLanguageType[] values = {EN, ES, PT, FR, DE};

    private ObjectLanguageType(string langCode, string languageName, int ordinal, bool voiceAvailable)
    {
        this.langCode = langCode;
        this.languageName = languageName;
        this.ordinal = ordinal;
        this.voiceAvailable = voiceAvailable;
    }

    public static ObjectLanguageType fromName(string elemName)
    {
        for (int i = 0; i < values.Length; i++)
        {
            if (values[i].langCode.Equals(elemName))
            {
                return values[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Checks the four non-English languages in turn and defaults to EN for anything else, e.g.
    /// SystemLanguage.Italian returns EN.
    /// </summary>
    public static ObjectLanguageType GetDeviceLang()
    {
        if (Application.systemLanguage == SystemLanguage.Portuguese)
        {
            return PT;
        }
        if (Application.systemLanguage == SystemLanguage.German)
        {
            return DE;
        }
        if (Application.systemLanguage == SystemLanguage.French)
        {
            return FR;
        }
        if (Application.systemLanguage == SystemLanguage.Spanish)
        {
            return ES;
        }
        return EN;
    }
}
