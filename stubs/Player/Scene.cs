// Plain stand-in for the Unity player and the game's scene, which is not written here: it builds the scene in code
// from the game's scripts, wires the buttons that have no script of their own as a scene's On Click lists would,
// turns typed commands into the scene's clicks and drags, runs the frames and prints what a screen would show.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    public static GridManagerScript grid;
    public static UIManagerScript ui;
    public static ShapeManagerScript shapeManager;
    public static AudioManager audio;
    public static ThemePanelScript themePanel;
    public static GameOverPanelScript gameOverPanel;
    public static GamePlayPanelScript gamePlayPanel;
    static Dictionary<string, (GameObject panel, Action<int[]> click)> buttons;
    static GameObject[] panels;

    // builds the scene, runs its first frames and returns the first screen
    public static string Start()
    {
        // This also empties PlayerPrefs, so every start has no stored values, unlike a Unity
        // player, whose PlayerPrefs persist from one run to the next.
        Engine.Clear();
        new GameObject("Main Camera").AddComponent<Camera>();

        GameObject audioObject = new GameObject("AudioManager");
        audioObject.AddComponent<AudioSource>();
        audioObject.AddComponent<AudioSource>();
        audio = audioObject.AddComponent<AudioManager>();
        audio.clips = typeof(ConstanceAndTags).GetFields().Where(f => f.Name.StartsWith("AUDIO_")).Select(f => new AudioClip { name = (string)f.GetValue(null) }).ToArray();
        audio.inGameLoop = new AudioClip { name = "inGameLoop" };
        audio.menuLoop = new AudioClip { name = "menuLoop" };
        new GameObject("DateTimeMaster").AddComponent<DateTimeMaster>();
        new GameObject("ScoreManager").AddComponent<ScoreManagerScript>();

        SceneManagerScript sceneManager = new GameObject("SceneManager").AddComponent<SceneManagerScript>();
        sceneManager.squareThemes = Enumerable.Range(0, 4).Select(i => new Sprite { name = "square theme " + i }).ToArray();
        sceneManager.hexThemes = Enumerable.Range(0, 4).Select(i => new Sprite { name = "hexagon theme " + i }).ToArray();

        grid = new GameObject("Grid").AddComponent<GridManagerScript>();
        grid.cellPrefabe = Cell("cell", 0.6f, 0.6f);
        grid.hexCellPrefabe = Cell("hexagon cell", 0.6f, 0.7f);
        grid.heighLightColor = new Color(1, 0.9f, 0.3f);

        // square boxes are (cell width + 0.04) apart; on the hexagon (cell width + 0.07) in a row,
        // rows (cell height - 0.07 * 3.7) apart and each row up offset by half of that: box "q,r" stands at q + r / 2, r
        shapeManager = new GameObject("ShapeManager").AddComponent<ShapeManagerScript>();
        shapeManager.shapeSlots = new[] { -2.4f, 0f, 2.4f }.Select(x => { GameObject slot = new GameObject("slot"); slot.transform.position = new Vector3(x, -3.5f); return slot.transform; }).ToArray();
        shapeManager.squareShapes = new[] { "single 0,0", "line2 0,0 1,0", "line3 0,0 1,0 2,0", "column3 0,0 0,1 0,2", "line5 0,0 1,0 2,0 3,0 4,0",
            "column5 0,0 0,1 0,2 0,3 0,4", "square2 0,0 1,0 0,1 1,1", "square3 0,0 1,0 2,0 0,1 1,1 2,1 0,2 1,2 2,2", "L3 0,0 1,0 0,1", "L5 0,0 1,0 2,0 0,1 0,2" }
            .Select(s => Shape(s, 0.64f, 0, 0.64f)).ToArray();
        shapeManager.hexShapes = new[] { "single 0,0", "row3 0,0 1,0 2,0", "rising3 0,0 0,1 0,2", "falling3 0,0 -1,1 -2,2", "row4 0,0 1,0 2,0 3,0",
            "triangle 0,0 1,0 0,1", "diamond 0,0 1,0 0,1 1,1" }
            .Select(s => Shape(s, 0.67f, 0.335f, 0.7f - 0.07f * 3.7f)).ToArray();

        DigitSpawnerScript digitSpawner = new GameObject("DigitSpawner").AddComponent<DigitSpawnerScript>();
        digitSpawner.digits = Enumerable.Range(0, 200).Select(i =>
        {
            GameObject digit = new GameObject(i.ToString(), true);
            digit.AddComponent<SpriteRenderer>();
            digit.AddComponent<DigitScript>();
            return digit;
        }).ToArray();

        // panels that start closed are built inactive, so that their scripts wake when they open
        GameObject startUp = new GameObject("start-up"), gameOver = Closed("game over"), pause = Closed("pause"), noMoreMoves = Closed("no more moves"),
            themes = Closed("themes"), settings = Closed("settings"), gamePlay = new GameObject("gameplay");
        pause.AddComponent<RectTransform>().anchoredPosition = new Vector2(0, 2000);
        gameOverPanel = gameOver.AddComponent<GameOverPanelScript>();
        gamePlayPanel = gamePlay.AddComponent<GamePlayPanelScript>();
        themePanel = themes.AddComponent<ThemePanelScript>();
        themePanel.themePanel = themes.AddComponent<Image>();
        themePanel.backSprites = sceneManager.squareThemes.Select(t => new GameObject(t.name + " button").AddComponent<Image>()).ToArray();
        themePanel.defaultColor = Color.white;
        themePanel.selectedColor = new Color(0.3f, 0.8f, 0.3f);
        ui = new GameObject("UIManager").AddComponent<UIManagerScript>();
        ui.startUpPanel = startUp;
        ui.gameOverPanel = gameOver;
        ui.pausePanel = pause;
        ui.noMoreMovesPanel = noMoreMoves;
        ui.themeChangerPanel = themes;
        ui.settingPanel = settings;
        ui.backImage = Closed("back image");
        panels = new[] { startUp, themes, settings, gamePlay, pause, noMoreMoves, gameOver };

        buttons = new Dictionary<string, (GameObject, Action<int[]>)>
        {
            ["square"] = (startUp, a => { grid.LoadSquareGrid(); shapeManager.GetNewShape(); ui.IsEnableStartUpPanel = false; }),
            ["hex"] = (startUp, a => { grid.LoadHexGrid(); shapeManager.GetNewShape(); ui.IsEnableStartUpPanel = false; }),
            ["themes"] = (startUp, a => { ui.IsEnableStartUpPanel = false; ui.IsEnableThemChangerPanel = true; }),
            ["settings"] = (startUp, a => { ui.IsEnableStartUpPanel = false; ui.IsEnableSettingPanel = true; }),
            ["light"] = (themes, a => grid.IsLight = true),
            ["dark"] = (themes, a => grid.IsLight = false),
            ["back"] = (themes, a => themePanel.OnBackButtonClick()),
            ["sound on"] = (settings, a => audio.IsSound = true),
            ["sound off"] = (settings, a => audio.IsSound = false),
            ["music on"] = (settings, a => { audio.IsMusic = true; audio.StartInGameLoop(audio.IsMusic); }),
            ["music off"] = (settings, a => { audio.IsMusic = false; audio.StartInGameLoop(audio.IsMusic); }),
            ["close"] = (settings, a => { ui.IsEnableSettingPanel = false; ui.IsEnableStartUpPanel = true; }),
            ["change"] = (gamePlay, a => gamePlayPanel.OnChangeThemeButtonClick()),
            ["pause"] = (gamePlay, a => { gamePlayPanel.OnPauseButtonClick(); audio.PauseInGameMusicLoop(); }),
            ["resume"] = (pause, a => { ui.IsEnablePausePanel = false; audio.UnpauseInGameMusicLoop(); }),
            ["restart"] = (gameOver, a => gameOverPanel.RestartButtonClick()),
            ["saveme"] = (gameOver, a => gameOverPanel.OnSaveMeButtonClick()),
            ["home"] = (gameOver, a => gameOverPanel.OnHomebuttonClick()),
            ["drag"] = (gamePlay, a => Drag(a[0], a[1], a[2])),
            ["space"] = (gamePlay, a => Input.keysDown.Add(KeyCode.Space)),
        };
        for (int i = 0; i < themePanel.backSprites.Length; i++)
        {
            int index = i;
            buttons["theme " + i] = (themes, a => themePanel.OnThemeButtonClick(index));
        }
        return Screen("commands: " + Commands);
    }

    const string Commands = "square, hex, themes, theme 0-3, light, dark, back, settings, sound on|off, music on|off, close, change, pause, resume, restart, saveme, home, drag SLOT ROW COLUMN, space, quit";

    // one typed command: a click, a drag or a key, then a few seconds of frames; returns the screen
    public static string Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string name = words.FirstOrDefault() == "drag" ? "drag" : string.Join(" ", words);
        int[] numbers = words.Skip(1).Select(w => int.TryParse(w, out int n) ? n : -1).ToArray();
        if (!buttons.TryGetValue(name, out var button) || name == "drag" && (numbers.Length != 3 || numbers[0] < 0 || numbers[0] > 2))
            return "commands: " + Commands + "\n";
        if (!button.panel.activeSelf)
            return $"the {button.panel.name} panel is not open\n";
        button.click(numbers);
        return Screen("> " + command);
    }

    static GameObject Closed(string name)
    {
        GameObject panel = new GameObject(name);
        panel.SetActive(false);
        return panel;
    }

    static GameObject Cell(string name, float width, float height)
    {
        GameObject cell = new GameObject(name, true);
        cell.AddComponent<SpriteRenderer>().bounds.size = new Vector3(width, height);
        cell.AddComponent<CellScript>();
        return cell;
    }

    // "name q,r q,r ...": a box at (q * step + r * rowOffset, r * rowStep) for each pair
    static GameObject Shape(string description, float step, float rowOffset, float rowStep)
    {
        string[] parts = description.Split(' ');
        GameObject shape = new GameObject(parts[0], true);
        shape.AddComponent<ShapeScript>();
        foreach (string part in parts.Skip(1))
        {
            int[] qr = part.Split(',').Select(int.Parse).ToArray();
            GameObject box = new GameObject("box", true);
            box.AddComponent<SpriteRenderer>();
            box.AddComponent<BoxScript>();
            box.transform.SetParent(shape.transform);
            box.transform.localPosition = new Vector3(qr[0] * step + qr[1] * rowOffset, qr[1] * rowStep);
        }
        return shape;
    }

    // the shape in the slot is pressed, moved until its first box is over the cell (far off the board when there is
    // no such cell) and released: the shape's own mouse handlers do the rest
    static void Drag(int slot, int row, int column)
    {
        GameObject shape = shapeManager.shapes[slot];
        if (shape == null)
            return;
        GameObject cell = row >= 0 && row < grid.GridHeight && column >= 0 && column < grid.GridWidth ? grid.grid[row, column] : null;
        Vector3 target = cell != null ? cell.transform.position : new Vector3(50, 50);
        // Press, one drag step and release all happen within this call, unlike Unity, which sends
        // OnMouseDrag every frame while the button is held. The pointer is given in world units,
        // which the stub's camera at the origin returns unchanged.
        Input.mousePosition = shape.transform.position;
        shape.SendMessage("OnMouseDown");
        Input.mousePosition = shape.transform.position + target - shape.GetComponent<ShapeScript>().GetComponentsInChildren<BoxScript>()[0].transform.position;
        shape.SendMessage("OnMouseDrag");
        lit = grid.grid.Cast<GameObject>().Count(c => c != null && c.GetComponent<SpriteRenderer>().color.Equals(grid.heighLightColor));
        shape.SendMessage("OnMouseUp");
    }

    static int lit;

    // three seconds of frames, then what the screen shows
    static string Screen(string heading)
    {
        HashSet<string> digits = new HashSet<string>();
        // Frames run only inside this loop, 90 for each command, so no Update or coroutine moves
        // between commands, unlike Unity, whose player loop runs on its own.
        for (int frame = 0; frame < 90; frame++)
        {
            Engine.RunFrame();
            digits.UnionWith(UnityEngine.Object.FindObjectsOfType<DigitScript>().Select(d => d.gameObject.name.Replace("(Clone)", "")));
        }
        StringBuilder screen = new StringBuilder(heading + "\n");
        for (int row = grid.GridHeight - 1; row >= 0; row--)
        {
            int offBoard = grid.clearanceGrid[row].Count(v => v == -1);
            screen.AppendLine($"{row} " + new string(' ', offBoard) + string.Join(" ", grid.clearanceGrid[row].Skip(offBoard).Select(v => v == 1 ? '#' : '.'))
                + (grid.IsHexGrid ? $"   columns {offBoard}-{grid.GridWidth - 1}" : ""));
        }
        if (grid.grid != null)
            screen.AppendLine((grid.IsHexGrid ? "" : "  0 1 2 3 4 5 6 7 8 9\n") + "board theme: " + grid.grid[0, grid.GridWidth - 1].GetComponent<SpriteRenderer>().sprite.name);
        screen.AppendLine($"score: {ScoreManagerScript.Instance.Score}");
        screen.AppendLine("slots: " + string.Join(" | ", shapeManager.shapes.Select(s => s == null ? "-" : s.name.Replace("(Clone)", ""))));
        if (lit > 0)
            screen.AppendLine($"lit while dragged: {lit} cells");
        if (digits.Count > 0)
            screen.AppendLine("score digit: " + string.Join(", ", digits));
        screen.AppendLine("open: " + string.Join(", ", panels.Where(p => p.activeSelf).Select(p => p.name)));
        screen.AppendLine("sounds: " + string.Join(", ", AudioSource.played));
        AudioSource[] sources = audio.GetComponents<AudioSource>();
        screen.AppendLine("music: " + (sources[1].clip == null ? "off" : sources[1].clip.name + (sources[1].isPlaying ? " playing" : " paused")));
        AudioSource.played.Clear();
        lit = 0;
        return screen.ToString();
    }
}
