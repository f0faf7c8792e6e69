/// <summary>
/// Enumerates six game screens, from the splash screen to the shop.
/// </summary>
public enum ObjectScreenType {
    SPLASH,
    MAIN_MENU,
    SELECT_BOARD,
    MATCH,
    SETTINGS,
    SHOP,
}
