// The host's part, which Unity does for the game: it builds each scene's objects with the fields its
// scripts use, wires buttons and toggles to the handlers the scripts offer, and registers the six
// scenes. Art and sounds are blank placeholders.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Scene builders for the game, registered with SceneManager by Launch. Launch sets the Application
/// and Android paths, then registers one builder per scene name. Each Build method creates that
/// scene's objects and fills the public fields of its manager script. It then hooks buttons and
/// toggles to that same script instance's handler methods, passed as method groups.
/// </summary>
public static class GameHost
{
    /// <summary>
    /// Given to every Sprite that Blank makes, so all placeholder art shares one pixels-per-unit
    /// value.
    /// </summary>
    private const float PixelsPerUnit = 100f;

    /// <summary>The game's folder: the one that holds Resources/, found upwards from the program.</summary>
    public static string FindGameFolder()
    {
        // Walks from the program's base directory up to the filesystem root, testing
        // <dir>/src/Resources at each level; from repo/example/bin/Debug it tries
        // repo/example/bin/Debug/src, then repo/example/bin/src, and so on up to repo/src,
        // returning the src folder itself.
        for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
        {
            string candidate = Path.Combine(dir.FullName, "src");
            if (Directory.Exists(Path.Combine(candidate, "Resources"))) return candidate;
        }
        // Reached only after the root's Parent is null with no match; without a game folder
        // BuildGameManager could not read its config file under Application.dataPath.
        throw new DirectoryNotFoundException("src/Resources not found above " + AppDomain.CurrentDomain.BaseDirectory);
    }

    /// <summary>
    /// Opens screenSplash on a save folder, as the app's launch does. The engine is begun afresh with
    /// Engine.Reset before this.
    /// </summary>
    public static void Launch(string saveFolder, SystemLanguage deviceLanguage)
    {
        // CreateDirectory does nothing for a folder that already exists, so reusing a save folder
        // keeps what an earlier run wrote there.
        Directory.CreateDirectory(saveFolder);
        // This must be set before any scene is built, because BuildGameManager reads
        // Resources/Configs/base_element_availability.txt relative to it.
        Application.dataPath = FindGameFolder();
        Application.persistentDataPath = saveFolder;
        Application.systemLanguage = deviceLanguage;
        // The Android stub returns this path for the activity's getFilesDir().getPath(), so files
        // the game writes there land in <save>/files; the folder is created because nothing else
        // here makes it.
        Android.filesDir = Path.Combine(saveFolder, "files");
        Directory.CreateDirectory(Android.filesDir);
        // Starts as a 1080 by 1920 portrait screen; Shell's resize command calls SetResolution
        // again later.
        Screen.SetResolution(1080, 1920, true);
        Screen.dpi = 420;
        // Every scene name the game may load needs a builder registered before the first LoadScene
        // below.
        SceneManager.RegisterScene("screenSplash", BuildSplash);
        SceneManager.RegisterScene("screenMenu", BuildMenu);
        SceneManager.RegisterScene("screenSelectBoard", BuildSelectBoard);
        SceneManager.RegisterScene("screenMatch", BuildMatch);
        SceneManager.RegisterScene("screenSettings", BuildSettings);
        SceneManager.RegisterScene("screenShop", BuildShop);
        // Only the splash scene is loaded here, and only BuildSplash calls BuildGameManager, so
        // the other scene builders make no GameManager object of their own.
        SceneManager.LoadScene("screenSplash");
        Engine.Frame();
        Engine.Focus(true);
    }

    // ---------------------------------------------------------------- helpers

