/*
 * Drives whole matches through GameSession's typed commands, then checks the screen dump, the live
 * match state and the saved databases. Each test calls GameSession.Start, which resets the engine
 * and the game's statics and uses a new save folder, so tests share no saved progress; parallel
 * runs are turned off for the assembly because that engine state is static. Open covers the usual
 * VERYEASY start. TapObject picks a still object away from the bonus so that a tap lands on the
 * object that was named.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests
{
    /// <summary>Opens a VERYEASY board from the menu and closes the first-bonus dialog if it shows.</summary>
    private static string Open(GameSession session, int board)
    {
        // The short wait lets the board's objects appear before the dump is taken, because Objects
        // can only find what the dump lists.
        string screen = session.Do("click easyBtn\nclick " + board + "\nwait 0.2\nscreen");
        // Only some starts open a dialog, so the dump decides; after closing it a fresh dump is
        // taken, because the first one still shows the dialog.
        return screen.Contains("dialogOkBtn") ? session.Do("click dialogOkBtn\nwait 0.2\nscreen") : screen;
    }

    [Fact]
    public void ACellStartsANewMatchAndResumesAnUnfinishedOneWhereItWas()
    {
        GameSession session = GameSession.Start();
        string screen = session.Do("click easyBtn\nclick 1\nscreen");
        // The dialog is closed by hand here instead of through Open, so that its title can be
        // checked on a first start.
        Assert.Contains("dialog: \"Challenge\"", screen);
        session.Do("click dialogOkBtn");
        session.TapObject("a dog");
        // Six seconds passes the five-second mark that BackSaves... shows a match needs before
        // back keeps it as Unfinished.
        screen = session.Do("wait 6\nclick backBtn\nscreen");
        Assert.Contains("text unfinished: \"Unfinished\"", screen);

        // Resuming skips the dialog and keeps progress: the word started at "three dogs", one dog
        // was tapped, so "two dogs" remains, with two dog objects and the clock at 00:06.
        screen = session.Do("click 1\nscreen");
        Assert.DoesNotContain("dialog:", screen);
        Assert.Equal("two dogs", GameSession.Text(screen, "wordLabel"));
        Assert.Equal("00:06", GameSession.Text(screen, "clock"));
        Assert.Equal(2, GameSession.Objects(screen).Count(o => o.Name == "a dog"));
    }

    [Fact]
    public void ARightTapRemovesTheTargetAndAWrongTapShakesAndCostsFiveSeconds()
    {
        GameSession session = GameSession.Start();
        string screen = Open(session, 2);
        Assert.Equal("two apples", GameSession.Text(screen, "wordLabel"));
        Assert.Contains("langFlag [flag_EN]", screen);

        // The word drops from "two apples" to "an apple" and the bar shows 0.25. The tapped apple
        // stays listed but flagged falling, which is why TapObject skips falling objects.
        screen = session.TapObject("an apple");
        Assert.Equal("an apple", GameSession.Text(screen, "wordLabel"));
        Assert.Contains("progressBar filled 0.25", screen);
        Assert.Contains("sounds: click_icon", screen);
        Assert.Contains(GameSession.Objects(screen), o => o.Name == "an apple" && o.Flags.Contains("falling"));

        // A ball tap while an apple is asked for is wrong. The clock jumps to 00:05 at once and
        // turns red, which shows five seconds added to the elapsed time, not seconds that passed.
        screen = session.TapObject("a ball");
        Assert.Equal("00:05", GameSession.Text(screen, "clock"));
        Assert.Contains("text clock: \"00:05\" (red)", screen);
        Assert.Contains("sounds: click_wrong_icon", screen);
        Assert.Contains(GameSession.Objects(screen), o => o.Name == "a ball" && o.Flags.Contains("shakeWrongTrg"));
    }

    [Fact]
    public void EmptySpaceALongPressAndATapThatClosesADialogAreNotBoardTaps()
    {
        GameSession session = GameSession.Start();
        string screen = session.Do("click easyBtn\nclick 1\nwait 0.2\nscreen");
        // The ball's place is pinned to a fixed window before any tap, so the empty spot at 300
        // 200 is known to be away from it.
        GameSession.BoardObject ball = GameSession.Objects(screen).Single(o => o.Name == "a ball");
        Assert.InRange(ball.X, 440, 640);
        Assert.InRange(ball.Y, 860, 1060);
        // Only click_button, from the dialog's button, is heard; neither the tap that closed the
        // dialog nor the empty tap made a board sound.
        screen = session.Do("click dialogOkBtn\ntap 300 200\nscreen");
        Assert.Contains("sounds: click_button\n", screen);

        GameSession.BoardObject dog = GameSession.Objects(screen).First(o => o.Name == "a dog");
        // A press held for 0.6 s of engine time is a long press: the word stays "three dogs" and
        // no click sound plays.
        Input.PressMouse(dog.X, dog.Y);
        Engine.Run(0.6f);
        Input.ReleaseMouse();
        screen = session.Do("wait 0.1\nscreen");
        Assert.Equal("three dogs", GameSession.Text(screen, "wordLabel"));
        Assert.DoesNotContain("click_", screen);
    }

    [Fact]
    public void TheClockCountsWholeSecondsAndStopsWhileADialogIsOpen()
    {
        // formatTime takes seconds: 3723 is 1 h 2 min 3 s and shows hours, while 3599 stays as
        // minutes and seconds.
        Assert.Equal("1:02:03", ObjectUtil.formatTime(3723));
        Assert.Equal("59:59", ObjectUtil.formatTime(3599));
        GameSession session = GameSession.Start();
        // The dialog stays open for three seconds, yet the clock still reads 00:00.
        string screen = session.Do("click easyBtn\nclick 1\nwait 3\nscreen");
        Assert.Equal("00:00", GameSession.Text(screen, "clock"));
        // After the dialog closes, 2.5 s shows as 00:02 because only whole seconds are counted.
        screen = session.Do("click dialogOkBtn\nwait 2.5\nscreen");
        Assert.Equal("00:02", GameSession.Text(screen, "clock"));
    }

    [Fact]
    public void HintsComeAfterEachShakePeriod()
    {
        GameSession session = GameSession.Start();
        Open(session, 1);
        // At 10.5 s a hint image and the dog's sound arrive, but nothing shakes yet.
        string screen = session.Do("wait 10.5\nscreen");
        Assert.Contains("hintImage [elem001_", screen);
        Assert.Contains("dog_bark", screen);
        Assert.DoesNotContain("shakeTrg", screen);
        // Ten more seconds put exactly one dog on the shaked layer with the shakeTrg flag.
        screen = session.Do("wait 10\nscreen");
        Assert.Single(GameSession.Objects(screen), o => o.Name == "a dog" && o.Flags == " layer:shakedLayer shakeTrg");

        // With Shake objects turned off, board 2 shows nothing at 20.5 s. At 30.5 s an apple is
        // moved to the shaked layer but gets no shakeTrg flag.
        session.Do("click backBtn\nclick homeBtn\nclick settingsBtn\nclick Shake objects\nclick okBtn");
        screen = session.Do("click easyBtn\nclick 2\nwait 20.5\nscreen");
        Assert.DoesNotContain("layer:shakedLayer", screen);
        screen = session.Do("wait 10\nscreen");
        Assert.Single(GameSession.Objects(screen), o => o.Name == "an apple" && o.Flags == " layer:shakedLayer");
    }

    [Fact]
    public void TheBonusCountsDownTapsAreSavedAndItGoesWhenTimeRunsOut()
    {
        GameSession session = GameSession.Start();
        string screen = Open(session, 1);
        // The bonus counts down from ten seconds; at 10.2 s it reads 00:00 and the bonus object is
        // gone.
        Assert.Equal("00:10", GameSession.Text(screen, "bonusTime"));
        screen = session.Do("wait 10.2\nscreen");
        Assert.Equal("00:00", GameSession.Text(screen, "bonusTime"));
        Assert.DoesNotContain(GameSession.Objects(screen), o => o.Name == "bonus");

        screen = session.Do("click backBtn\nclick 2\nwait 1.5\nscreen");
        // Tapping board 2's bonus at its listed pixel place marks the challenge found, and the
        // dynamic database already holds the challenge element, so the find is saved.
        GameSession.BoardObject bonus = GameSession.Objects(screen).Single(o => o.Name == "bonus");
        session.Do("tap " + bonus.X + " " + bonus.Y);
        Assert.True(GameSession.Game.currentMatch.hasFoundChallenge);
        Assert.Contains(GameSession.Game.databaseManager.GetDynBoardElements(2, ObjectDifficultyType.VERYEASY, ObjectLanguageType.EN),
            e => e.matchIconIndex == ObjectConfigConstants.CHALLENGE_ELEMENT_ID);
    }

    [Fact]
    public void DragPansInsideTheBoardZoomStaysInItsLimitsAndAResizeKeepsObjectsTappable()
    {
        GameSession session = GameSession.Start();
        string screen = session.Do("click insaneBtn\nclick 1\nclick dialogOkBtn\nwait 14\nscreen");
        int bikeX = GameSession.Objects(screen).Single(o => o.Name == "a bike").X;
        // A 300-pixel drag moves the bike by the same amount, within five pixels either way.
        screen = session.Do("drag 500 900 800 900\nscreen");
        Assert.InRange(GameSession.Objects(screen).Single(o => o.Name == "a bike").X, bikeX + 295, bikeX + 305);
        // A drag far past the edge still leaves the dog in view, so panning stops inside the
        // board.
        screen = session.Do("drag 500 900 -3000 900\nscreen");
        Assert.Contains(GameSession.Objects(screen), o => o.Name == "a dog");
        // Zoom is clamped: far in stops at an orthographic size of 2, far out stops near 27.
        session.Do("zoom -100");
        Assert.Equal(2f, Camera.main.orthographicSize);
        session.Do("zoom 100");
        Assert.InRange(Camera.main.orthographicSize, 26.9f, 27.1f);

        screen = session.Do("resize 1920 1080\nwait 0.5\nscreen");
        // After the landscape resize, the objects other than the bonus read car, bike, apple from
        // left to right.
        Assert.Equal(new[] { "a car", "a bike", "an apple" }, GameSession.Objects(screen).Where(o => o.Name != "bonus").OrderBy(o => o.X).Select(o => o.Name));
        string label = GameSession.Text(screen, "wordLabel");
        screen = session.TapObject("a car");
        // The label is read before the tap. A car tap while "a ball" is asked gives the wrong
        // sound, so resized positions still hit objects.
        Assert.Equal("a ball", label);
        Assert.Contains("sounds: click_wrong_icon", screen);
    }

    [Fact]
    public void NamesAreSpokenAndThePlayNameButtonsSwitchTheSetting()
    {
        GameSession session = GameSession.Start();
        string screen = Open(session, 1);
        Assert.Contains("elem001c3", screen);
        // While the play-name setting is on, sound names beginning elem001c appear when the board
        // opens and after a dog tap.
        Assert.Contains("elem001c2", session.TapObject("a dog") + session.Do("wait 1\nscreen"));

        // playNameOnBtn turns the setting off, and the button changes to playNameOffBtn.
        session.Do("click playNameOnBtn");
        Assert.False(GameSession.Game.prefsManager.isSettingOn(ObjectSettingType.ALWAYS_PLAY_ELEMENT_NAME));
        screen = session.TapObject("a dog") + session.Do("wait 1\nscreen");
        Assert.DoesNotContain("elem001c", screen);
        Assert.Contains("playNameOffBtn", screen);

        // After the setting is turned back on and the language changed, board 3 shows no play-name
        // button while the setting stays on.
        screen = session.Do("click playNameOffBtn\nclick backBtn\nclick homeBtn\nclick nextLangBtn\nclick easyBtn\nclick 3\nscreen");
        Assert.DoesNotContain("playName", screen);
        Assert.True(GameSession.Game.prefsManager.isSettingOn(ObjectSettingType.ALWAYS_PLAY_ELEMENT_NAME));
    }

    [Fact]
    public void BackSavesAMatchOfFiveSecondsOrMoreAndEscapeClosesADialogFirst()
    {
        GameSession session = GameSession.Start();
        // Escape with the dialog open only closes it; the match stays.
        session.Do("click easyBtn\nclick 1\nkey escape");
        Assert.Equal("screenMatch", GameSession.Scene);
        // Three seconds and escape leave no Unfinished mark; five seconds and escape do.
        Assert.DoesNotContain("Unfinished", session.Do("wait 3\nkey escape\nscreen"));
        Assert.Contains("Unfinished", session.Do("click 1\nwait 5\nkey escape\nscreen"));
    }

    [Fact]
    public void TheBannerShowsAtTheBottomAndTheBoardLeavesRoomForIt()
    {
        GameSession session = GameSession.Start();
        // The two dumps are joined because the banner line shows up only after two more seconds.
        string screen = Open(session, 1) + session.Do("wait 2\nscreen");
        Assert.Contains("banner: 320x50, 131.25 px high", screen);
        var banner = (RectTransform)Engine.Objects.Single(o => o.name == "bannerBkg").transform;
        // The third argument is decimal precision, so the banner's rect height must match 131.25
        // to one place.
        Assert.Equal(131.25f, banner.rect.height, 1);
        // No object may sit at or below the banner's height plus a margin.
        Assert.All(GameSession.Objects(screen), o => Assert.True(o.Y > 131 + 40 + 50));
    }
}
