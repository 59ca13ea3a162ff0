/*
 * Builds each scene in code when Engine.Load runs the builder registered under its name. Each
 * builder first runs Common, then makes objects with Obj, adds components with Add, which sets
 * fields by name through reflection, and wires buttons to listeners. Load runs a builder with
 * waking held back, so Awake comes only after the whole scene exists and every reference set here
 * is in place. Templates marked with Prefab stay out of the live objects until Instantiate copies
 * them. The two skin lists are static, so every scene and every load share the same ones.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The scenes, built in code from the game's classes as the engine would load them: objects,
/// components, serialized fields set by name and buttons wired to their handlers.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The skin assets, the same in every scene: placeholder sprites named after each skin.
    /// </summary>
    public static readonly SkinList earthSkins = Skins("Earth"), meteorSkins = Skins("Meteor");

    /// <summary>
    /// These are the names the button lambdas below pass to LoadScene; loading a name not
    /// registered here only prints a message.
    /// </summary>
    public static void Register(Engine engine)
    {
        engine.AddScene("Menu", Menu);
        engine.AddScene("Game", Game);
        engine.AddScene("Skins", SkinsScene);
    }

    /// <summary>
    /// Four skins per kind, for example Earth0 to Earth3, with locked sprites Earth0Locked to
    /// Earth3Locked.
    /// </summary>
    static SkinList Skins(string kind)
    {
        var list = new SkinList();
        for (int i = 0; i < 4; i++)
            list.skins.Add(new Skin { unlockedSprite = Sprite(kind + i), lockedSprite = Sprite(kind + i + "Locked") });
        return list;
    }

    static Sprite Sprite(string name) => new Sprite { name = name };

    static GameObject Obj(string name, GameObject parent = null, float x = 0, bool ui = false)
    {
        var o = new GameObject(name, ui);
        o.transform.parent = parent?.transform;
        o.transform.localPosition = new Vector3(x, 0, 0);
        return o;
    }

    /// <summary>
    /// Adds a component and sets its serialized fields, given as name, value pairs.
    /// </summary>
    static T Add<T>(GameObject o, params object[] fields) where T : Component, new()
    {
        T component = o.AddComponent<T>();
        // Fields arrive as name, value pairs: Add<Meteor>(meteor, "waitAfter", 1.5f, "baseSpeed",
        // 2f) sets two fields. Each name must be a field declared on T, or a public one it
        // inherits, and each value must suit that field's type, or the reflection call throws.
        for (int i = 0; i < fields.Length; i += 2)
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        return component;
    }

    static Text Text(string name, GameObject parent = null) => Add<Text>(Obj(name, parent, ui: true));

    static Text Label(string name, string text, GameObject parent) => Add<Text>(Obj(name, parent, ui: true), "text", text);

    static Button Button(string name, UnityAction onClick, GameObject parent = null)
    {
        Button button = Add<Button>(Obj(name, parent, ui: true));
        button.onClick.AddListener(onClick);
        return button;
    }

    static SpriteRenderer Renderer(GameObject o, string sprite, float width = 1) => Add<SpriteRenderer>(o, "sprite", Sprite(sprite), "size", new Vector2(width, width));

    /// <summary>
    /// What every scene holds: the camera, the save system, the audio and the scrolling background
    /// (two layers of two tiles 12 wide, and the point where a tile wraps round).
    /// </summary>
    static void Common()
    {
        // The camera is made first, so Camera.main, which takes the first active object with a
        // camera, finds it.
        Add<Camera>(Obj("Main Camera"));
        Add<SaveSystem>(Obj("SaveSystem"));
        Add<AudioControler>(Obj("AudioControler"));
        GameObject background = Obj("Background");
        // The two tiles of a layer sit at local x 0 and -12, edge to edge, and share the layer's
        // sprite name.
        Transform[] Layer(string name) => new[] { Renderer(Obj(name + "1", background), name, 12).transform, Renderer(Obj(name + "2", background, -12), name, 12).transform };
        Add<Background>(background, "returnPoint", Obj("ReturnPoint", background, 12).transform,
            "smallStars", Layer("SmallStars"), "bigStars", Layer("BigStars"), "smallSpeed", 0.5f, "bigSpeed", 1f);
    }

    static void Menu()
    {
        Common();
        MainMenuControler menu = Add<MainMenuControler>(Obj("MainMenu"), "exitWait", 1f, "ioAnimator", Add<Animator>(Obj("Transition")),
            "highScoreTxt", Text("HighScore"), "stardustTxt", Text("Stardust"));
        Button("Play", () => menu.LoadScene("Game"));
        Button("Skins", () => menu.LoadScene("Skins"));
        GameObject sound = Obj("Sound", ui: true);
        // The icon Image sits on a child, SoundIcon, and soundImg receives that child's
        // GameObject, not the Image.
        SoundBtn soundBtn = Add<SoundBtn>(sound, "soundImg", Add<Image>(Obj("SoundIcon", sound, ui: true), "sprite", Sprite("SoundOn")).gameObject);
        Add<Button>(sound).onClick.AddListener(soundBtn.Pressed);
    }

    /// <summary>
    /// The Earth turns about the origin with a solid part off its centre, so meteors that pass
    /// close by hit it or not by how it is turned; stars are big enough to reach it always.
    /// </summary>
    static void Game()
    {
        Common();
        GameObject gameObject = Obj("GameControler");
        // Prefab takes the template out of the live objects, so no Start, Update or collision runs
        // on it; only the copies made by Instantiate act.
        GameObject explosion = Obj("Explosion").Prefab();
        Renderer(explosion, "Explosion");

        GameObject meteor = Obj("Meteor").Prefab();
        meteor.tag = "Enemy";
        Add<Meteor>(meteor, "waitAfter", 1.5f, "baseSpeed", 2f);
        Renderer(meteor, "Meteor0");
        // The meteor is solid and the star is a trigger, so Earth's solid circles get
        // OnCollisionEnter2D from meteors and OnTriggerEnter2D from stars.
        Add<CircleCollider2D>(meteor).radius = 0.3f;

        GameObject star = Obj("Star").Prefab();
        star.tag = "Star";
        Add<Meteor>(star, "waitAfter", 1f, "baseSpeed", 2f);
        Add<Star>(star, "starExplosion", explosion);
        Renderer(star, "Star");
        Add<CircleCollider2D>(star, "radius", 0.7f, "isTrigger", true);

        Spawner spawner = Add<Spawner>(Obj("Spawner"), "spawnRadius", 7f, "targetRadius", 1.2f, "startWaitTime", 1f, "meteorChance", 0.7f, "meteor", meteor, "star", star);

        GameObject uiObject = Obj("UI", ui: true);
        GameObject pausePanel = Obj("PausePanel", uiObject, ui: true);
        UI ui = Add<UI>(uiObject, "scoreText", Label("Score", "0", uiObject), "comboText", Text("Combo", uiObject), "moneyText", Text("Money", uiObject),
            "scoreTextAnimator", Add<Animator>(uiObject), "pausePanel", pausePanel);

        GameObject zone = Obj("ScoreZone");
        Add<CircleCollider2D>(zone, "radius", 2.5f, "isTrigger", true);
        // The name field set on the AudioSource is what its Play prints, so this sound shows as
        // Score rather than ScoreZone.
        ScoreControler score = Add<ScoreControler>(zone, "ui", ui, "scoreAudio", Add<AudioSource>(zone, "name", "Score"));

        GameObject earth = Obj("Earth");
        SpriteRenderer earthRenderer = Renderer(earth, "Earth0", 2);
        // The engine's only rotation step turns objects that have a Rigidbody2D, by
        // angularVelocity times the scaled frame time.
        Add<Rigidbody2D>(earth);
        Add<CircleCollider2D>(earth).radius = 0.6f;
        // The second circle keeps the default radius of 0.5, with its centre 1 unit along the
        // Earth's turning up axis. A 0.3 meteor touches it when the centres come within 0.8, and
        // touches the central 0.6 circle within 0.9.
        Add<CircleCollider2D>(earth, "offset", new Vector2(0, 1));
        // Both events start empty so listeners can be added; OnLose gets GameControler.Lose below.
        EarthControler earthControler = Add<EarthControler>(earth, "explosion", explosion, "scoreControler", score, "OnLose", new UnityEvent(), "OnStardustGain", new UnityEvent());
        EarthMovementControler movement = Add<EarthMovementControler>(earth, "rotationSpeed", 1f, "scoreControler", score);
        Add<EarthVisual>(earth, "diploAnimator", Add<Animator>(earth), "minDiploDelay", 3f, "maxDiploDelay", 8f);
        Add<InGameSkinControler>(Obj("InGameSkinControler"), "meteorSkinList", meteorSkins, "earthSkinList", earthSkins, "earthRenderer", earthRenderer, "spawner", spawner);

        Tutorial tutorial = Add<Tutorial>(Obj("Tutorial", ui: true));
        Button("CloseTutorial", tutorial.Destroy, tutorial.gameObject);

        GameObject endMenu = Obj("EndMenu", ui: true);
        Text newBest = Label("NewBest", "New best!", endMenu);
        EndMenu end = Add<EndMenu>(endMenu, "exitWaitTime", 1f, "scoreTxt", Text("EndScore", endMenu), "highScoreText", Text("EndHighScore", endMenu),
            "highScoreLbl", Label("BestLabel", "Best", endMenu), "highScore1", newBest, "ioAnimator", Add<Animator>(Obj("EndTransition", endMenu)));
        Button("Retry", () => end.LoadScene("Game"), endMenu);
        Button("Menu", () => end.LoadScene("Menu"), endMenu);
        // Hidden after building: EndMenu and its children get no Awake, Start or Update until it
        // is activated, and its animator's clock starts then.
        endMenu.SetActive(false);

        // Added last, so every field it takes already exists. Its object was made before the
        // spawner, the Earth and the UI, and Start and Update run in object creation order.
        GameControler game = Add<GameControler>(gameObject, "waitTime", 2f, "spawner", spawner, "earthMovementControler", movement,
            "earthControler", earthControler, "endMenu", endMenu, "scoreControler", score, "ui", ui);
        earthControler.OnLose.AddListener(game.Lose);
        Button("Pause", () => { game.PauseGame(); pausePanel.SetActive(true); });
        // Resume is a child of the pause panel, so Host's click refuses it while the panel is
        // hidden.
        Button("Resume", () => { game.ResumeGame(); pausePanel.SetActive(false); }, pausePanel);
        pausePanel.SetActive(false);
    }

    /// <summary>
    /// A scroll view named KIND + "Scroll" whose elements are 100 wide, 20 apart; the centred one
    /// grows and plays the choose sound.
    /// </summary>
    static SnapScroll Scroll(string kind, SkinList skins)
    {
        GameObject view = Obj(kind + "Scroll", ui: true);
        AudioSource choose = Add<AudioSource>(view, "name", kind + "Choose");
        GameObject element = Obj(kind + "Element", ui: true).Prefab();
        ((RectTransform)element.transform).sizeDelta = new Vector2(100, 100);
        Add<SnapScrollElement>(element, "scaleMod", 0.3f, "witdhPartToChoose", 0.5f).onBecomeChosen.AddListener(choose.Play);
        Add<ScrollRect>(view, "content", Obj(kind + "Content", view, ui: true).transform);
        return Add<SnapScroll>(view, "snapSpeed", 10f, "snapTreshold", 50f, "elementSeparation", 20f, "sideBorderWidth", 50f,
            "earth", kind == "Earth", "elementPrefab", Add<Image>(element), "skinList", skins);
    }

    static void SkinsScene()
    {
        Common();
        SnapScroll earthScroll = Scroll("Earth", earthSkins), meteorScroll = Scroll("Meteor", meteorSkins);
        ChoiceControler choice = Add<ChoiceControler>(Obj("ChoiceControler"), "exitWaitTime", 1f, "meteorScroll", meteorScroll, "earthScroll", earthScroll,
            "ioAnimator", Add<Animator>(Obj("Transition")), "earthSkinList", earthSkins, "meteorSkinList", meteorSkins);

        GameObject buy = Obj("BuyAnimation");
        Add<BuyAnimation>(buy);
        Add<AudioSource>(buy, "name", "Move");
        Add<AudioSource>(buy, "name", "Brake");
        // These events fire by name on the buy object's behaviours as its animator clock passes
        // 0.2, 1 and 1.5 seconds, counted from the object's activation.
        Add<Animator>(buy).events.AddRange(new[] { (0.2f, "PlayMove"), (1f, "PlayBrake"), (1.5f, "Deactivate") });

        // money starts null because the unlock buttons must exist before ChoiceVisuals, and
        // ChoiceMoneyControler needs visuals; the lambdas read money at click time, after it is
        // assigned below.
        ChoiceMoneyControler money = null;
        ChoiceVisuals visuals = Add<ChoiceVisuals>(Obj("ChoiceVisuals"), "moneyTxt", Text("Money"), "moneyCostTxt", Text("MoneyCost"), "highScoreTxt", Text("HighScore"),
            "scoreCostTxt", Text("ScoreCost"), "unlockMeteorBtn", Button("UnlockMeteor", () => money.UnlockMeteor()), "unlockEarthBtn", Button("UnlockEarth", () => money.UnlockEarth()));
        money = Add<ChoiceMoneyControler>(Obj("ChoiceMoneyControler"), "baseScoreCost", 10, "scoreCostMod", 10, "baseMoneyCost", 20, "moneyCostMod", 10,
            "moneyForAd", 5, "visuals", visuals, "meteorScroll", meteorScroll, "earthScroll", earthScroll, "meteorSkins", meteorSkins, "earthSkins", earthSkins,
            "buyAnimation", buy, "buyAnimationSprite", Add<SpriteRenderer>(buy));
        Button("Stardust", money.GetStardust);
        Button("Back", () => choice.Exit("Menu"));
        buy.SetActive(false);
    }
}
