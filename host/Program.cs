/*
 * The one short example that does the engine's part in Unity's place: it builds the scenes
 * MainMenu and Scene1 in code (only the objects that the scripts look up, with the fields that the
 * Inspector would set; art is placeholder sprites named for their role; prefabs kept outside the
 * scene), then runs frames of 1/60 s and turns typed commands into taps and keys (see README).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the MainMenu and Scene1 scenes as entries of Engine.scenes and drives Engine from console
/// commands, one command per input line.
/// </summary>
public static class Host
{
    /// <summary>
    /// The timesPlayed of each AudioSource as of the last show. Show compares against it so that it
    /// reports only the plays made since the previous show.
    /// </summary>
    static readonly Dictionary<AudioSource, int> heard = new Dictionary<AudioSource, int>();

    public static void Main()
    {
        bool quit = false;
        // Application.Quit only raises quitting, so this flag is what ends the loop. It takes
        // effect before the next line is read.
        Application.quitting += () => quit = true;
        Start();
        string line;
        // The loop stops on Quit, at the end of input (ReadLine gives null), or on a line that
        // trims to "quit".
        while (!quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            Command(line);
    }

    // Opens the app on MainMenu and runs its first frame.
    public static void Start()
    {
        // Engine.Load indexes this dictionary, so a scene must be registered before any Start or
        // LoadScene names it. An unknown name throws KeyNotFoundException.
        Engine.scenes["MainMenu"] = MainMenu;
        Engine.scenes["Scene1"] = Scene1;
        // Forgets the play counts of sources from an earlier run; the new scene's sources start at
        // zero plays.
        heard.Clear();
        Engine.Start("MainMenu");
        // Engine.Start has already sent Awake. This first frame runs every enabled script's Start
        // and first Update before any command is read.
        Engine.Step(1 / 60f);
    }

    public static void Command(string line)
    {
        // Splitting drops empty entries, so "frames   3" works. Rest rejoins the words from the
        // third onward with single spaces: "call M Button3" gives method M and object Button3.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest = string.Join(" ", w.Skip(2));
        // "frames n" runs n frames of 1/60 s each; n <= 0 runs none. A key is only queued: Input
        // sees it during the next frame, so "frames 1" must follow. A bare "show" lists every
        // object, "prefs" prints in key order, and a blank line does nothing.
        if (w.Length == 2 && w[0] == "frames" && int.TryParse(w[1], out int n))
            for (int i = 0; i < n; i++) Engine.Step(1 / 60f);
        else if (w.Length >= 2 && w[0] == "call") Call(w[1], rest);
        else if (w.Length == 2 && w[0] == "key" && Enum.TryParse(w[1], out KeyCode key)) Engine.PressKey(key);
        else if (w.Length >= 1 && w[0] == "show") Show(string.Join(" ", w.Skip(1)));
        else if (w.Length == 1 && w[0] == "prefs")
            foreach (var p in Engine.Prefs) Console.WriteLine(p.Key + " = " + p.Value);
        else if (w.Length > 0) Console.WriteLine("unknown command: " + line.Trim());
    }

    // A tap on a button wired to method: the named object becomes the selected one.
    static void Call(string method, string objectName)
    {
        // With no object name, target stays null (no built object has an empty name), so the
        // method runs with nothing selected.
        GameObject target = GameObject.Find(objectName);
        if (objectName != "" && target == null)
        {
            Console.WriteLine("no object " + objectName);
            return;
        }
        // Scripts are searched in load order, then in component order. The first class that itself
        // declares a public, parameterless instance method of that name wins; inherited methods do
        // not count.
        foreach (MonoBehaviour m in Engine.Objects.SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList())
        {
            MethodInfo info = m.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes);
            if (info == null) continue;
            // Selecting before the call lets the invoked method read
            // EventSystem.current.currentSelectedGameObject as the tapped button.
            EventSystem.current.SetSelectedGameObject(target);
            // Guard unwraps and prints an exception thrown by the invoked method, so one bad call
            // does not end the host.
            Engine.Guard(() => info.Invoke(m, null));
            return;
        }
        Console.WriteLine("no method " + method);
    }

    static void Show(string prefix)
    {
        // This is a prefix match, so "show Button1" also lists Button10.
        foreach (GameObject g in Engine.Objects.Where(o => o.name.StartsWith(prefix)))
        {
            // The position is the world position, printed with one decimal per axis.
            string s = g.name + " " + g.transform.position;
            foreach (Component c in g.GetComponents<Component>())
            {
                // Line breaks are escaped so that each object stays on one output line.
                if (c is Text t) s += " text \"" + t.text.Replace("\n", "\\n").Replace("\r", "\\r") + "\"";
                if (c is Image i) s += " image " + (i.sprite == null ? "-" : i.sprite.name);
                if (c is Graphic gr && !gr.enabled) s += " (off)";
                // Vertex colours come from the last rebuild and are listed only for graphics
                // carrying a mesh effect, such as Background's UIGradient.
                if (c is Graphic m && m.mesh != null && g.GetComponent<BaseMeshEffect>() != null)
                    s += " colours " + string.Join(" ", m.mesh.Select(v => v.color));
                if (c is Canvas cv) s += cv.enabled ? " canvas on" : " canvas off";
            }
            AudioSource[] sources = g.GetComponents<AudioSource>();
            // These are the indices of this object's AudioSources whose count rose since the last
            // show. If only the fourth source played, the output is " played 3".
            var played = Enumerable.Range(0, sources.Length).Where(i => sources[i].timesPlayed > heard.GetValueOrDefault(sources[i])).ToList();
            if (played.Count > 0) s += " played " + string.Join(" ", played);
            // The counts are recorded after printing, so a source that played twice between shows
            // is listed once, and not again at the next show.
            foreach (AudioSource a in sources) heard[a] = a.timesPlayed;
            Console.WriteLine(s);
        }
    }

    /// <summary>
    /// Every GameObject starts with a RectTransform as components[0], which makes the cast hold. x
    /// and y are local: with worldPositionStays false, Button2 at (0, -110) under Grid at (0, 500)
    /// ends up at world (0, 390).
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float w = 100, float h = 100)
    {
        var g = new GameObject(name);
        var t = (RectTransform)g.transform;
        t.sizeDelta = new Vector2(w, h);
        t.localPosition = new Vector3(x, y, 0);
        if (parent != null) t.SetParent(parent.transform, false);
        return g;
    }

    static T Add<T>(string name, GameObject parent = null, float x = 0, float y = 0, float w = 100, float h = 100) where T : Component, new()
    {
        return Make(name, parent, x, y, w, h).AddComponent<T>();
    }

    static Image Picture(string name, GameObject parent = null, float x = 0, float y = 0, float w = 100, float h = 100)
    {
        Image img = Add<Image>(name, parent, x, y, w, h);
        img.sprite = Art(name);
        return img;
    }

    /// <summary>
    /// A sprite is just its name, so show prints the role; Arts("Star", 4) gives Star0 to Star3.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };
    static Sprite[] Arts(string name, int count) => Enumerable.Range(0, count).Select(i => Art(name + i)).ToArray();

    /// <summary>
    /// The scripts index these sources by position. MainMenu gets 5 + 61 * 4 = 249 and Scene1 gets
    /// 4 + 61 * 8 = 492.
    /// </summary>
    static void Sources(GameObject g, int count)
    {
        for (int i = 0; i < count; i++) g.AddComponent<AudioSource>();
    }

    static void Box(string name, GameObject parent, float x, float y, float w, float h)
    {
        // Triggers uses the collider's size, not the rect, so both are set to the same w by h.
        Add<BoxCollider2D>(name, parent, x, y, w, h).size = new Vector2(w, h);
    }

    static void Fade()
    {
        // This is a full-screen 720 by 1280 image that starts as transparent black; ScriptFade
        // raises its alpha.
        Image fade = Add<Image>("ImageFade", null, 0, 0, 720, 1280);
        fade.color = new Color(0, 0, 0, 0);
        fade.gameObject.AddComponent<ScriptFade>();
    }

    static void Background()
    {
        Image img = Add<Image>("Background", null, 0, 0, 720, 1280);
        img.gameObject.AddComponent<UIGradient>();
        img.gameObject.AddComponent<SetDirty>().m_graphic = img;
    }

    static void MainMenu()
    {
        Console.WriteLine("[scene MainMenu]");
        Background();
        GameObject cam = Make("Main Camera");
        ScriptMenu menu = cam.AddComponent<ScriptMenu>();
        menu.StarBuy = Arts("Star", 4);
        menu.Favo = Art("Favo");
        menu.UnFavo = Art("UnFavo");
        Sources(cam, 5 + 61 * 4);
        GameObject grid = Make("Grid", Add<Canvas>("CanvasSong").gameObject, 0, 500);
        for (int i = 1; i <= 10; i++)
        {
            GameObject row = Make("Button" + i, grid, 0, -110 * (i - 1), 700, 100);
            // Each row gets three texts and five images. Only the images whose names begin with
            // "Butt" (ButtoBuy, ButtPlay, ButtoTry) also get a Button.
            foreach (string n in new[] { "SongName", "ArtiName", "SongCode" }) Add<Text>(n, row);
            foreach (string n in new[] { "Favorite", "ImageSta", "ButtoBuy", "ButtPlay", "ButtoTry" })
                if (n.StartsWith("Butt")) Picture(n, row).gameObject.AddComponent<Button>();
                else Picture(n, row);
        }
        foreach (string n in new[] { "CanvasQuit", "CanvasADS", "CanvasED" }) Add<Canvas>(n);
        GameObject sort = Add<Canvas>("CanvasSort").gameObject;
        Add<Text>("TextDiamonds", null, 250, 600);
        Fade();
        // SortBtt1 to SortBtt5 are fixed. The artists found below get SortBtt6 onward, each with a
        // SortName text child, so 7 distinct names give SortBtt6 to SortBtt12.
        for (int i = 1; i <= 5; i++) Make("SortBtt" + i, sort);
        // Requires Resources/input.txt beside the program. Load gives null without it, and .text
        // then throws outside any Guard, during the scene load.
        string[] lines = ((TextAsset)Resources.Load("input")).text.Split('\n');
        List<string> artists = Enumerable.Range(0, 10).Select(i => lines[i * 5 + 3].Trim()).Distinct().ToList();
        for (int i = 0; i < artists.Count; i++)
            Add<Text>("SortName" + (6 + i), Make("SortBtt" + (6 + i), sort)).text = artists[i];
    }

    static void Scene1()
    {
        Console.WriteLine("[scene Scene1]");
        Background();
        // The spawners come first, so their Update runs before ScriptPlay1's (Unity's script
        // execution order): a game over's TocDoDiChuyen = 0 then holds for the notes.
        GameObject starNote = Make("StarNote", null, 0, 0, 60, 60);
        starNote.AddComponent<Image>();
        starNote.AddComponent<ScriptStarNote>();
        // Removing the object from loaded keeps this template out of Update, Find and Triggers;
        // only clones made by Instantiate run. It must exist before Note, whose script holds a
        // reference to it.
        Engine.Prefab(starNote);
        GameObject note = Make("Note", null, 0, 0, 170, 170);
        note.AddComponent<Image>();
        note.AddComponent<BoxCollider2D>().size = new Vector2(170, 170);
        ScriptNote noteScript = note.AddComponent<ScriptNote>();
        noteScript.NoteImgArr = Arts("Note", 4);
        noteScript.StarNote = starNote;
        Engine.Prefab(note);
        GameObject star = Make("Star", null, 0, 0, 40, 40);
        star.AddComponent<Image>();
        star.AddComponent<ScriptStar>();
        Engine.Prefab(star);
        Add<ScriptTaoNote>("TaoNote").Note = note;
        Add<ScriptTaoStar>("TaoStar").Star = star;
        GameObject cam = Make("Main Camera");
        ScriptPlay1 play = cam.AddComponent<ScriptPlay1>();
        play.RedS = Art("Red");
        play.WhiteS = Art("White");
        play.StarSp = Arts("Star", 4);
        play.pltry = Art("PlayTry");
        // 4 + 61 * 8 = 492 sources.
        Sources(cam, 4 + 61 * 8);
        foreach (string n in new[] { "CanvasGO", "CanvasGuide", "CanvasQuit" }) Add<Canvas>(n);
        GameObject board = Add<Canvas>("CanvasPlay").gameObject;
        foreach (string n in new[] { "TextModeMN", "TextModeBTT", "TextRestart", "TextDiamonds", "TextMode", "TextSongName" }) Add<Text>(n);
        foreach (string n in new[] { "TextHighScore", "TextScore" }) Add<Text>(n).gameObject.tag = "GameOver";
        Add<Text>("TextTG", null, 0, 500).gameObject.tag = "Playing";
        Add<Text>("TextDemNguoc").gameObject.tag = "Guides";
        foreach (string n in new[] { "ButtonReplay", "ButtonRestart", "ButtonPlayT", "ImageStar" }) Picture(n);
        Picture("ImageNenDiem", null, 0, 500).gameObject.tag = "Playing";
        // The lanes sit at x = -270, -90, 90 and 270. At 180 wide they tile the 720-wide screen
        // from -360 to 360.
        for (int i = 0; i < 4; i++) Picture("ImageBTT" + i, board, -270 + 180 * i, -560, 180, 160).gameObject.tag = "Playing";
        ScriptPerfect perfect = Picture("ImagePerfect", null, 0, 200).gameObject.AddComponent<ScriptPerfect>();
        perfect.TextPefect = Art("Perfect");
        perfect.TextGreat = Art("Great");
        Fade();
        Sources(Add<ScriptRotate>("ImageRotate").gameObject, 2);
        // From top to bottom: the good zone, perfect, great, out of the zone; then the lanes' buttons.
        string[] lines = { "Line1", "Line11", "Line2", "Line22" };
        // The lines sit at y = -220, -280, -340 and -400 and span the full width. A 170-tall note
        // overlaps a 4-tall line while the two centres are less than (170 + 4) / 2 = 87 apart
        // vertically.
        for (int i = 0; i < 4; i++) Box(lines[i], board, 0, -220 - 60 * i, 720, 4);
        for (int i = 0; i < 4; i++) Box("Button" + i, board, -270 + 180 * i, -560, 180, 160);
    }
}
