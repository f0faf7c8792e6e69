/// <summary>
/// Three named settings as static instances, each with a default value of 1. values lists them in
/// declaration order for iteration. The name is private and read through GetName, and no lookup by
/// name exists here.
/// </summary>
public class ObjectSettingType
{
    public readonly int defaultVal;
    private readonly string name;

    public static readonly ObjectSettingType SHAKE_OBJECT = new ObjectSettingType("SHAKE_OBJECT", 1);
    public static readonly ObjectSettingType SCREEN_AUTOROTATE = new ObjectSettingType("SCREEN_AUTOROTATE", 1);
    public static readonly ObjectSettingType ALWAYS_PLAY_ELEMENT_NAME = new ObjectSettingType("ALWAYS_PLAY_ELEMENT_NAME", 1);

    public static readonly ObjectSettingType[] values = {SHAKE_OBJECT, SCREEN_AUTOROTATE, ALWAYS_PLAY_ELEMENT_NAME};

    private ObjectSettingType(string name, int defaultVal)
    {
        this.defaultVal = defaultVal;
        this.name = name;
    }

    public string GetName()
    {
        return name;
    }
}
