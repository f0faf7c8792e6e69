using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Begins the engine afresh and runs the game the way the start does, on a fresh save folder (or a
/// given one, for a restart), driven by the start's own typed commands.
/// </summary>
public sealed class GameSession
{
    public readonly string SaveFolder;
    public readonly Shell Shell = new Shell();

    private GameSession(string saveFolder)
    {
        SaveFolder = saveFolder;
    }

    public static string NewFolder() => Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    /// <summary>Clears the engine and the game's own statics; before is run before the game launches.</summary>
    public static void BeginEngine(Action before = null)
    {
        Engine.Reset(1);
        gameManagerScript.objectGame = null;
        // The bonus object's place comes from this generator; a fixed seed keeps every run alike.
        typeof(ObjectUtil).GetField("rand", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new System.Random(1));
        foreach (string field in new[] { "m_StoreController", "m_StoreExtensionProvider" })
        {
            typeof(ObjectPurchaseManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        before?.Invoke();
    }

    /// <summary>Launches to the main menu.</summary>
    public static GameSession Start(string saveFolder = null, SystemLanguage deviceLanguage = SystemLanguage.English, Action before = null)
    {
        BeginEngine(before);
        var session = new GameSession(saveFolder ?? NewFolder());
        GameHost.Launch(session.SaveFolder, deviceLanguage);
        session.Do("wait 0.5");
        Assert.Equal("screenMenu", Scene);
        return session;
    }

    /// <summary>A bare game object with gameManagerScript on a folder, as the databases' tests need.</summary>
    public static gameManagerScript Bare(string saveFolder)
    {
        BeginEngine();
        Directory.CreateDirectory(saveFolder);
        Application.dataPath = GameHost.FindGameFolder();
        Application.persistentDataPath = saveFolder;
        return new GameObject("GameManager").AddComponent<gameManagerScript>();
    }

    public static gameManagerScript Game => gameManagerScript.objectGame;
    public static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    /// <summary>Runs the commands, one a line, and returns what the last one printed.</summary>
    public string Do(string commands)
    {
        string output = string.Empty;
        foreach (string line in commands.Split('\n')) output = Shell.Run(line);
        Assert.DoesNotContain("ERROR", output);
        Assert.DoesNotContain("No active control", output);
        return output;
    }

    public string Screen() => Do("screen");

    public class BoardObject
    {
        public int X, Y;
        public string Name, Flags;
    }

    /// <summary>The board objects that `screen` lists, with their pixel positions.</summary>
    public static List<BoardObject> Objects(string screen) =>
        Regex.Matches(screen, @"object (\d+) (\d+) (.+?) \(\S+\)(.*)").Cast<Match>()
            .Select(m => new BoardObject { X = int.Parse(m.Groups[1].Value), Y = int.Parse(m.Groups[2].Value), Name = m.Groups[3].Value, Flags = m.Groups[4].Value }).ToList();

    public static string Text(string screen, string name) => Regex.Match(screen, "text " + name + ": \"([^\"]*)\"").Groups[1].Value;

    /// <summary>Opens a board from the menu or board select, closes a dialog it opens with, and finds every object.</summary>
    public string Finish(string difficultyButton, int board, bool findBonus = false)
    {
        if (Scene == "screenMatch") Do("wait 3\nclick endOkBtn\nwait 1.5");
        if (Scene == "screenMenu") Do("click " + difficultyButton);
        string screen = Do("click " + board + "\nwait 1.5\nscreen");
        if (screen.Contains("dialogOkBtn")) screen = Do("click dialogOkBtn\nwait 0.2\nscreen");
        if (findBonus)
        {
            BoardObject bonus = Objects(screen).Single(o => o.Name == "bonus");
            Do("tap " + bonus.X + " " + bonus.Y);
        }
        while (!Game.currentMatch.isAnimatingMatchEnd) screen = TapTarget();
        return screen;
    }

    /// <summary>Taps an object of the element the match is asking for.</summary>
    public string TapTarget()
    {
        ObjectCurrentMatch match = Game.currentMatch;
        int elementId = match.boardRawData.targetElementsList[match.foundIconsList.Count];
        return TapObject(Game.databaseManager.GetElementData(elementId).getElementStringsByLang(Game.selectedLangType).wordOne);
    }

    /// <summary>
    /// Taps the still object of that name farthest from the bonus object, on its side away from the
    /// bonus, so the bonus never takes the tap.
    /// </summary>
    public string TapObject(string name)
    {
        List<BoardObject> objects = Objects(Screen());
        BoardObject bonus = objects.FirstOrDefault(o => o.Name == "bonus");
        BoardObject target = objects.Where(o => o.Name == name && !o.Flags.Contains("falling"))
            .OrderByDescending(o => bonus == null ? 0 : Math.Abs(o.X - bonus.X) + Math.Abs(o.Y - bonus.Y)).First();
        if (bonus != null && Math.Abs(target.X - bonus.X) < 100 && Math.Abs(target.Y - bonus.Y) < 100)
        {
            target.X += Math.Sign(target.X - bonus.X) * 35;
            target.Y += Math.Sign(target.Y - bonus.Y) * 35;
        }
        return Do("tap " + target.X + " " + target.Y + "\nscreen");
    }
}
