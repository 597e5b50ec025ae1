/*
 * Builds each scene of the build list in code. Boot makes the tutorial panel, the GameInit object
 * and the music player. LevelOne and LevelTwo hand a character map, a finish colour and spawn
 * colours and counts to Level, which lays out tiles, camera, event manager, pause menu and panels.
 * Last makes the closing menu scene. Make, Ui, Label and Tile are the shared builders, and the
 * scene methods wire components together by assigning fields directly. UI objects with no parent
 * go to UiSpot, the bottom-left wall cell of each level map, and objects passed through
 * Player.Prefab serve as templates that scripts receive as fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// The build list: the four scenes built in code from the scripts' own classes, with blank
/// placeholder sprites and the values the inspector would hold.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Tile gives a collider only to objects on a nonzero layer, so these four layers hold every
    /// tile that a physics query can hit.
    /// </summary>
    public const int Walls = 8, Cubes = 9, Glass = 10, Enter = 11;
    public static readonly Color Orange = new Color(1, 0.5f, 0), Purple = new Color(0.5f, 0, 0.5f), Yellow = new Color(1, 1, 0), Blue = new Color(0, 0, 1);
    public static readonly Action[] BuildList = { Boot, LevelOne, LevelTwo, Last };

    /// <summary>UI objects lie on the bottom-left wall of every level, where a click acts on no cell.</summary>
    static readonly Vector2 UiSpot = new Vector2(-1, -1);
    /// <summary>
    /// Every label starts in DefaultFont. ExtendedFont is handed as a second font to the
    /// translating scripts, the tutorial and the event manager.
    /// </summary>
    static readonly Font DefaultFont = new Font("Default"), ExtendedFont = new Font("Extended");

    static GameObject Make(string name, Transform parent, Vector2 at)
    {
        GameObject o = new GameObject(name);
        o.transform.parent = parent;
        o.transform.position = at;
        return o;
    }

    static GameObject Ui(string name, Transform parent, UnityAction onClick = null)
    {
        // A child UI object takes its parent's world position, and a root one goes to UiSpot.
        // Without onClick no Button is added, so a caller that needs a Button with another
        // handler, as the Mute object does, adds it itself.
        GameObject o = Make(name, parent, parent == null ? UiSpot : (Vector2)parent.position);
        o.AddComponent<Image>().sprite = Player.Blank;
        if (onClick != null) o.AddComponent<Button>().onClick.AddListener(onClick);
        return o;
    }

    static Text Label(string name, Transform parent, string key = null)
    {
        GameObject o = Make(name, parent, parent == null ? UiSpot : (Vector2)parent.position);
        Text text = o.AddComponent<Text>();
        text.font = DefaultFont;
        if (key != null)
        {
            TranslatedText translated = o.AddComponent<TranslatedText>();
            translated.LocalizationKey = key;
            translated.ExtendedFont = ExtendedFont;
        }
        return text;
    }

    static GameObject Tile(string name, Vector2 at, Color color, int layer)
    {
        GameObject o = Make(name, null, at);
        o.layer = layer;
        SpriteRenderer sprite = o.AddComponent<SpriteRenderer>();
        sprite.sprite = Player.Blank;
        sprite.color = color;
        // Finish tiles, the selection marker and the menu's coloured tiles are on layer 0 and get
        // no collider, so physics queries never find them.
        if (layer != 0) o.AddComponent<BoxCollider2D>();
        return o;
    }

    static GameObject Camera(Vector3 at, float size)
    {
        GameObject cam = Make("Main Camera", null, at);
        cam.transform.position = at;
        // Camera.main finds the camera by this tag.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>().orthographicSize = size;
        return cam;
    }

    static Animator Transitor() => Make("Transition", null, UiSpot).AddComponent<Animator>();

    static void Boot()
    {
        GameObject canvas = Make("HowToPlayCanvas", null, UiSpot);
        GameObject panel = Ui("Tutorial", canvas.transform);
        // The panel starts inactive and transparent. Loading wakes only live objects, so its
        // TutorialScript gets Awake and OnEnable only when something activates the panel.
        panel.SetActive(false);
        panel.AddComponent<CanvasGroup>().alpha = 0;
        TutorialScript tutor = panel.AddComponent<TutorialScript>();
        tutor.videos = new List<VideoClip> { new VideoClip("Clip 1"), new VideoClip("Clip 2"), new VideoClip("Clip 3") };
        tutor.textPlaceholder = Label("Caption", panel.transform);
        GameObject video = Make("Video", panel.transform, UiSpot);
        tutor.videoPlayer = video.AddComponent<VideoPlayer>();
        video.AddComponent<RawImage>();
        Ui("Loading", video.transform);
        tutor.prevButton = Ui("TutorPrev", panel.transform, tutor.PrevVid);
        tutor.nextButton = Ui("TutorNext", panel.transform, tutor.NextVid);
        Ui("TutorClose", panel.transform, tutor.ExitBtn);
        tutor.loading = new Texture("Loading");
        tutor.vidTexture = new Texture("Video");
        tutor.DefaultFont = DefaultFont;
        tutor.ExtendedFont = ExtendedFont;

        Make("GameInit", null, UiSpot).AddComponent<GameInit>().tutor = panel;
        GameObject dj = Make("MusicDJ", null, UiSpot);
        dj.AddComponent<AudioSource>();
        dj.AddComponent<MusicManager>().musicList = new List<AudioClip> { new AudioClip("Track 1", 3), new AudioClip("Track 2", 3), new AudioClip("Track 3", 3) };
    }

    /// <summary>
    /// Map legend: '#' wall, 'E' entry, 'G' glass, 'F' finish. A '.' or any other character makes
    /// no tile.
    /// </summary>
    static void LevelOne() => Level(new[]
    {
        "#######",
        "#....F#",
        "#.##..#",
        "#.....#",
        "#EE...#",
        "#######",
    }, Orange, new[] { Color.red, Yellow, Blue }, new[] { 2, 1, 1 });

    static void LevelTwo() => Level(new[]
    {
        "######",
        "#E..F#",
        "#.G..#",
        "#E...#",
        "######",
    }, Purple, new[] { Color.red, Blue }, new[] { 1, 1 });

    /// <summary>Map rows run top to bottom; the bottom-left wall is at (-1, -1).</summary>
    static void Level(string[] map, Color finish, Color[] colors, int[] counts)
    {
        for (int row = 0; row < map.Length; row++)
            for (int col = 0; col < map[row].Length; col++)
            {
                // Column c and row r map to (c - 1, rows - 2 - r). This puts the bottom-left wall
                // on (-1, -1) and the first inner cell of the bottom row on (0, 0). In LevelOne's
                // six rows, the 'F' at row 1, column 5 goes to (4, 3).
                Vector2 at = new Vector2(col - 1, map.Length - 2 - row);
                switch (map[row][col])
                {
                    case '#': Tile("Wall", at, new Color(0.3f, 0.3f, 0.3f), Walls); break;
                    case 'E': Tile("Entry", at, new Color(0.8f, 0.8f, 0.8f), Enter); break;
                    case 'G': Tile("Glass", at, new Color(0.7f, 0.9f, 1f, 0.5f), Glass); break;
                    case 'F': Tile("Finish", at, finish, 0).tag = "Finish"; break;
                }
            }
        // Centres the camera on the map. LevelOne spans x from -1 to 5 and y from -1 to 4, giving
        // (7 - 3) / 2 = 2 and (6 - 3) / 2 = 1.5.
        Camera(new Vector3((map[0].Length - 3) / 2f, (map.Length - 3) / 2f, -10), 4);
        Animator transitor = Transitor();

        GameObject cube = Player.Prefab(Tile("Cube", new Vector2(0, 0), Color.white, Cubes));
        cube.tag = "Player";
        // A slot template with a Colour image and a black Count label as children at its position,
        // later passed on as cubeForUI.
        GameObject slot = Make("PanelEntry", null, new Vector2(0, 0));
        Ui("Colour", slot.transform);
        Label("Count", slot.transform).color = Color.black;

        // Made before the EventManager, so a level opened paused disables it before its Start runs.
        GameObject pauser = Make("Pauser", null, UiSpot);
        StatusChecker status = pauser.AddComponent<StatusChecker>();
        PauseButtons pause = pauser.AddComponent<PauseButtons>();
        Buttons buttons = pauser.AddComponent<Buttons>();
        EventManager em = Make("EventManager", null, UiSpot).AddComponent<EventManager>();
        // Both lists have one entry per colour. For example, LevelOne passes three colours with
        // counts 2, 1 and 1.
        em.spawnColors = colors.ToList();
        em.spawnCount = counts.ToList();
        em.stepsForGold = 3;
        // 0.125 a step adds up exactly, so a slide and the cubes trailing it land on whole cells together.
        em.moveSpeed = 6.25f;
        // One bit per layer: Walls 8 gives 256, Cubes 512, Glass 1024, Enter 2048.
        em.whatStops = 1 << Walls;
        em.cubes = 1 << Cubes;
        em.glass = 1 << Glass;
        em.enter = 1 << Enter;
        em.cubePrefab = cube;
        em.selectedAnimator = Player.Prefab(Tile("Marker", new Vector2(0, 0), new Color(1, 1, 1, 0.5f), 0));
        em.cubeForUI = Player.Prefab(slot);
        em.transitor = transitor;
        em.ExtendedFont = ExtendedFont;

        GameObject canvas = Make("CubeCanvas", null, UiSpot);
        // The GraphicRaycaster reports only objects inside its own object's subtree. The cube
        // panel and both block buttons must therefore stay children of this canvas to be found
        // through it.
        canvas.AddComponent<GraphicRaycaster>();
        canvas.AddComponent<EventSystem>();
        canvas.AddComponent<GUIRaycast>();
        em.panelWithCubes = Make("Panel", canvas.transform, UiSpot);
        em.prevBlockButton = Ui("PrevBlock", canvas.transform, em.PrevCubesBlock);
        em.nextBlockButton = Ui("NextBlock", canvas.transform, em.NextCubesBlock);
        em.prevBlockButton.tag = em.nextBlockButton.tag = "cubesBlockSelector";

        // The title label gets no TranslatedText, since no key is given. LevelByScene holds the
        // Level key and the extended font instead.
        LevelByScene title = Label("LevelTitle", null).gameObject.AddComponent<LevelByScene>();
        title.LocalizationKey = "Level";
        title.ExtendedFont = ExtendedFont;
        em.starsImage = Ui("Stars", null);
        StarsWhenLevelDone starsDone = em.starsImage.AddComponent<StarsWhenLevelDone>();
        starsDone.starOne = new Sprite("One star");
        starsDone.starTwo = new Sprite("Two stars");
        starsDone.starThree = new Sprite("Three stars");
        em.starsImage.SetActive(false);
        em.movesText = Label("Moves", null).gameObject;
        em.movesText.SetActive(false);

        // The chained assignments give all three pauser scripts the same event manager object,
        // pauser and transitor.
        status.eventManager = pause.eventManager = buttons.eventManager = em.gameObject;
        pause.pauser = buttons.pauser = pauser;
        pause.transitor = buttons.transitor = transitor;

        GameObject top = Ui("Top Buttons", null);
        Ui("Restart", top.transform, buttons.RestartLevel);
        Ui("Undo", top.transform, buttons.StepBack);
        Ui("Pause", top.transform, buttons.Pause);

        GameObject menu = Ui("PauseMenu", null);
        Label("PauseTitle", menu.transform, "Pause");
        Ui("Resume", menu.transform, pause.ResumeGame);
        pause.PrevBtn = Ui("PrevLevel", menu.transform, pause.PreviousLevel);
        pause.NextBtn = Ui("NextLevel", menu.transform, pause.NextLevel);
        StarsDisplay starsShown = Ui("LevelStars", menu.transform).AddComponent<StarsDisplay>();
        starsShown.starOne = starsDone.starOne;
        starsShown.starTwo = starsDone.starTwo;
        starsShown.starThree = starsDone.starThree;
        Ui("HowToPlay", menu.transform, pause.OpenTutor);
        Ui("CreditsButton", menu.transform, pause.OpenCredits);
        Ui("SettingsButton", menu.transform, pause.OpenSettins);
        // Ui gets no handler here, so it adds no Button. The Button is added once MuteButton
        // exists, so that its listener can be muteButton.Mute. The image starts on the sound-on
        // sprite, and the sound-off sprite is kept in mutedImage.
        GameObject mute = Ui("Mute", menu.transform);
        mute.GetComponent<Image>().sprite = new Sprite("Sound on");
        MuteButton muteButton = mute.AddComponent<MuteButton>();
        muteButton.mutedImage = new Sprite("Sound off");
        mute.AddComponent<Button>().onClick.AddListener(muteButton.Mute);
        menu.SetActive(false);
        status.objsToHide = new List<GameObject> { top };
        status.objsToShow = new List<GameObject> { menu };

        pause.credits = Panel("Credits", "Credits", out _);
        pause.settings = Panel("Settings", "Settings", out _);
        LanguageSelector language = Label("Language", pause.settings.transform).gameObject.AddComponent<LanguageSelector>();
        Ui("LangLeft", pause.settings.transform, language.ChangeLangLeft);
        Ui("LangRight", pause.settings.transform, language.ChangeLangRight);
        // The exit panel gets no Close button from Panel. Its No button calls the CreditsScript
        // returned through the out parameter, and Yes calls ExitGame on the same panel.
        pause.exit = Panel("ExitPanel", "Exit", out CreditsScript exit);
        Ui("Yes", pause.exit.transform, pause.exit.AddComponent<ExitGame>().ExitButton);
        Ui("No", pause.exit.transform, exit.CloseButton);
    }

    /// <summary>A panel that closes through CreditsScript, with its translated label.</summary>
    static GameObject Panel(string name, string key, out CreditsScript closer)
    {
        // A root UI object at UiSpot, hidden until opened. The panel's own Animator is handed to
        // its CreditsScript.
        GameObject panel = Ui(name, null);
        closer = panel.AddComponent<CreditsScript>();
        closer.animator = panel.AddComponent<Animator>();
        Label(name + "Text", panel.transform, key);
        if (name != "ExitPanel") Ui(name + "Close", panel.transform, closer.CloseButton);
        panel.SetActive(false);
        return panel;
    }

    static void Last()
    {
        // The camera is offset to (-4.5, 5.5). The coloured tiles sit on layer 0 without
        // colliders, and only the cube template is on the Cubes layer.
        MainMenu menu = Make("MainMenu", null, new Vector2(0, 0)).AddComponent<MainMenu>();
        menu.cam = Camera(new Vector3(-4.5f, 5.5f, -10), 4);
        menu.cubePref = Player.Prefab(Tile("Cube", new Vector2(0, 0), Color.white, Cubes));
        menu.yellowCube = Tile("YellowCube", new Vector2(1, 0), Yellow, 0);
        menu.purpleCube = Tile("PurpleCube", new Vector2(-2, 1), Purple, 0);
        menu.orangeFinish = Tile("OrangeFinish", new Vector2(1, 3), Orange, 0);
        LastScene last = Make("LastScene", null, UiSpot).AddComponent<LastScene>();
        last.transitor = Transitor();
        Ui("Back", null, last.PreviousLevel);
    }
}
