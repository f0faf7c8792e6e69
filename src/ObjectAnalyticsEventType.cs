/// <summary>
/// Enumerates analytics event kinds, grouped by the screen or action they belong to: splash, main
/// menu, settings, shop, board selection, match, end of match and earned stars.
/// </summary>
public enum ObjectAnalyticsEventType {
    SPLASH_START_APP,

    SCREEN_MAIN_MENU,
    CLICK_BUY_REMOVE_ADDS_BTN,

    SCREEN_SETTINGS,
    CHANGE_SETTING,

    SCREEN_SHOP,
    BUY_NEW_OBJECT_WITH_STARS,
    BUY_ALL_OBJECTS,

    SCREEN_SELECT_BOARD,

    NEW_LANG_SELECTED,
    NEW_DIFF_SELECTED,
    SHOW_RATE_GAME,
    SHOW_INTERSTITIAL,
    ACCEPT_RATE_GAME,
    REFUSE_RATE_GAME,

    SCREEN_MATCH,
    REWARDED_VIDEO_STARTED,
    REWARDED_VIDEO_FINISHED_REWARD,

    FIND_CHALLENGE,
    EXIT_UNFINISHED_MATCH,

    SHOW_MATCH_END_PANEL,

    EARNED_STAR_TYPE,
    NUM_EARNED_STARS_STARS,
};
