/*
 * Tests the settings screen: rows with translated labels and saved state, the analytics event a
 * toggle logs, and the screen rotation row's dependence on the device's rotation lock, which is
 * set before launch through Start's before hook.
 */
using UnityEngine;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void RowsShowTranslatedLabelsAndSavedStateAndTogglingSaves()
    {
        GameSession session = GameSession.Start();
        string screen = session.Do("click nextLangBtn\nclick settingsBtn\nscreen");
        // One next-language click turns the labels Spanish, and both rows start on.
        Assert.Contains("toggle settingRow \"Agitar objetos\": on", screen);
        Assert.Contains("toggle settingRow \"Siempre hable el nombre de los objetos\": on", screen);

        // A row is clicked by its label. okBtn returns to the menu with the preference off and a
        // CHANGE_SETTING event logged.
        session.Do("click Agitar objetos\nclick okBtn");
        Assert.Equal("screenMenu", GameSession.Scene);
        Assert.False(GameSession.Game.prefsManager.isSettingOn(ObjectSettingType.SHAKE_OBJECT));
        Assert.Contains(UnityEngine.Analytics.Analytics.events, e => e == "CHANGE_SETTING SHAKE_OBJECT=False");
        Assert.Contains("toggle settingRow \"Agitar objetos\": off", session.Do("click settingsBtn\nscreen"));
        session.Do("key escape");
        Assert.Equal("screenMenu", GameSession.Scene);
    }

    [Fact]
    public void AutoRotateNeedsTheDeviceRotationOn()
    {
        // The device rotation is set to 0 before launch, so the game sees it locked from the
        // start.
        GameSession session = GameSession.Start(before: () => Android.accelerometerRotation = 0);
        string screen = session.Do("click settingsBtn\nclick Screen rotation\nscreen");
        // While rotation is locked the click is refused: the row stays off and a toast explains
        // why.
        Assert.Contains("toggle settingRow \"Screen rotation\": off", screen);
        Assert.Contains("toast: \"Rotation is locked on the device.", screen);

        // Once unlocked, the row shows on; turning it off also clears landscape autorotation.
        Android.accelerometerRotation = 1;
        screen = session.Do("click okBtn\nclick settingsBtn\nscreen");
        Assert.Contains("toggle settingRow \"Screen rotation\": on", screen);
        session.Do("click Screen rotation");
        Assert.False(GameSession.Game.prefsManager.isSettingOn(ObjectSettingType.SCREEN_AUTOROTATE));
        Assert.False(Screen.autorotateToLandscapeLeft);
    }
}
