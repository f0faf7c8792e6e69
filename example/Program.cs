// The start: launches the game on a save folder, runs its frames and reads typed commands from
// standard input (see README). Screen positions are pixels from the bottom left, as in Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        // The first argument not starting with "--" names the save folder; with none, a "save"
        // folder beside the program is used.
        string save = args.FirstOrDefault(a => !a.StartsWith("--")) ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "save");
        var language = SystemLanguage.English;
        foreach (string arg in args.Where(a => a.StartsWith("--device-language=")))
        {
            // 18 is the length of "--device-language=", so the rest must be a SystemLanguage name,
            // which Enum.Parse matches case-sensitively and rejects with ArgumentException; if the
            // flag appears twice, the last one wins.
            language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), arg.Substring(18));
        }
        // Launch's summary requires the engine to be reset before it runs.
        Engine.Reset(Environment.TickCount);
        // The Android stub hands this value back when the game asks for the accelerometer_rotation
        // setting.
        if (args.Contains("--device-rotation-off")) Android.accelerometerRotation = 0;
        Directory.CreateDirectory(save);
        // The log is appended to, not replaced, and AutoFlush puts each line on disk as soon as it
        // is written; logWriter is set before Launch so startup messages are logged too.
        using (var log = new StreamWriter(Path.Combine(save, "game.log"), true) { AutoFlush = true })
        {
            Debug.logWriter = log;
            GameHost.Launch(save, language);
            var shell = new Shell();
            string line;
            // quitRequested is checked before reading, so a game that has quit does not wait for
            // another line; the loop also ends at end of input or when Run returns null for quit.
            while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            {
                string output = shell.Run(line);
                if (output == null) break;
                Console.Write(output);
            }
        }
        Console.WriteLine(Application.quitRequested ? "The game quit." : "Bye.");
        return 0;
    }
}

/// <summary>Carries out one typed command at a time and tells what the screen holds.</summary>
public class Shell
{
    /// <summary>
    /// The number of frames run after each input, so scripts can react before the output is
    /// gathered.
    /// </summary>
    private const int SettleFrames = 3;
    /// <summary>
    /// soundsSeen and errorsSeen count the entries of AudioSource.played and Debug.messages already
    /// reported, so each command shows only new ones.
    /// </summary>
    private int soundsSeen;
    private int errorsSeen;
    /// <summary>
    /// Time.time at the last Describe; starting at -1, the first screen counts every toast trigger
    /// with a time of zero or more.
    /// </summary>
    private float lastScreenTime = -1;

    /// <summary>Returns what the command prints, or null for quit.</summary>
    public string Run(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return string.Empty;
        // Every word after the command is parsed with the invariant culture, so "1.5" works in any
        // locale; a non-number becomes NaN, and a missing argument makes the numbers index throw.
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
        switch (words[0])
        {
            case "click":
                // The rest of the line is joined again, so names and labels with spaces still
                // match.
                return Click(string.Join(" ", words.Skip(1)));
            case "tap":
                // Press and release fall in separate frames, so scripts see the button down before
                // it goes up.
                Input.PressMouse(numbers[0], numbers[1]);
                Engine.Frame();
                Input.ReleaseMouse();
                Settle();
                return Errors();
            case "drag":
                Input.PressMouse(numbers[0], numbers[1]);
                Engine.Frame();
                // The pointer moves in ten even steps, one frame each; "drag 100 200 300 400"
                // passes (120,220) first and ends at (300,400).
                for (int step = 1; step <= 10; step++)
                {
                    Input.MoveMouse(numbers[0] + (numbers[2] - numbers[0]) * step / 10, numbers[1] + (numbers[3] - numbers[1]) * step / 10);
                    Engine.Frame();
                }
                Input.ReleaseMouse();
                Settle();
                return Errors();
            case "zoom":
                Input.Scroll(numbers[0]);
                Settle();
                return Errors();
            case "key":
                if (words.Length < 2 || words[1] != "escape") return "Only 'key escape' is known.\n";
                Input.PressKey(KeyCode.Escape);
                Settle();
                return Errors();
            case "wait":
                Engine.Run(numbers[0]);
                return Errors();
            case "resize":
                // The casts truncate, so "resize 720.9 1280" gives 720 by 1280.
                Screen.SetResolution((int)numbers[0], (int)numbers[1], true);
                Settle();
                return Errors();
            case "screen":
                return Describe();
            case "quit":
                return null;
            default:
                return "Unknown command: " + words[0] + "\n";
        }
    }

