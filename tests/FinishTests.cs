/*
 * Plays the game end to end through GameSession scripts of clicks, waits, key presses, resizes and
 * screen dumps. Finish is a helper that completes a board in a level. The tests check what the
 * session shows on screen, the saved headers through GameSession.Game.databaseManager, and star
 * counts, prefs, opened URLs and ad counts. They follow a finished match through its best time,
 * the end panel's stars, the rewarded video, the flight back to board selection, the store
 * message, the rating prompt and interstitial ads.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FinishTests
{
    /// <summary>
    /// Reads the saved header of a very easy English board, where the best time and the running
    /// match seconds are kept.
    /// </summary>
    private static ObjectBoardDynamicHeaderRawData Header(int board) =>
        GameSession.Game.databaseManager.GetDynBoardHeaderBySeqNum(board, ObjectDifficultyType.VERYEASY, ObjectLanguageType.EN);

    [Fact]
    public void FindingTheTargetsKeepsTheBestTimeThenPlayGoesOnUntilEveryObjectIsFound()
    {
        GameSession session = GameSession.Start();
        session.Do("click easyBtn\nclick 1\nclick dialogOkBtn\nwait 1.5");
        for (int i = 0; i < 3; i++) session.TapTarget();
        // Three target taps, then a fourth whose word label is checked; the fourth tap finds the
        // last target of board 1.
        Assert.Equal("an apple", GameSession.Text(session.TapTarget(), "wordLabel"));
        int bestTime = GameSession.Game.currentMatch.totalSecondsPlayed;
        Assert.Equal(bestTime, Header(1).bestTimeSeconds);
        // The best time is saved as soon as the targets are found, but the match-end animation has
        // not started, so play goes on with the remaining objects.
        Assert.False(GameSession.Game.currentMatch.isAnimatingMatchEnd);

        session.Finish("easyBtn", 1);
        Assert.Equal(0, Header(1).currentMatchSecondsPlayed);
        // Finishing resets the running seconds to 0 and removes the stored found elements.
        Assert.Empty(GameSession.Game.databaseManager.GetDynBoardElements(1, ObjectDifficultyType.VERYEASY, ObjectLanguageType.EN));

        session.Do("wait 3\nclick endOkBtn\nwait 1.5\nclick 1\nwait 3");
        session.Finish("easyBtn", 1);
        // Board 1 is played again after the end panel, and the saved best time is the same as
        // after the first finish.
        Assert.Equal(bestTime, Header(1).bestTimeSeconds);
    }

    [Fact]
    public void TheEndPanelLightsEachEarnedStarInTurnAndAddsThem()
    {
        GameSession session = GameSession.Start();
        // nextLangBtn changes the language before a medium win with the bonus found. The dump 1.2
        // seconds later shows the title in the new language.
        string screen = session.Do("click nextLangBtn") + session.Finish("mediumBtn", 1, findBonus: true) + session.Do("wait 1.2\nscreen");
        Assert.Contains("text endTitle: \"Felicidades\"", screen);
        Assert.Contains("banner: none", screen);
        // At this point only the first star is lit; the others light up during the next 3 seconds.
        Assert.Contains("endPanelBkg, starFinished\n", screen);
        Assert.DoesNotContain("starAllObjects", screen);

        screen = session.Do("wait 3\nscreen");
        Assert.Contains("starFinished, starAllObjects, starFirstOfDay, starBonus, starDifficulty, starsTotal", screen);
        Assert.Contains("text starsTotalText: \"Total: 8x\"", screen);
        Assert.Contains("win_game", screen);
        Assert.Contains("banner: 320x50", screen);
        // With every star lit, the panel total, the star manager's count and the banner all
        // appear: 8 stars.
        Assert.Equal(8, GameSession.Game.starManager.getCountOfStars());

        session.Do("click endOkBtn\nclick homeBtn");
        Assert.Contains("starDifficulty, starsTotal", session.Finish("mediumBtn", 1) + session.Do("wait 3\nscreen"));
        // Finishing the same board again without the bonus still lights the difficulty star and
        // raises the count from 8 to 12.
        Assert.Equal(8 + 2 * 2, GameSession.Game.starManager.getCountOfStars());
    }

    [Fact]
    public void TheRewardedVideoDoublesTheStarsOnce()
    {
        GameSession session = GameSession.Start();
        string screen = session.Finish("easyBtn", 1) + session.Do("wait 3\nscreen");
        // Easy board 1 gives 3 stars, shown as "+3" on the video button.
        Assert.Contains("text rewardedVideoBtnText: \"+3\"", screen);
        screen = session.Do("click rewardedVideoBtn\nwait 1\nscreen");
        Assert.Contains("text starsTotalText: \"Total: 6x\"", screen);
        Assert.DoesNotContain("rewardedVideoBtn", screen);
        // Watching the video adds the same 3 again, for a total of 6, and hides the button.
        Assert.Equal(6, GameSession.Game.starManager.getCountOfStars());
        // The button comes back on the next finish, so the doubling can be used once per finish.
        Assert.Contains("rewardedVideoBtn", session.Finish("easyBtn", 2) + session.Do("wait 3\nscreen"));
    }

    [Fact]
    public void OkFliesTheStarToTheCellThenShowsTheStoreMessageOnceThenTheRatingPrompt()
    {
        GameSession session = GameSession.Start();
        session.Do("wait 0.1");
        // After a short first wait the star count is set to 17; both store-message tests start
        // from 17 stars.
        GameSession.Game.prefsManager.setNewStarCount(17);
        string screen = session.Finish("easyBtn", 2) + session.Do("wait 3\nclick endOkBtn\nscreen");
        Assert.Contains("images: bigStar", screen);
        // Half a second after OK only the big star is in flight and no dialog is open yet.
        Assert.DoesNotContain("dialog:", session.Do("wait 0.5\nscreen"));
        screen = session.Do("wait 1\nscreen");
        Assert.Contains("images: boardStar", screen);
        Assert.Contains("text bestTime: \"00:0", screen);
        // The star has landed in the board cell, the best time shows, and the store dialog opens
        // on the board selection scene.
        Assert.Contains("dialog: \"Visit Store\"", screen);
        Assert.Equal("screenSelectBoard", GameSession.Scene);
        // Escape closes the dialog without leaving the scene.
        Assert.DoesNotContain("dialog:", session.Do("key escape\nscreen"));
        Assert.Equal("screenSelectBoard", GameSession.Scene);

        session.Finish("easyBtn", 3);
        // The win on board 3 brings no dialog, so the store message is shown only once.
        Assert.DoesNotContain("dialog:", session.Do("wait 3\nclick endOkBtn\nwait 1.5\nscreen"));
        session.Finish("easyBtn", 4);
        screen = session.Do("wait 3\nclick endOkBtn\nwait 1.5\nscreen");
        Assert.Contains("dialogYesBtn", screen);
        session.Do("click dialogNoBtn");
        // The win on board 4 brings the rating prompt; No counts one remind-me-later and opens no
        // URL.
        Assert.Equal(1, GameSession.Game.prefsManager.getRemindMeLaterCount());
        Assert.Empty(Application.openedUrls);
    }

    [Fact]
    public void AWinWhoseCellIsNotShownHidesTheStarAndStillBringsTheStoreMessage()
    {
        GameSession session = GameSession.Start();
        session.Do("wait 0.1");
        GameSession.Game.prefsManager.setNewStarCount(17);
        session.Finish("easyBtn", 7);
        // At 1080x500 board 7's cell is not shown, so there is no cell number and no big star, yet
        // the store dialog still opens.
        string screen = session.Do("wait 3\nresize 1080 500\nclick endOkBtn\nwait 1\nscreen");
        Assert.DoesNotContain("boardNum", screen);
        Assert.DoesNotContain("bigStar", screen);
        Assert.Contains("dialog: \"Visit Store\"", screen);
    }

    [Fact]
    public void TheRatingPromptYesOpensTheStoreAndAnInterstitialComesWhenTimeAllows()
    {
        // The hook runs before the session starts and makes interstitial requests come back
        // unfilled while the first three boards are finished.
        GameSession session = GameSession.Start(before: () => GoogleMobileAds.Api.InterstitialAd.noFill = true);
        for (int board = 1; board <= 3; board++) session.Finish("easyBtn", board);
        session.Do("wait 3\nclick endOkBtn\nwait 1.5\nclick dialogYesBtn");
        Assert.Equal("market://details?id=" + Application.identifier, Application.openedUrls.Single());
        // Yes opens only the market link for the app's identifier and marks rating as finished.
        Assert.True(GameSession.Game.prefsManager.isRatingFinished());

        GoogleMobileAds.Api.InterstitialAd.noFill = false;
        session.Do("wait 600");
        session.Finish("easyBtn", 4);
        session.Do("wait 3\nclick endOkBtn\nwait 1.5");
        // After 600 seconds with ads filled again, the OK after the next win shows exactly one
        // interstitial.
        Assert.Equal(1, GoogleMobileAds.Api.InterstitialAd.shownCount);
    }
}
