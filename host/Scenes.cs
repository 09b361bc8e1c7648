/*
 * Builds the object trees of scene 0 and scene 1 in code. Child, Add, Image and Text create named
 * objects under a parent. Scene<T> makes a scene root that holds its script and a canvas child.
 * Clip makes a one-sample AudioClip for each sound field. BuildSplash wires the splash object,
 * whose SplashClip then fires the splash animation events on a timer. BuildProject creates the
 * managers and the game, pause and tutorial scenes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes in code, wired as the scene files would be. Missing art stays missing.
/// </summary>
public static class Scenes
{
    public static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        // A null parent leaves the object at the scene root. SetParent with false keeps the local
        // position, rotation and scale rather than the world ones.
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        return go;
    }

    public static T Add<T>(GameObject parent, string name) where T : Component
    {
        return Child(parent, name).AddComponent<T>();
    }

    /// <summary>
    /// Image and Text return the GameObject, not the component, to match the GameObject fields they
    /// fill.
    /// </summary>
    public static GameObject Image(GameObject parent, string name)
    {
        return Add<Image>(parent, name).gameObject;
    }

    public static GameObject Text(GameObject parent, string name)
    {
        return Add<Text>(parent, name).gameObject;
    }

    public static AudioClip Clip(string name)
    {
        // A mono clip, one sample long, at 44100 Hz.
        return AudioClip.Create(name, 1, 1, 44100, false);
    }

    /// <summary>
    /// A scene object with its script and a child canvas.
    /// </summary>
    public static T Scene<T>(string name) where T : OGBaseScene
    {
        GameObject root = new GameObject(name);
        T scene = root.AddComponent<T>();
        // The canvas takes the scene's name, e.g. "GameScene Canvas". The host lists a scene as
        // shown while this canvas is active in the hierarchy.
        scene.m_canvas = Child(root, name + " Canvas");
        return scene;
    }

    public static void BuildSplash()
    {
        GameObject splash = new GameObject("OGSplash");
        OGSplashAnimationEvents events = splash.AddComponent<OGSplashAnimationEvents>();
        splash.AddComponent<Animator>();
        splash.AddComponent<SplashClip>();
        // The events component gets the splash object itself and the two clips it plays.
        events.OGSplash = splash;
        events.SFX_click = Clip("SFX_click");
        events.SFX_explosion = Clip("SFX_explosion");
    }

    public static void BuildProject()
    {
        new GameObject("OGRoot").AddComponent<OGRoot>();
        GameMgr gameMgr = new GameObject("GameMgr").AddComponent<GameMgr>();
        gameMgr.m_buttonSFX = Clip("ButtonSFX");
        gameMgr.m_gameBGM = Clip("GameBGM");
        new GameObject("OGSceneMgr").AddComponent<OGSceneMgr>();

        GameScene game = Scene<GameScene>("GameScene");
        GameObject canvas = game.m_canvas;
        game.m_gameWorld = Child(canvas, "Game World");
        game.m_bgPenal = Image(game.m_gameWorld, "Bg Panel");
        game.m_frameInstantiateImage = Child(game.m_gameWorld, "Frames");
        game.m_frameTemplateImage = Image(game.m_gameWorld, "Frame Image");
        game.m_boardImage = Image(game.m_gameWorld, "Board Image");
        game.m_tileInstantiateImage = Child(game.m_gameWorld, "Tiles");
        // The tile template sits under Game World beside the Tiles container, not inside it. The
        // host's board printout reads only the children of Tiles, so the template is not printed.
        game.m_tileTemplateImage = Image(game.m_gameWorld, "Tile Image");
        Image(game.m_tileTemplateImage, "Number Image");
        Text(game.m_tileTemplateImage, "Number Text");
        game.m_titleText = Text(canvas, "Title Text");
        game.m_timerText = Text(canvas, "Timer Text");
        game.m_stepText = Text(canvas, "Step Text");
        game.m_hintBtn = Image(canvas, "Hint Button");
        // Texts that need a string fetch the Text component from the GameObject that Text returns.
        Text(game.m_hintBtn, "Hint Text").GetComponent<Text>().text = "PEEK";
        game.m_coinImage = Image(canvas, "Coin Image");
        game.m_coinText = Text(canvas, "Coin Text");
        game.m_loginFbBtn = Image(canvas, "Login Facebook Button");
        Text(game.m_loginFbBtn, "Login Text").GetComponent<Text>().text = "Login";
        game.m_inviteFbBtn = Image(canvas, "Invite Facebook Button");
        game.m_inviteFbtext = Text(canvas, "Invite Text");
        game.m_inviteFbtext.GetComponent<Text>().text = "Invite your friends!";
        // Colours are RGB from 0 to 1 with alpha 1: three background colours and four board
        // colours.
        game.m_BgColors = new Color[] { new Color(0.95f, 0.9f, 0.8f), new Color(0.8f, 0.9f, 0.95f), new Color(0.9f, 0.95f, 0.8f) };
        game.m_BoardColors = new Color[] { new Color(0.94f, 0.54f, 0.23f), new Color(0.3f, 0.6f, 0.9f), new Color(0.4f, 0.8f, 0.4f), new Color(0.8f, 0.3f, 0.5f) };
        game.m_shiftSFX = Clip("ShiftSFX");
        game.m_wrongTapSFX = Clip("WrongTapSFX");
        game.m_passSFX = Clip("PassSFX");
        game.m_swishSFX = Clip("SwishSFX");
        GameObject track = Child(canvas, "Progress Track");
        game.m_FBPhotoInstantiateImage = Child(track, "FB Photos");
        game.m_FBPhotoTemplateImage = Image(track, "FB Photo Image");
        Image(game.m_FBPhotoTemplateImage, "Head Image");
        Text(game.m_FBPhotoTemplateImage, "Name Text");
        Text(game.m_FBPhotoTemplateImage, "Level Text");
        game.m_startText = Text(track, "Start Text");
        game.m_endText = Text(track, "End Text");
        game.m_flagImage = Image(track, "Flag Image");
        game.m_hintTutorialPanel = Image(canvas, "Hint Tutorial Panel");
        Text(Image(game.m_hintTutorialPanel, "Dialog Image"), "Dialog Text");
        Image(game.m_hintTutorialPanel, "Coin Image");
        game.m_gameTutorialPanel = Child(canvas, "Game Tutorial Panel");
        game.m_handImage = Image(game.m_gameTutorialPanel, "Hand Image");

        PauseScene pause = Scene<PauseScene>("PauseScene");
        pause.m_levelText = Text(pause.m_canvas, "Level Text");
        pause.m_bgmImage = Image(pause.m_canvas, "Music Button");
        pause.m_sfxImage = Image(pause.m_canvas, "Sound Button");
        pause.m_inviteBtn = Image(pause.m_canvas, "Invite Button");
        Text(pause.m_inviteBtn, "Invite Button Text").GetComponent<Text>().text = "Invite";
        pause.m_logoutBtn = Image(pause.m_canvas, "Logout Button");
        Text(pause.m_logoutBtn, "Logout Button Text").GetComponent<Text>().text = "Logout";

        TutorialScene tutorial = Scene<TutorialScene>("TutorialScene");
        tutorial.m_tileImage0 = Image(tutorial.m_canvas, "Tile Image 0");
        tutorial.m_tileImage1 = Image(tutorial.m_canvas, "Tile Image 1");
        tutorial.m_arrowImage = Image(tutorial.m_canvas, "Arrow Image");
        tutorial.m_fingerImage = Image(tutorial.m_canvas, "Finger Image");
        tutorial.m_okImage = Image(tutorial.m_canvas, "Ok Image");
        Text(tutorial.m_canvas, "Tutorial Text").GetComponent<Text>().text = "Tap a tile next to the empty slot to slide it.";
    }
}

/// <summary>
/// Plays the splash animation clip: once "animation" is 1 it calls the clip's events in order,
/// one every quarter second of animator time.
/// </summary>
public class SplashClip : MonoBehaviour
{
    /// <summary>
    /// Animator time since animation 1 began, scaled by the animator speed.
    /// </summary>
    float m_time;
    int m_next;

    void Update()
    {
        Animator animator = GetComponent<Animator>();
        OGSplashAnimationEvents events = GetComponent<OGSplashAnimationEvents>();
        // Time runs only while the animator is enabled and its integer parameter "animation" is 1;
        // otherwise the clip holds where it is.
        if (!animator.enabled || animator.GetInteger("animation") != 1)
        {
            return;
        }
        m_time += Time.deltaTime * animator.speed;
        // Event k fires once m_time reaches 0.25 × (k + 1). Click plays at 0.25 s, scene 1 loads
        // at 0.5 s and is activated at 0.75 s. The explosion plays at 1.0 s and the splash is
        // disabled at 1.25 s. At most one event fires per frame, so a long frame delays the later
        // events.
        if (m_time < 0.25f * (m_next + 1))
        {
            return;
        }
        // The post-increment switches on the old index. After index 4 no case matches, so nothing
        // more fires.
        switch (m_next++)
        {
            case 0: events.PlayClickSFX(); break;
            case 1: events.LoadScene(1); break;
            case 2: events.ActivateScene(); break;
            case 3: events.PlayExplosionSFX(); break;
            case 4: events.SetDisable(); break;
        }
    }
}
