/// <summary>
/// Enumerates eight kinds of end-of-match text, from congratulations to challenge.
/// </summary>
public enum ObjectEndMatchTextType {
    CONGRATULATIONS,
    EARNED_STARS,
    FINISHED_MATCH,
    ALL_OBJECTS,
    FIRST_MATCH,
    DIFF_ADJUST,
    TOTAL,
    CHALLENGE
};
