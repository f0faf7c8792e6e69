/*
 * Static data for one element: its id, a name key and a list of per-language strings filled after
 * construction by other code.
 */
using System.Collections.Generic;

public class ObjectStaticElementRawData
{
    public readonly int elemId;
    public readonly string elemNameKey;
    public readonly List<ObjectLanguageElemStrings> elemStrings = new List<ObjectLanguageElemStrings>();


    public ObjectStaticElementRawData(int elemId, string elemNameKey)
    {
        this.elemId = elemId;
        this.elemNameKey = elemNameKey;
    }

    /// <summary>
    /// Returns the first entry whose language is the same instance, which works because language
    /// types exist only as static instances; returns null if none match.
    /// </summary>
    public ObjectLanguageElemStrings getElementStringsByLang(ObjectLanguageType langType)
    {
        foreach (var itLangElem in elemStrings)
        {
            if (itLangElem.languageType == langType) return itLangElem;
        }
        return null;
    }
}