    private static void Settle()
    {
        for (int i = 0; i < SettleFrames; i++) Engine.Frame();
    }

    /// <summary>Presses and releases a Button or Toggle found by its object's name (NAME#N for the Nth), or by its label.</summary>
    private string Click(string target)
    {
        // A "#N" suffix picks the Nth match, so "okBtn#2" gives index 2 and target "okBtn"; a
        // target starting with '#' or with no number after it is used whole.
        int index = 1;
        int hash = target.LastIndexOf('#');
        if (hash > 0 && int.TryParse(target.Substring(hash + 1), out int n))
        {
            index = n;
            target = target.Substring(0, hash);
        }
        List<Selectable> controls = Controls().ToList();
        // Matching by name comes first, and label text is tried only when no name matched; the
        // label is the first Text among the control and its children.
        List<Selectable> matches = controls.Where(c => c.name == target).ToList();
        if (matches.Count == 0) matches = controls.Where(c => c.GetComponentInChildren<Text>()?.text == target).ToList();
        if (matches.Count < index) return "No active control '" + target + "'.\n";
        Selectable control = matches[index - 1];
        var pointer = new PointerEventData { position = new Vector2(Screen.width / 2f, Screen.height / 2f) };
        // A touch on a control reaches Input too, at the screen centre here.
        Engine.BeforeNextUpdate(() => control.OnPointerDown(pointer));
        Input.PressMouse(pointer.position.x, pointer.position.y);
        Engine.Frame();
        Engine.BeforeNextUpdate(() =>
        {
            control.OnPointerUp(pointer);
            (control as Button)?.OnPointerClick(pointer);
            (control as Toggle)?.OnPointerClick(pointer);
        });
        Input.ReleaseMouse();
        Settle();
        return Errors();
    }

