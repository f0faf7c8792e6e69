/// <summary>
/// Immutable placement of one icon on a board, converting raw integers at construction. Scale goes
/// from percent to a factor, e.g. 85 becomes 0.85. Positions are multiplied by 10, e.g. 37 becomes
/// 370. The flip flag is forced off unless ObjectIntraMatchManager.elementHasFlip allows flipping
/// for that element.
/// </summary>
public class ObjectMatchIconRaw
{
    public readonly int boardId;
    public readonly ObjectDifficultyType diffType;
    public readonly int matchIconIndex;
    public readonly int elementId;
    public readonly int rotationDegrees;
    public readonly float scaleFactor;
    public readonly float xPosition;
    public readonly float yPosition;
    public readonly bool elementFlip;

    public ObjectMatchIconRaw(int boardId, ObjectDifficultyType diffType, int matchIconIndex, int elementId, int rotationDegrees,
        int scaleFactorPercent, int xPosition, int yPosition, bool elementFlipParam)
    {
        this.boardId = boardId;
        this.diffType = diffType;
        this.matchIconIndex = matchIconIndex;
        this.elementId = elementId;
        this.rotationDegrees = rotationDegrees;
        this.scaleFactor = scaleFactorPercent / 100f;
        this.xPosition = xPosition * 10;
        this.yPosition = yPosition * 10;

        if (!ObjectIntraMatchManager.elementHasFlip(elementId))
        {
            elementFlipParam = false;
        }
        this.elementFlip = elementFlipParam;



    }
}
