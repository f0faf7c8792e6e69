/// <summary>
/// Enumerates three app store choices: Google Play, Amazon, Samsung.
/// </summary>
public enum AppStoreType {
    STORE_GOOGLE_PLAY,
    STORE_AMAZON,
    STORE_SAMSUNG
};
