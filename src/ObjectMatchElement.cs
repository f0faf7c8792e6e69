/// <summary>
/// One version of an element with its availability flag. The flag can only change from false to
/// true, through setAsAvailable. The int constructor treats any value above 0 as available, so 0
/// and negatives mean unavailable. name starts empty.
/// </summary>
public class ObjectMatchElement
{
    public readonly int elementId;
    public readonly int versionId;
    private bool availability;
    
    public string name = string.Empty;

    public ObjectMatchElement(int elementId, int versionId, bool availability)
    {
        this.elementId = elementId;
        this.versionId = versionId;
        this.availability = availability;
    }

    public ObjectMatchElement(int elementId, int versionId, int availableFlag)
    {
        this.elementId = elementId;
        this.versionId = versionId;
        this.availability = availableFlag > 0;
    }

    public bool getAvailability()
    {
        return availability;
    }

    public void setAsAvailable()
    {
        availability = true;
    }
}
