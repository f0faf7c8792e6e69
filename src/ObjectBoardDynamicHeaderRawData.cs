/// <summary>
/// Carries a board's identity (board id, difficulty, language), which is readonly, together with
/// two mutable counts in seconds: time played in the current match and the best time. The static
/// builder returns a new instance that copies the identity and current seconds from an existing one
/// and takes the best time from previousBestTimeSeconds.
/// </summary>
public class ObjectBoardDynamicHeaderRawData
{
    public readonly int boardId;
    public readonly ObjectDifficultyType diffType;
    public readonly ObjectLanguageType langType;
    public int currentMatchSecondsPlayed;
    public int bestTimeSeconds;

    public ObjectBoardDynamicHeaderRawData(int boardId, ObjectDifficultyType diffType,
                                            ObjectLanguageType langType, int currentMatchSecondsPlayed,
                                            int bestTimeSeconds)
    {
        this.boardId = boardId;
        this.diffType = diffType;
        this.langType = langType;
        this.currentMatchSecondsPlayed = currentMatchSecondsPlayed;
        this.bestTimeSeconds = bestTimeSeconds;
    }

    public static ObjectBoardDynamicHeaderRawData buildKeepingPreviousBestTime(ObjectBoardDynamicHeaderRawData matchDynRaw,
        int previousBestTimeSeconds, int previousBestScoreRounds)
    {
        return new ObjectBoardDynamicHeaderRawData(matchDynRaw.boardId, matchDynRaw.diffType, matchDynRaw.langType,
            matchDynRaw.currentMatchSecondsPlayed,
            previousBestTimeSeconds);
    }
}