    private static GameObject Node(string name, Transform parent, params Type[] types)
    {
        // RectTransform always comes first in the component list, which is what lets Place cast
        // go.transform; SetParent with false keeps the node's local values instead of its world
        // position, and a null parent leaves it at the scene root.
        var go = new GameObject(name, new[] { typeof(RectTransform) }.Concat(types).ToArray());
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Sets anchors and sizeDelta only, never position; e.g. anchors (0,1)-(1,1) with size (0,250)
    /// give a full-width strip 250 high on the top edge, and anchors x 0..1, y 0.2..0.8 with size
    /// (-80,0) give the parent's width less 80 and 60% of its height.
    /// </summary>
    private static RectTransform Place(GameObject go, float minX, float minY, float maxX, float maxY, float width, float height)
    {
        // The cast holds only for objects built by Node; the board, board elements and camera are
        // made with new GameObject and must not be passed here.
        var rect = (RectTransform)go.transform;
        rect.anchorMin = new Vector2(minX, minY);
        rect.anchorMax = new Vector2(maxX, maxY);
        rect.sizeDelta = new Vector2(width, height);
        return rect;
    }

    private static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Node(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static Image Picture(string name, Transform parent) => Node(name, parent).AddComponent<Image>();

    /// <summary>
    /// The Image is added before the Selectable. A child Text named name+"Text" exists only when
    /// label is not null, and an empty string still creates one. Shell finds controls by name or by
    /// that child's text, so a control with a null label can be clicked only by name.
    /// </summary>
    private static T Control<T>(string name, Transform parent, string label) where T : Selectable
    {
        GameObject go = Node(name, parent, typeof(Image));
        T control = go.AddComponent<T>();
        if (label != null) Label(name + "Text", go.transform, label);
        return control;
    }

    private static Button Press(string name, Transform parent, UnityAction onClick, string label = null)
    {
        Button button = Control<Button>(name, parent, label);
        // With a null handler no listener is added here; the shop's buyBtn and the match's
        // playNameBtn are built this way.
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    private static ObjectButtonWithText DialogButton(string name, Transform parent)
    {
        // The empty label still creates the child Text that the message manager's buttons carry;
        // Shell.Describe reads that text for every active dialog button.
        ObjectButtonWithText button = Control<ObjectButtonWithText>(name, parent, "");
        button.textDeltaYPos = 0.1f;
        // Anchored at the parent's centre with a fixed 300 by 120 size.
        Place(button.gameObject, 0.5f, 0.5f, 0.5f, 0.5f, 300, 120);
        return button;
    }

    private static GameObject Canvas(string name)
    {
        // A root node with no parent, holding a Canvas component next to its RectTransform.
        GameObject canvas = Node(name, null, typeof(Canvas));
        return canvas;
    }

    private static GameObject Grid(string name, Transform parent)
    {
        GameObject grid = Node(name, parent);
        // Takes the parent's width less 80 and the middle 60% of its height, from 0.2 to 0.8.
        Place(grid, 0, 0.2f, 1, 0.8f, -80, 0);
        GridLayoutGroup layout = grid.AddComponent<GridLayoutGroup>();
        // With 10 padding, 300 cells and 30 spacing, three columns need 10+300+30+300+30+300+10 =
        // 980 units of width.
        layout.padding = new RectOffset(10, 10, 10, 10);
        layout.cellSize = new Vector2(300, 300);
        layout.spacing = new Vector2(30, 30);
        return grid;
    }

    /// <summary>
    /// A 260 by 260 sprite with nothing but a name; Shell.Art prints that name in brackets.
    /// </summary>
    private static Sprite Blank(string name) => new Sprite(name, 260, 260, PixelsPerUnit);

    /// <summary>
    /// A one-sample mono clip at 44100 Hz, carrying only its name.
    /// </summary>
    private static AudioClip Clip(string name) => AudioClip.Create(name, 1, 1, 44100, false);

    /// <summary>Placeholder art for each language, as ObjectImageLangControl and ObjectButtonLangControl take it.</summary>
    private static void LangArt(GameObject go, bool isButton)
    {
        // The object must already have an Image, as Picture and Control give it, since the last
        // step sets GetComponent<Image>().sprite; buttons also get a pressed sprite per language,
        // and both kinds start on the EN sprite.
        if (isButton)
        {
            ObjectButtonLangControl art = go.AddComponent<ObjectButtonLangControl>();
            art.EN_sprite = Blank(go.name + "_EN"); art.EN_pressed_sprite = Blank(go.name + "_EN_pressed");
            art.ES_sprite = Blank(go.name + "_ES"); art.ES_pressed_sprite = Blank(go.name + "_ES_pressed");
            art.PT_sprite = Blank(go.name + "_PT"); art.PT_pressed_sprite = Blank(go.name + "_PT_pressed");
            art.FR_sprite = Blank(go.name + "_FR"); art.FR_pressed_sprite = Blank(go.name + "_FR_pressed");
            art.DE_sprite = Blank(go.name + "_DE"); art.DE_pressed_sprite = Blank(go.name + "_DE_pressed");
            go.GetComponent<Image>().sprite = art.EN_sprite;
            return;
        }
        ObjectImageLangControl image = go.AddComponent<ObjectImageLangControl>();
        image.EN_sprite = Blank(go.name + "_EN");
        image.ES_sprite = Blank(go.name + "_ES");
        image.PT_sprite = Blank(go.name + "_PT");
        image.FR_sprite = Blank(go.name + "_FR");
        image.DE_sprite = Blank(go.name + "_DE");
        go.GetComponent<Image>().sprite = image.EN_sprite;
    }

    // ---------------------------------------------------------------- scenes

    /// <summary>The persistent object with gameManagerScript and the managers its fields take.</summary>
    private static void BuildGameManager()
    {
        // The GameManager root is a parentless Canvas that holds every manager component, while
        // the toast and dialog are its children; Shell.Describe treats anything whose root is this
        // object as dialog or toast.
        GameObject root = Canvas("GameManager");
        gameManagerScript game = root.AddComponent<gameManagerScript>();

        ObjectSoundManager sound = root.AddComponent<ObjectSoundManager>();
        root.AddComponent<AudioSource>();
        sound.soundClickButton = Clip("click_button");
        sound.soundClickIcon = Clip("click_icon");
        sound.soundWinGame = Clip("win_game");
        sound.soundClickWrongIcon = Clip("click_wrong_icon");
        // The dog and bike sounds are arrays of one clip each.
        sound.soundDog = new[] { Clip("dog_bark") };
        sound.soundBike = new[] { Clip("bike_bell") };

        ObjectAdsManager ads = root.AddComponent<ObjectAdsManager>();

        ObjectMessageManager messages = root.AddComponent<ObjectMessageManager>();
        messages.toastText = Label("toast", root.transform);
        // Shell.Describe reads the triggers of this Animator to tell whether a toast was shown
        // since the last screen.
        messages.toastText.gameObject.AddComponent<Animator>();
        // The title, text and all three buttons are children of the dialog node, so switching the
        // dialog off hides them together.
        messages.dialog = Node("dialog", root.transform, typeof(Image));
        messages.dialogTitle = Label("dialogTitle", messages.dialog.transform);
        messages.dialogText = Label("dialogText", messages.dialog.transform);
        messages.oneBtn = DialogButton("dialogOkBtn", messages.dialog.transform);
        messages.positiveBtn = DialogButton("dialogYesBtn", messages.dialog.transform);
        messages.negativeBtn = DialogButton("dialogNoBtn", messages.dialog.transform);
        // The dialog is laid out with two buttons in the scene; the single one shows when asked for.
        messages.oneBtn.gameObject.SetActive(false);

        ObjectTextureManager textures = root.AddComponent<ObjectTextureManager>();
        // Each non-empty line is split on ';', its first field is parsed as an int and zero-padded
        // to three digits, and its second field is kept, so "7;x" yields sprite "elem007_x". A
        // non-numeric first field makes int.Parse throw, and a line without ';' has no f[1];
        // sprites follow file order.
        string[] versions = File.ReadAllLines(Path.Combine(Application.dataPath, "Resources/Configs/base_element_availability.txt"));
        textures.elementSpriteList = versions.Where(l => l.Length > 0).Select(l => l.Split(';'))
            .Select(f => Blank("elem" + int.Parse(f[0]).ToString("000") + "_" + f[1])).ToList();
        textures.EN_flag = Blank("flag_EN");
        textures.ES_flag = Blank("flag_ES");
        textures.PT_flag = Blank("flag_PT");
        textures.FR_flag = Blank("flag_FR");
        textures.DE_flag = Blank("flag_DE");

        ObjectPurchaseManager purchases = root.AddComponent<ObjectPurchaseManager>();

        // The managers are handed to gameManagerScript only after each one has its own fields
        // filled.
        game.soundManager = sound;
        game.adsManager = ads;
        game.messageManager = messages;
        game.textureManager = textures;
        game.purchaseManager = purchases;
    }

    private static void BuildSplash()
    {
        BuildGameManager();
        GameObject canvas = Canvas("SplashCanvas");
        SplashSceneManager splash = Node("SplashManager", canvas.transform).AddComponent<SplashSceneManager>();
        // The loading label sits on the canvas, beside the SplashManager node rather than under
        // it.
        splash.Loading = Label("loading", canvas.transform);
    }

    private static void BuildMenu()
    {
        GameObject canvas = Canvas("MenuCanvas");
        menuSceneManagerScript menu = Node("MenuManager", canvas.transform).AddComponent<menuSceneManagerScript>();
        menu.selectedLang = Label("selectedLang", canvas.transform);
        menu.TalkText = Picture("talkText", canvas.transform);
        // TalkText is an Image, so it takes the image kind of language art.
        LangArt(menu.TalkText.gameObject, false);
        menu.easyBtn = Press("easyBtn", canvas.transform, menu.onEasyBtnClick);
        menu.mediumBtn = Press("mediumBtn", canvas.transform, menu.onMediumBtnClick);
        menu.hardBtn = Press("hardBtn", canvas.transform, menu.onHardBtnClick);
        menu.insaneBtn = Press("insaneBtn", canvas.transform, menu.onInsaneBtnClick);
        // Language art goes on only after Press has created each button with its Image.
        foreach (Button button in new[] { menu.easyBtn, menu.mediumBtn, menu.hardBtn, menu.insaneBtn }) LangArt(button.gameObject, true);
        menu.removeAds = Press("removeAdsBtn", canvas.transform, menu.onRemoveAdsBtnClick);
        // The shop, settings and language buttons are wired to handlers but kept in no manager
        // field.
        Press("shopBtn", canvas.transform, menu.onShopBtnClick);
        Press("settingsBtn", canvas.transform, menu.onSettingsBtnClick);
        Press("prevLangBtn", canvas.transform, menu.OnClickPrevLangBtn);
        Press("nextLangBtn", canvas.transform, menu.OnClickNextLangBtn);
    }

    private static void BuildSettings()
    {
        GameObject canvas = Canvas("SettingsCanvas");
        settingsScreenManager settings = Node("SettingsManager", canvas.transform).AddComponent<settingsScreenManager>();
        // baseCanvas is the Canvas component on the scene's own root node.
        settings.baseCanvas = canvas.GetComponent<Canvas>();
        settings.SettingTitle = Label("settingsTitle", canvas.transform);
        settings.SettingsGrid = Node("settingsGrid", canvas.transform);
        // The factory makes a parentless row: a Toggle with no Image, unlike those from Control,
        // plus ObjectSetting and a settingLabel child.
        settings.SettingPrefab = Engine.Prefab(() =>
        {
            GameObject row = Node("settingRow", null, typeof(Toggle));
            row.AddComponent<ObjectSetting>();
            Label("settingLabel", row.transform);
            return row;
        });
        Press("okBtn", canvas.transform, settings.OnOkBtnClick);
    }

    private static void BuildSelectBoard()
    {
        GameObject canvas = Canvas("SelectBoardCanvas");
        selectboardScreenManager select = Node("SelectBoardManager", canvas.transform).AddComponent<selectboardScreenManager>();
        select.DiffLabel = Label("diffLabel", canvas.transform);
        // Grid returns the node, and the manager field takes its GridLayoutGroup.
        select.ToastGrid = Grid("boardGrid", canvas.transform).GetComponent<GridLayoutGroup>();
        select.ToastPrefab = Engine.Prefab(() =>
        {
            // The cell's Button is added through Node, so it has no Control label. Click can still
            // reach a cell by its board number, because boardNum is its first Text child.
            GameObject cell = Node("boardCell", null, typeof(Image), typeof(Button));
            ObjectBoardToast toast = cell.AddComponent<ObjectBoardToast>();
            toast.BoardNumTxt = Label("boardNum", cell.transform);
            toast.TimePanel = Node("timePanel", cell.transform);
            Label("bestTime", toast.TimePanel.transform);
            toast.UnfinishedPanel = Node("unfinishedPanel", cell.transform);
            Label("unfinished", toast.UnfinishedPanel.transform);
            toast.StarImage = Picture("boardStar", cell.transform);
            return cell;
        });
        // A null label gives the toggle no Text child, so Describe prints it without quoted text.
        select.SoundBtn = Control<Toggle>("soundToggle", canvas.transform, null);
        select.SoundBtn.onValueChanged.AddListener(select.OnSoundValueChange);
        select.PrevPageBtn = Press("prevPageBtn", canvas.transform, select.ClickPrevPageBtn);
        select.NextPageBtn = Press("nextPageBtn", canvas.transform, select.ClickNextPageBtn);
        select.bigStar = Picture("bigStar", canvas.transform);
        // The big star starts hidden.
        select.bigStar.gameObject.SetActive(false);
        Press("homeBtn", canvas.transform, select.OnHomeBtnClick);
    }

    private static void BuildShop()
    {
        GameObject canvas = Canvas("ShopCanvas");
        shopScreenManager shop = Node("ShopManager", canvas.transform).AddComponent<shopScreenManager>();
        shop.ScreenTitle = Label("shopTitle", canvas.transform);
        shop.starCountBkg = Picture("starCountBkg", canvas.transform);
        // The star count label is a child of its background picture.
        shop.StarCount = Label("starCount", shop.starCountBkg.transform);
        shop.ElementGrid = Grid("shopGrid", canvas.transform).GetComponent<GridLayoutGroup>();
        shop.shopElementPrefab = Engine.Prefab(() =>
        {
            GameObject item = Node("shopItem", null);
            ObjectShopElement element = item.AddComponent<ObjectShopElement>();
            element.ElementImage = Picture("itemImage", item.transform);
            element.Name = Label("itemName", item.transform);
            element.StarImage = Picture("priceStar", item.transform);
            element.PriceText = Label("price", item.transform);
            // The buy button gets no listener and an empty label Text here.
            element.BuyBtn = Press("buyBtn", item.transform, null, "");
            return item;
        });
        shop.btnBack = Press("backBtn", canvas.transform, shop.OnBackBtnClick);
        shop.btnBuyAll = Press("buyAllBtn", canvas.transform, shop.onBuyAllBtnClick, "");
        shop.PrevPageBtn = Press("prevPageBtn", canvas.transform, shop.ClickPrevPageBtn);
        shop.NextPageBtn = Press("nextPageBtn", canvas.transform, shop.ClickNextPageBtn);
    }

    private static void BuildMatch()
    {
        GameObject canvas = Canvas("MatchCanvas");
        matchSceneManagerScript match = Node("MatchManager", canvas.transform).AddComponent<matchSceneManagerScript>();
        match.parentCanvas = canvas;

        GameObject header = Node("topHeader", canvas.transform);
        // A full-width strip 250 high on the top edge of the canvas; the camera script gets it as
        // topHeader.
        Place(header, 0, 1, 1, 1, 0, 250);
        match.wordPanel = Node("wordPanel", header.transform);
        match.wordLabel = Label("wordLabel", match.wordPanel.transform);
        // Centred in the word panel, 80 high with zero width; the manager keeps its RectTransform
        // as well as the Text.
        match.linkWordLabelRT = Place(match.wordLabel.gameObject, 0.5f, 0.5f, 0.5f, 0.5f, 0, 80);
        match.wordImg = Picture("hintImage", match.wordPanel.transform);
        match.langFlag = Picture("langFlag", match.wordPanel.transform);
        match.PlayNameBtn = Press("playNameBtn", header.transform, null);
        Place(match.PlayNameBtn.gameObject, 0.5f, 0.5f, 0.5f, 0.5f, 150, 150);
        // The wiring is crosswise: the "On" button calls the Disable handler and the "Off" button
        // the Enable one.
        match.linkButtonPlayObjectNameEnabled = Press("playNameOnBtn", match.PlayNameBtn.transform, match.HandleClickPlayObjectNameDisable).gameObject;
        match.linkButtonPlayObjectNameDisabled = Press("playNameOffBtn", match.PlayNameBtn.transform, match.HandleClickPlayObjectNameEnable).gameObject;
        match.clockLabel = Label("clock", header.transform);
        match.topProgressBar = Picture("progressBar", header.transform);
        match.challengeFlag = Picture("bonusFlag", header.transform);
        match.challengeFlag.gameObject.AddComponent<Animator>();
        match.challengeTimeLbl = Label("bonusTime", match.challengeFlag.transform);
        Press("backBtn", header.transform, match.OnBackBtnClick);

        match.bottonBannerBkg = Picture("bannerBkg", canvas.transform);
        // A zero-height strip along the bottom edge; the waves strip above it is 40 high, and the
        // camera script gets both.
        Place(match.bottonBannerBkg.gameObject, 0, 0, 1, 0, 0, 0);
        match.bottonBannerWaves = Picture("bannerWaves", canvas.transform);
        Place(match.bottonBannerWaves.gameObject, 0, 0, 1, 0, 0, 40);

        match.matchEndPanel = Node("matchEndPanel", canvas.transform);
        MatchEndPanel end = match.matchEndPanel.AddComponent<MatchEndPanel>();
        match.endMatchAnimator = match.matchEndPanel.AddComponent<Animator>();
        // The end animation's clip calls the panel's sound method through an animation event.
        match.endMatchAnimator.AddClipEvent("animateEnd", 1.5f, "playmatchEndAnimationSound");
        end.endPanelBkg = Node("endPanelBkg", match.matchEndPanel.transform, typeof(Image));
        end.panelTitle = Label("endTitle", end.endPanelBkg.transform);
        end.starDescription = Label("endStarsText", end.endPanelBkg.transform);
        // Each end-of-match star is an Image node with a name+"Text" label, hidden at the start.
        GameObject Star(string name)
        {
            GameObject star = Node(name, end.endPanelBkg.transform, typeof(Image));
            Label(name + "Text", star.transform);
            star.SetActive(false);
            return star;
        }
        end.EndMatchStar = Star("starFinished");
        end.FindAllObjStar = Star("starAllObjects");
        end.FirstMatchStar = Star("starFirstOfDay");
        end.ChallengeStar = Star("starBonus");
        end.DiffStar = Star("starDifficulty");
        end.TotalStars = Star("starsTotal");
        // The rewarded video button has an empty label Text and starts hidden.
        end.RewardedVideoBtn = Press("rewardedVideoBtn", end.endPanelBkg.transform, end.handleClickOnRewardedVideoBtn, "").gameObject;
        end.RewardedVideoBtn.SetActive(false);
        Press("endOkBtn", end.endPanelBkg.transform, end.onOkBtnClick);
        // The panel is hidden only after all its children exist, and stays off until the match
        // ends.
        match.matchEndPanel.SetActive(false);

        match.challengeSprite = Blank("bonus");
        // The board is a plain GameObject with no RectTransform and no canvas parent, so board
        // elements live in world space; Describe finds them through Camera.main.
        match.parentElement = new GameObject("board");
        match.elementPrefab = Engine.Prefab(() =>
        {
            // Child 0 of each element must be the "sprite" node with a SpriteRenderer and an
            // Animator. MatchCamScript takes its SpriteRenderer, and Describe reads both the
            // SpriteRenderer and the Animator's triggers.
            var element = new GameObject("boardObject");
            element.AddComponent<elementPrefabScript>();
            var sprite = new GameObject("sprite");
            sprite.transform.SetParent(element.transform, false);
            sprite.AddComponent<SpriteRenderer>().sprite = Blank("boardObject");
            sprite.AddComponent<Animator>().enabled = false;
            return element;
        });

        // The MainCamera tag is what Camera.main looks for, and Describe lists board objects only
        // when Camera.main is found; only this scene makes a camera.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        MatchCamScript cam = camera.AddComponent<MatchCamScript>();
        // The camera script gets the prefab's child SpriteRenderer, not the prefab root.
        cam.elementPrefab = match.elementPrefab.transform.GetChild(0).GetComponent<SpriteRenderer>();
        cam.topHeader = header;
        cam.BannerBkg = match.bottonBannerBkg.gameObject;
        cam.BannerWaves = match.bottonBannerWaves.gameObject;
        cam.GameCanvas = canvas;
    }
}
