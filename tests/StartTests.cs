/*
 * Checks that a first launch takes the device language and that a restart with another device
 * language keeps the saved one, along with the database versions, element count and execution
 * count after the first run.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartUpReachesTheMenuInTheDeviceLanguageOnceThenTheSavedOne()
    {
        GameSession session = GameSession.Start(deviceLanguage: SystemLanguage.Portuguese);
        Assert.Contains("text selectedLang: \"Português\"", session.Screen());
        gameManagerScript game = GameSession.Game;
        Assert.Equal(2, game.databaseManager.GetDynamicDbVersion());
        Assert.Equal(1, game.databaseManager.GetStaticDbVersion());
        Assert.Equal(16, game.elementManager.getElementCount());
        Assert.Equal("cão", game.elementManager.getElementName(1, 0));
        // The first launch has recorded one execution.
        Assert.Equal(1, game.databaseManager.GetPrefsInt(ObjectPrefsManager.OBJECT_NUMBER_OF_EXECUTIONS, 0));

        // A German device on restart still shows Portuguese, because the saved choice outranks the
        // device language.
        GameSession restarted = GameSession.Start(session.SaveFolder, SystemLanguage.German);
        Assert.Contains("text selectedLang: \"Português\"", restarted.Screen());
    }
}