    /// <summary>
    /// GetComponent gives one Selectable per object; both the object and that component must be
    /// active.
    /// </summary>
    private static IEnumerable<Selectable> Controls() =>
        Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Selectable>()).Where(s => s != null && s.isActiveAndEnabled);

    /// <summary>
    /// Only messages starting with "ERROR" are returned, yet errorsSeen moves to the full count, so
    /// other messages are passed over for good as well.
    /// </summary>
    private string Errors()
    {
        var text = new StringBuilder();
        foreach (string message in Debug.messages.Skip(errorsSeen).Where(m => m != null && m.StartsWith("ERROR"))) text.AppendLine(message);
        errorsSeen = Debug.messages.Count;
        return text.ToString();
    }

    public string Describe()
    {
        var text = new StringBuilder();
        text.AppendLine("scene: " + SceneManager.GetActiveScene().name);
        GameObject dialog = gameManagerScript.objectGame?.messageManager.dialog;
        // True for the toast, the dialog and the manager object itself. With no
        // gameManagerScript.objectGame the comparison with null is false, so nothing is excluded.
        bool InDialogOrToast(GameObject go) => go.transform.root.gameObject == gameManagerScript.objectGame?.gameObject;
        foreach (Text label in Engine.Objects.Where(o => o.activeInHierarchy && !InDialogOrToast(o)).Select(o => o.GetComponent<Text>()))
        {
            if (label == null || !label.enabled || string.IsNullOrEmpty(label.text)) continue;
            // The colour is appended only when its ToString() is not "white".
            text.AppendLine("  text " + label.name + ": \"" + label.text + "\"" + (label.color.ToString() == "white" ? "" : " (" + label.color + ")"));
        }
        text.AppendLine("  buttons: " + string.Join(", ", Controls().Where(c => c is Button && !InDialogOrToast(c.gameObject)).Select(c => c.name + Art(c.gameObject))));
        // Toggles are listed without the dialog and toast filter used for texts and buttons.
        foreach (Toggle toggle in Controls().OfType<Toggle>())
        {
            text.AppendLine("  toggle " + toggle.name + (toggle.GetComponentInChildren<Text>() is Text l ? " \"" + l.text + "\"" : "") + ": " + (toggle.isOn ? "on" : "off"));
        }
        // Images are objects with an enabled Image and no Selectable, so buttons are not listed
        // twice.
        text.AppendLine("  images: " + string.Join(", ", Engine.Objects.Where(o => o.activeInHierarchy && !InDialogOrToast(o) && o.GetComponent<Selectable>() == null)
            .Where(o => o.GetComponent<Image>() is Image image && image.enabled).Select(o => o.name + Art(o))));
        if (dialog != null && dialog.activeInHierarchy)
        {
            ObjectMessageManager messages = gameManagerScript.objectGame.messageManager;
            // Only active dialog buttons are listed, each with its label text.
            text.AppendLine("  dialog: \"" + messages.dialogTitle.text + "\" / \"" + messages.dialogText.text + "\" buttons: " +
                string.Join(", ", new[] { messages.oneBtn, messages.positiveBtn, messages.negativeBtn }.Where(b => b.IsActive()).Select(b => b.name + " \"" + b.GetComponentInChildren<Text>().text + "\"")));
        }
        Animator toast = gameManagerScript.objectGame?.messageManager.toastText.GetComponent<Animator>();
        // A toast counts only if some trigger on its Animator has a value later than the previous
        // Describe.
        if (toast != null && toast.triggers.Any(t => t.Value > lastScreenTime))
        {
            text.AppendLine("  toast: \"" + gameManagerScript.objectGame.messageManager.toastText.text + "\"");
        }
        lastScreenTime = Time.time;
        // Lists only sounds played since the last Describe, then moves the counter past them.
        text.AppendLine("  sounds: " + string.Join(", ", AudioSource.played.Skip(soundsSeen)));
        soundsSeen = AudioSource.played.Count;
        GoogleMobileAds.Api.BannerView banner = GoogleMobileAds.Api.BannerView.all.FirstOrDefault(b => b.visible);
        text.AppendLine("  banner: " + (banner == null ? "none" : banner.size.Width + "x" + banner.size.Height + ", " + banner.GetHeightInPixels() + " px high"));
        if (Camera.main != null)
        {
            foreach (elementPrefabScript element in Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<elementPrefabScript>()).Where(e => e != null))
            {
                Vector3 at = Camera.main.WorldToScreenPoint(element.transform.position);
                // Objects whose screen point falls outside 0 to width or 0 to height are skipped;
                // the coordinates printed are truncated to whole pixels.
                if (at.x < 0 || at.y < 0 || at.x > Screen.width || at.y > Screen.height) continue;
                SpriteRenderer sprite = element.transform.GetChild(0).GetComponent<SpriteRenderer>();
                text.AppendLine("  object " + (int)at.x + " " + (int)at.y + " " + ElementName(element.GetElementId()) + " (" + sprite.sprite.name + ")" +
                    (element.isFalling() ? " falling" : "") + (sprite.sortingLayerName != "Default" ? " layer:" + sprite.sortingLayerName : "") +
                    string.Concat(sprite.GetComponent<Animator>().triggers.Select(t => " " + t.Key)));
            }
        }
        return text.Append(Errors()).ToString();
    }

    private static string Art(GameObject go)
    {
        Image image = go.GetComponent<Image>();
        // Shows the sprite name in brackets and, when fillAmount is below 1, the fill rounded to
        // two places, e.g. 0.456 prints "filled 0.46".
        return (image?.sprite is Sprite sprite ? " [" + sprite.name + "]" : "") + (image != null && image.fillAmount < 1 ? " filled " + image.fillAmount.ToString("0.##") : "");
    }

    private static string ElementName(int elementId)
    {
        // The challenge id prints as "bonus"; otherwise the name is the element's first word in
        // the selected language, or "#" plus the id when the data or its strings are null.
        if (elementId == ObjectConfigConstants.CHALLENGE_ELEMENT_ID) return "bonus";
        gameManagerScript game = gameManagerScript.objectGame;
        return game.databaseManager.GetElementData(elementId)?.getElementStringsByLang(game.selectedLangType)?.wordOne ?? "#" + elementId;
    }
}
