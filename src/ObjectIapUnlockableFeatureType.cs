/// <summary>
/// Enumerates two features an in-app purchase can unlock: ad removal, all elements.
/// </summary>
public enum ObjectIapUnlockableFeatureType {
    REMOVE_ADS,
    SHOW_ALL_ELEMENTS
}
