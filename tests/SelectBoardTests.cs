/*
 * Tests board select's paging and its sound toggle from screen dumps; Cells counts the boardCell
 * entries in a dump.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class SelectBoardTests
{
    private static int Cells(string screen) => Regex.Matches(screen, "boardCell").Count;

    [Fact]
    public void PagesOfCellsSizedToTheGridAndThePageIsRemembered()
    {
        GameSession session = GameSession.Start();
        string screen = session.Do("click easyBtn\nscreen");
        // The first page holds nine cells. The second holds three starting at board 10, and it is
        // still the page shown after going home and back.
        Assert.Equal(9, Cells(screen));
        Assert.Contains("buttons: nextPageBtn, homeBtn", screen);

        screen = session.Do("click nextPageBtn\nclick homeBtn\nclick easyBtn\nscreen");
        Assert.Equal(3, Cells(screen));
        Assert.Contains("text boardNum: \"10\"", screen);
        Assert.Contains("buttons: prevPageBtn, homeBtn", screen);

        // A landscape resize regrids the cells, so the first page then holds five.
        screen = session.Do("resize 1920 1080\nclick prevPageBtn\nscreen");
        Assert.Equal(5, Cells(screen));
        session.Do("key escape");
        Assert.Equal("screenMenu", GameSession.Scene);
    }

    [Fact]
    public void TheSoundToggleSavesTheSettingAndTheSoundManagerFollows()
    {
        GameSession session = GameSession.Start();
        Assert.Contains("sounds: click_button\n", session.Do("click easyBtn\nscreen"));
        // With sound off, opening board 1 plays nothing; after back, the toggle reads off, and
        // turning it on plays the click again.
        Assert.Contains("sounds: \n", session.Do("click soundToggle\nclick 1\nscreen"));
        Assert.False(GameSession.Game.prefsManager.isSoundEffectsOn());

        session.Do("click backBtn");
        Assert.Contains("toggle soundToggle: off", session.Screen());
        Assert.Contains("sounds: click_button\n", session.Do("click soundToggle\nscreen"));
    }
}
