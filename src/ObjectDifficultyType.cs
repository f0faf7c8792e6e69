/// <summary>
/// Defines four difficulty levels as static instances carrying per-level settings: zoom and drag
/// flags, a shake period taken from config constants, a continue flag, a stars multiplier, a
/// challenge time and a frameGarbageClean count. All four enable zoom, drag and continuing.
/// Multipliers rise 1, 2, 4, 7 and challenge times 10, 10, 30, 90. fromName scans values in order
/// and returns the first whose diffCode equals the string exactly and case-sensitively, else null.
/// A null argument also yields null, since string.Equals(null) is false.
/// </summary>
public class ObjectDifficultyType
{
    public readonly string diffCode;
    public readonly bool enableZoom;
    public readonly bool enableDrag;
    public readonly float shakePeriodSeconds;
    public readonly bool canContinueMatch;
    public readonly int starsMultiplier;
    public readonly int challengeTime;
    public readonly int frameGarbageClean;


    private ObjectDifficultyType(string diffCode, bool enableZoom, bool enableDrag, float shakePeriodSeconds, bool canContinueMatch, int starsMultiplier, int challengeTime, int frameGarbageClean)
    {
        this.diffCode = diffCode;
        this.enableZoom = enableZoom;
        this.enableDrag = enableDrag;
        this.shakePeriodSeconds = shakePeriodSeconds;
        this.canContinueMatch = canContinueMatch;
        this.starsMultiplier = starsMultiplier;
        this.challengeTime = challengeTime;
        this.frameGarbageClean = frameGarbageClean;
    }
    
    public static readonly ObjectDifficultyType VERYEASY = new ObjectDifficultyType("VERYEASY", true, true, ObjectConfigConstants.SHAKE_PERIOD_FOR_VERYEASY_SECONDS, true, 1, 10, 30);
    public static readonly ObjectDifficultyType EASY = new ObjectDifficultyType("EASY", true, true, ObjectConfigConstants.SHAKE_PERIOD_FOR_EASY_SECONDS, true, 2, 10, 35);
    public static readonly ObjectDifficultyType MEDIUM = new ObjectDifficultyType("MEDIUM", true, true, ObjectConfigConstants.SHAKE_PERIOD_FOR_MEDIUM_SECONDS, true, 4, 30, 60);
    public static readonly ObjectDifficultyType HARD = new ObjectDifficultyType("HARD", true, true, ObjectConfigConstants.SHAKE_PERIOD_FOR_HARD_SECONDS, true, 7, 90, 100);

    public static readonly ObjectDifficultyType[] values = {VERYEASY, EASY, MEDIUM, HARD};

    public static ObjectDifficultyType fromName(string elemName)
    {
        for (int i = 0; i < values.Length; i++)
        {
            if (values[i].diffCode.Equals(elemName))
            {
                return values[i];
            }
        }
        return null;
    }
}
