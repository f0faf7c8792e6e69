/*
 * Tests the main menu: cycling the language and keeping it across a restart, the four difficulty
 * buttons, the store's refusal of unpaid ad removal, and escape quitting. Every test starts fresh,
 * and the language test restarts on the same save folder to read what was saved.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void LanguageButtonsWrapAreSavedAndReloadNamesAndArt()
    {
        GameSession session = GameSession.Start();
        // Next goes from English to Spanish; two steps back from Spanish reach German. The name of
        // element 1, version 0 follows each switch.
        Assert.Contains("\"Español\"", session.Do("click nextLangBtn\nscreen"));
        Assert.Equal("perro", GameSession.Game.elementManager.getElementName(1, 0));
        string screen = session.Do("click prevLangBtn\nclick prevLangBtn\nscreen");
        Assert.Contains("text selectedLang: \"Deutsch\"", screen);
        Assert.Contains("talkText [talkText_DE]", screen);
        Assert.Contains("easyBtn [easyBtn_DE]", screen);
        Assert.Equal("Hund", GameSession.Game.elementManager.getElementName(1, 0));

        Assert.Contains("\"Deutsch\"", GameSession.Start(session.SaveFolder).Screen());
    }

    [Fact]
    public void DifficultyButtonsOpenBoardSelectWithTheirDifficulty()
    {
        GameSession session = GameSession.Start();
        var buttons = new[] { "easyBtn", "mediumBtn", "hardBtn", "insaneBtn" };
        // Buttons are zipped in order with ObjectDifficultyType.values, so this array must keep
        // that order; Assert.Same checks the exact instance.
        foreach (var (button, difficulty) in buttons.Zip(ObjectDifficultyType.values, (b, d) => (b, d)))
        {
            session.Do("click " + button);
            Assert.Equal("screenSelectBoard", GameSession.Scene);
            Assert.Same(difficulty, GameSession.Game.selectedDiffType);
            session.Do("click homeBtn");
        }
    }

    [Fact]
    public void RemoveAdsIsRefusedUnpaidAndEscapeQuits()
    {
        GameSession session = GameSession.Start();
        // The unpaid purchase is refused, so the button stays and ads stay on.
        Assert.Contains("removeAdsBtn", session.Do("click removeAdsBtn\nscreen"));
        Assert.Contains(Debug.messages, m => m == "[store] purchase of object_remove_ads_v1 refused: not paid");
        Assert.False(GameSession.Game.adsManager.isAdsRemoved());

        session.Do("key escape");
        Assert.True(Application.quitRequested);
    }
}
