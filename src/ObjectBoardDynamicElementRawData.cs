/// <summary>
/// Holds four readonly values set once in the constructor: a board id, a difficulty, a language and
/// the matchIconIndex.
/// </summary>
public class ObjectBoardDynamicElementRawData
{
    public readonly int boardId;
    public readonly ObjectDifficultyType diffType;
    public readonly ObjectLanguageType langType;
    public readonly int matchIconIndex;

    public ObjectBoardDynamicElementRawData(int boardId, ObjectDifficultyType diffType,
                                    ObjectLanguageType langType, int matchIconIndex)
    {
        this.boardId = boardId;
        this.diffType = diffType;
        this.langType = langType;
        this.matchIconIndex = matchIconIndex;
    }
}
