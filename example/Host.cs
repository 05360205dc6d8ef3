// The Unity player's part, and no more: it builds each scene's objects with their fields wired as the scene would,
// runs frames, takes one typed command a line and prints the screen. The art and sounds are blank placeholders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// Seconds of game time per frame at timeScale 1. Frames runs round((seconds + 0.5) / 0.02)
    /// frames, so "wait 1" gives 75 frames and "wait 0" gives 25.
    /// </summary>
    const float FrameTime = 0.02f;
    /// <summary>
    /// Main accepts only these names. Load builds Menu and Man1 directly and hands every other name
    /// to Huongdan, which uses the text after its eighth character.
    /// </summary>
    static readonly string[] Scenes = { "Menu", "Huongdan1", "Huongdan2", "Huongdan3", "Man1" };
    /// <summary>
    /// The name of the loaded scene. Screen heads its output with it, and the tests read it to see
    /// where a click led.
    /// </summary>
    public static string Scene;
    /// <summary>
    /// Path segments already reported. Collect runs on every frame but notes each segment's
    /// transform only once.
    /// </summary>
    static readonly HashSet<Transform> drawn = new HashSet<Transform>();
    /// <summary>
    /// Segment descriptions gathered since the last screen. Screen prints them and then empties the
    /// list.
    /// </summary>
    static readonly List<string> path = new List<string>();

    public static void Main(string[] args)
    {
        // With no argument the player opens on the menu.
        string scene = args.Length > 0 ? args[0] : "Menu";
        if (Array.IndexOf(Scenes, scene) < 0)
        {
            Console.WriteLine("unknown scene " + scene + "; the scenes are " + string.Join(", ", Scenes));
            return;
        }
        Console.WriteLine(Start(scene));
        string command;
        // Reads commands until input ends or a frame has set Engine.quit.
        while (!Engine.quit && (command = Console.ReadLine()) != null)
            Console.WriteLine(Run(command));
    }

    public static string Start(string scene)
    {
        // quit and timeScale are statics that survive Unload. A pause leaves timeScale at 0, so
        // Start puts both back before loading.
        Engine.quit = false;
        Time.timeScale = 1;
        Load(scene);
        // Runs half a second of frames, so each object's Start runs before the first screen is
        // printed. In Man1 this is also when the grid first lays out.
        return Frames(0);
    }

    public static string Run(string command)
    {
        string[] word = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float wait = 0;
        // The branches accept "click NAME" for an active object, "tile ROW COL" for a board cell
        // Tile can resolve, "key Escape" and "wait SECONDS" with a non-negative invariant-culture
        // number. Anything else, including "wait -1" or a name that is hidden, returns the error
        // text and runs no frames.
        if (word.Length == 2 && word[0] == "click" && GameObject.Find(word[1]) != null)
        {
            GameObject go = GameObject.Find(word[1]);
            BoxCollider2D collider = go.GetComponent<BoxCollider2D>();
            // OnMouseDown reaches only objects with an enabled BoxCollider2D. OnClick is sent
            // regardless, and a component without that method ignores it.
            if (collider != null && collider.enabled) go.SendMessage("OnMouseDown");
            go.SendMessage("OnClick");
        }
        else if (word.Length == 3 && word[0] == "tile" && Tile(word[1], word[2]) != null)
            Tile(word[1], word[2]).SendMessage("OnClick");
        else if (word.Length == 2 && word[0] == "key" && word[1] == "Escape")
            Engine.keys.Add(KeyCode.Escape);
        else if (!(word.Length == 2 && word[0] == "wait" &&
                   float.TryParse(word[1], NumberStyles.Float, CultureInfo.InvariantCulture, out wait) && wait >= 0))
            return "unknown command or name: " + command +
                   " (commands: click NAME, tile ROW COL, key Escape, wait SECONDS)";
        // Every accepted command, clicks included, is followed by its wait plus half a second of
        // frames. A held Escape key is seen only during these frames.
        return Frames(wait);
    }

    // Runs frames for the seconds given and half a second more, then prints the screen.
    static string Frames(float seconds)
    {
        // A click's handlers run synchronously inside Run, so a path they draw is noted here,
        // before the frames can remove it.
        Collect();
        // Stops early once the game quits, leaving the remaining frames unplayed.
        for (int i = 0; i < Math.Round((seconds + 0.5f) / FrameTime) && !Engine.quit; i++)
        {
            Engine.Frame(FrameTime);
            // Collects after every frame because segments may appear and be destroyed within the
            // half second.
            Collect();
            // Application.LoadLevel only records a name. The switch happens here, between frames,
            // and Unload clears nextLevel so the scene loads once. The remaining frames then run
            // in the new scene.
            if (Engine.nextLevel != null) Load(Engine.nextLevel);
        }
        // Keys last only for one command's frames.
        Engine.keys.Clear();
        return Screen();
    }

    static void Load(string scene)
    {
        // Destroys every object of the old scene and its timers before the new scene's objects are
        // built.
        Engine.Unload();
        Scene = scene;
        // For "Huongdan2", Substring(8) gives "2", which ends up in the Next and Back tags.
        if (scene == "Menu") Menu();
        else if (scene == "Man1") Man1();
        else Huongdan(scene.Substring(8));
    }

    /// <summary>
    /// Maps a row and column to the grid's child at index r * 16 + c, so row 2, column 3 gives
    /// child 35. Returns null when there is no active Grid, a number doesn't parse, or the cell
    /// lies outside 7 × 16.
    /// </summary>
    public static GameObject Tile(string row, string col)
    {
        GameObject grid = GameObject.Find("Grid");
        int r, c;
        if (grid == null || !int.TryParse(row, out r) || !int.TryParse(col, out c) || r < 0 || r >= 7 || c < 0 || c >= 16)
            return null;
        return grid.GetComponent<UIGrid>().GetChildList()[r * 16 + c].gameObject;
    }

    /// <summary>
    /// Every button gets a BoxCollider2D. That puts it in Screen's clickable list and lets "click"
    /// send it OnMouseDown.
    /// </summary>
    static GameObject Button(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.AddComponent<BoxCollider2D>();
        return go;
    }

    static void Menu()
    {
        GameObject play = Button("Play");
        play.AddComponent<Playscript>();
        Quitgame quit = Button("Quit").AddComponent<Quitgame>();
        // The Yes button is a child of the dialog. Hiding the dialog afterwards makes Yes inactive
        // in hierarchy, so GameObject.Find and the screen see it only once the dialog is shown.
        quit.ExitDialog = new GameObject("ExitDialog");
        Button("Yes", quit.ExitDialog).AddComponent<Yes_Menu_Script>();
        quit.ExitDialog.SetActive(false);
        // The quit script holds Play's collider. While the dialog is up, a click on Play leaves
        // the menu in place.
        quit.playButtonCollider2D = play.GetComponent<BoxCollider2D>();
        GameObject sound = Button("Sound");
        Settingsound setting = sound.AddComponent<Settingsound>();
        setting.SoundOnd = new Sprite { name = "SoundOn" };
        setting.SoundOff = new Sprite { name = "SoundOff" };
        // The Sound button starts on the SoundOn sprite, whose name Screen prints in brackets.
        sound.AddComponent<SpriteRenderer>().sprite = setting.SoundOnd;
    }

    static void Huongdan(string page)
    {
        // Page 1 tags its buttons "next1" and "back1".
        Button("Next").AddComponent<next_back>().gameObject.tag = "next" + page;
        Button("Back").AddComponent<next_back>().gameObject.tag = "back" + page;
    }

    static void Man1()
    {
        GameObject main = new GameObject("Main");
        main.AddComponent<AudioSource>();
        PlayMainScripts play = main.AddComponent<PlayMainScripts>();
        // The grid starts after the board, so that its first layout takes in the tiles.
        play.GridConPikachu = new GameObject("Grid");
        UIGrid grid = play.GridConPikachu.AddComponent<UIGrid>();
        grid.cellWidth = 90;
        grid.cellHeight = 105;
        // The tile and line templates are kept out of the scene, so they neither run nor show.
        // Only their Instantiate copies join the scene.
        play.ConPikachu = Prefab("Tile");
        play.ConPikachu.AddComponent<UI2DSprite>();
        play.ConPikachu.AddComponent<Animator>();
        ConPikachuScripts tile = play.ConPikachu.AddComponent<ConPikachuScripts>();
        tile.HinhAnh = new Sprite[32];
        // Sprites "picture 1" to "picture 32", so HinhAnh[i] stands for value i + 1.
        for (int i = 0; i < 32; i++) tile.HinhAnh[i] = new Sprite { name = "picture " + (i + 1) };
        play.PanelLine = new GameObject("PanelLine");
        play.PanelLine.AddComponent<UIGrid>();
        play.Line = Prefab("Line");
        play.Line.AddComponent<UI2DSprite>();
        play.Line.AddComponent<LineScripts>();
        play.BtGoiY = new GameObject("GoiY");
        play.BtReRandom = new GameObject("ReRandom");
        play.goiy = new AudioClip { name = "goiy" };
        play.rerandom = new AudioClip { name = "rerandom" };
        play._time = new GameObject("Timer");
        play._time.AddComponent<Countime>();
        cls_ctrl_win win = new GameObject("ctrl_win").AddComponent<cls_ctrl_win>();
        win._you_win = new GameObject("YouWin");
        win._you_win.transform.parent = win.transform;
        win._you_win.AddComponent<Youwin>();
        // The win banner is a hidden child of ctrl_win. Screen reports it only while it is active.
        win._you_win.SetActive(false);
        // Pause has no collider. It still counts as clickable because PauseScript has an OnClick.
        new GameObject("Pause").AddComponent<PauseScript>();
        EnableButton pause = new GameObject("Controller_button").AddComponent<EnableButton>();
        pause._pause_menu = new GameObject("PauseMenu");
        pause._pause_menu.transform.parent = pause.transform;
        // The pause menu and its Play button start hidden. EnableButton.Update sets the menu's
        // activity on each frame.
        pause._pause_menu.SetActive(false);
        Button("Play", pause._pause_menu).AddComponent<cls_play>();
    }

    // A prefab is not part of the scene.
    static GameObject Prefab(string name)
    {
        // The GameObject constructor always adds the object to the scene, so it is taken straight
        // back out.
        GameObject go = new GameObject(name);
        Engine.scene.Remove(go);
        return go;
    }

    // Notes each path segment as it is drawn, in cells: the grid's cells are 90 wide and 105 high.
    static void Collect()
    {
        // Segments are the children of PanelLine. Their y grows downward, so it is negated before
        // being divided by the 105-high rows.
        GameObject panel = GameObject.Find("PanelLine");
        if (panel == null) return;
        foreach (Transform t in panel.GetComponent<UIGrid>().GetChildList())
        {
            if (!drawn.Add(t)) continue;
            Vector3 at = t.GetComponent<LineScripts>().vitri;
            UI2DSprite line = t.GetComponent<UI2DSprite>();
            // A height of 4 marks a horizontal segment. For example, a centre of (180, -315) and a
            // width of 184 gives "row 3, cols 1-3". Any other height is read as a vertical
            // segment.
            if (line.height == 4)
                path.Add("row " + Cell(-at.y, 105) + ", cols " + Span(at.x, line.width, 90));
            else
                path.Add("col " + Cell(at.x, 90) + ", rows " + Span(-at.y, line.height, 105));
        }
    }

    // The end cells of a segment centred there, whose length is the distance between their centres plus 4.
    static string Span(float centre, int length, float cell)
    {
        // The end centres lie (length - 4) / 2 either side of the centre. A centre of 180 with a
        // length of 184 gives 90 and 270, which are cells 1 and 3.
        return Cell(centre - (length - 4) / 2f, cell) + "-" + Cell(centre + (length - 4) / 2f, cell);
    }

    static int Cell(float at, float cell)
    {
        // Rounds to the nearest cell, so 270 / 90 gives 3 and -(-105) / 105 gives 1.
        return (int)Math.Round(at / cell);
    }

    static string Screen()
    {
        StringBuilder s = new StringBuilder("== " + Scene + " ==\n");
        List<string> clickable = new List<string>();
        foreach (GameObject go in Engine.scene)
        {
            BoxCollider2D collider = go.GetComponent<BoxCollider2D>();
            // Tiles also have OnClick but are left out here, because they appear in the board
            // table instead.
            bool onClick = go.GetComponent<ConPikachuScripts>() == null &&
                           Array.Exists(go.GetComponents<MonoBehaviour>(), b => Engine.Has(b, "OnClick"));
            SpriteRenderer icon = go.GetComponent<SpriteRenderer>();
            // An object is listed only when active in hierarchy and either clickable through
            // OnClick or holding an enabled collider. A SpriteRenderer adds its sprite's name.
            if (go.activeInHierarchy && (onClick || collider != null && collider.enabled))
                clickable.Add(go.name + (icon != null ? " [" + icon.sprite.name + "]" : ""));
        }
        s.Append("click: " + string.Join(", ", clickable) + "\n");
        GameObject grid = GameObject.Find("Grid");
        if (grid != null)
        {
            List<Transform> tiles = grid.GetComponent<UIGrid>().GetChildList();
            s.Append("    ");
            // The column headers and every cell are 4 characters wide, so they line up.
            for (int c = 0; c < 16; c++) s.Append(string.Format("{0,3} ", c));
            for (int r = 0; r < 7; r++)
            {
                s.Append(string.Format("\n{0,3} ", r));
                for (int c = 0; c < 16; c++)
                {
                    GameObject tile = tiles[r * 16 + c].gameObject;
                    int value = tile.GetComponent<ConPikachuScripts>().GiaTri;
                    bool selected = tile.GetComponent<Animator>().GetInteger("Chon") == 1;
                    // A value of 1 or more is printed with a star when the tile's Chon is 1. An
                    // empty cell prints as blanks.
                    s.Append(value > 0 ? string.Format("{0,3}{1}", value, selected ? "*" : " ") : "    ");
                }
            }
            // The invariant culture always prints a decimal point, as in "time left 149.5 s".
            s.Append(string.Format(CultureInfo.InvariantCulture, "\nlevel {0}, time left {1:0.0} s\n",
                PlayMainScripts.PlayScripts.level, Countime.time));
        }
        // Find sees only active objects, so these lines show only while the banner or pause menu
        // is visible.
        if (GameObject.Find("YouWin") != null) s.Append("*** YOU WIN ***\n");
        if (GameObject.Find("PauseMenu") != null) s.Append("pause menu shown\n");
        foreach (string segment in path) s.Append("path: " + segment + "\n");
        foreach (string said in Engine.log) s.Append("said: " + said + "\n");
        if (Engine.quit) s.Append("the game has quit\n");
        // Clearing here makes each screen report only the paths and printed lines since the
        // previous one.
        path.Clear();
        Engine.log.Clear();
        return s.ToString();
    }
}
