/// <summary>
/// Immutable record of three localized strings for one element id in one language; the constructor
/// stores its arguments as given, nulls included.
/// </summary>
public class ObjectLanguageElemStrings
{
    public readonly int elemId;
    public readonly ObjectLanguageType languageType;
    public readonly string wordOne;
    public readonly string wordTwo;
    public readonly string wordThree;

    public ObjectLanguageElemStrings(int elemId, ObjectLanguageType languageType, string wordOne, string wordTwo, string wordThree)
    {
        this.elemId = elemId;
        this.languageType = languageType;
        this.wordOne = wordOne;
        this.wordTwo = wordTwo;
        this.wordThree = wordThree;
    }
}
