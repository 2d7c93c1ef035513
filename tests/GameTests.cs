using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// the engine's state is shared: one test at a time, each from a new scene
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Shortcuts to the current scene's objects, read again on each use, so a test that calls
    /// Scene.Start a second time sees the new ones.
    /// </summary>
    static GridManagerScript Grid => Scene.grid;
    static GameObject[] Shapes => Scene.shapeManager.shapes;
    static int Score => ScoreManagerScript.Instance.Score;

    public GameTests()
    {
        Scene.Start();
        // A fixed seed makes Random.Range deal the same shapes on every run.
        UnityEngine.Random.InitState(7);
    }

    // the shape in the slot is replaced by a copy of the named prefab, as a deal would put it there
    static void Offer(int slot, string name)
    {
        ShapeManagerScript shapeManager = Scene.shapeManager;
        if (Shapes[slot] != null)
            UnityEngine.Object.Destroy(Shapes[slot]);
        // Looks through both prefab sets by name; First throws if no prefab has that name.
        GameObject prefab = shapeManager.squareShapes.Concat(shapeManager.hexShapes).First(s => s.name == name);
        Shapes[slot] = UnityEngine.Object.Instantiate(prefab, shapeManager.shapeSlots[slot].position, Quaternion.identity);
    }

    /// <summary>
    /// Marks a cell taken without creating a box object, so fittingGrid stays empty there.
    /// </summary>
    static void Take(int row, int column) => Grid.clearanceGrid[row][column] = 1;

    /// <summary>
    /// Hex board positions that are not cells are null in grid and are skipped.
    /// </summary>
    static int CellsWearing(Sprite theme) => Grid.grid.Cast<GameObject>().Count(c => c != null && c.GetComponent<SpriteRenderer>().sprite == theme);

    // every other cell of the square board taken, or all of them: no line is full
    static void TakeCells(int every)
    {
        for (int row = 0; row < 10; row++)
            for (int column = 0; column < 10; column++)
                if ((row + column) % every == every - 1)
                    Take(row, column);
    }

    /// <summary>
    /// Future deals can only be 3x3 squares.
    /// </summary>
    static void DealOnlySquares3x3() => Scene.shapeManager.squareShapes = Scene.shapeManager.squareShapes.Where(s => s.name == "square3").ToArray();

    // a single box placed on a checkerboard, with only 3x3 squares left on offer
    static string GameOver()
    {
        // Cell (0,0) is free on the checkerboard, since 0 + 0 is even. The single box goes there,
        // and the two 3x3 squares left on offer find no free 3x3 block.
        Scene.Run("square");
        TakeCells(2);
        Offer(0, "single");
        Offer(1, "square3");
        Offer(2, "square3");
        return Scene.Run("drag 0 0 0");
    }

    [Fact]
    public void StartOpensTheStartUpPanelPlaysTheLoopAndSetsTheCounter()
    {
        string screen = Scene.Start();
        Assert.Contains("open: start-up, gameplay", screen);
        Assert.Contains("music: inGameLoop playing", screen);
        Assert.True(PlayerPrefs.HasKey("counterStartTime"));
    }

    [Fact]
    public void SquareGameBuildsTheDressedBoardAndDeals()
    {
        // The score is set beforehand so that the 0 asserted below shows that starting a game
        // reset it.
        ScoreManagerScript.Instance.Score = 5;
        Scene.Run("square");
        Assert.Equal(100, CellsWearing(SceneManagerScript.Instance.squareThemes[0]));
        Assert.Equal(0, Score);
        Assert.All(Shapes, s => Assert.True(s != null));
        Assert.False(Scene.ui.IsEnableStartUpPanel);
    }

    [Fact]
    public void HexagonGameBuildsRowsDiagonalsAndDeals()
    {
        ScoreManagerScript.Instance.Score = 5;
        Scene.Run("hex");
        // Free cells per row run 5 to 9 and back to 5, and 5+6+7+8+9+8+7+6+5 = 61 cells, the count
        // asserted on the next line.
        Assert.Equal(new[] { 5, 6, 7, 8, 9, 8, 7, 6, 5 }, Grid.clearanceGrid.Select(row => row.Count(v => v == 0)));
        Assert.Equal(61, CellsWearing(SceneManagerScript.Instance.hexThemes[0]));
        Assert.Equal(18, Grid.hexRowColumnGrid.Count);
        Assert.Equal(0, Score);
        Assert.All(Shapes, s => Assert.True(s != null));
    }

    [Fact]
    public void PlacingAShapeLightsThenTakesTheCells()
    {
        Scene.Run("square");
        Offer(0, "square2");
        // The square2 anchored at (3,3) covers (3,3), (3,4), (4,3) and (4,4).
        string screen = Scene.Run("drag 0 3 3");
        Assert.Contains("lit while dragged: 4 cells", screen);
        Assert.Contains("sounds: objectPlaceOnGrid", screen);
        foreach ((int row, int column) in new[] { (3, 3), (3, 4), (4, 3), (4, 4) })
        {
            Assert.Equal(1, Grid.clearanceGrid[row][column]);
            Assert.True(Grid.fittingGrid[row, column].GetComponent<BoxScript>());
            Assert.Equal(Color.white, Grid.grid[row, column].GetComponent<SpriteRenderer>().color);
        }
        // Two points a placed cell: 4 × 2 = 8.
        Assert.Equal(8, Score);
        Assert.True(Shapes[0] == null);
    }

    [Fact]
    public void AShapeThatDoesNotFitGoesBackToItsSlot()
    {
        Scene.Run("square");
        // With (5,5) taken, a square2 anchored at (5,4) would need (5,5) and is refused. The drop
        // at 20,20 is off the board.
        Take(5, 5);
        Offer(0, "square2");
        Vector3 slot = Shapes[0].transform.position;
        foreach (string drag in new[] { "drag 0 5 4", "drag 0 20 20" })
        {
            Assert.DoesNotContain("objectPlaceOnGrid", Scene.Run(drag));
            Assert.Equal(slot, Shapes[0].transform.position);
            Assert.Equal(1, Grid.clearanceGrid.Sum(row => row.Count(v => v == 1)));
        }
        Scene.Start();
        Scene.Run("hex");
        Offer(0, "row3");
        // This hex drop places nothing: the board stays empty and the shape goes back to slot 0.
        Scene.Run("drag 0 0 8");
        Assert.Equal(0, Grid.clearanceGrid.Sum(row => row.Count(v => v == 1)));
        Assert.Equal(Scene.shapeManager.shapeSlots[0].position, Shapes[0].transform.position);
    }

    [Fact]
    public void AFullRowIsClearedBoxByBoxAndScored()
    {
        Scene.Run("square");
        // Columns 0 to 8 of row 0 are taken, so the single at (0,9) completes the row.
        for (int column = 0; column < 9; column++)
            Take(0, column);
        Offer(0, "single");
        string screen = Scene.Run("drag 0 0 9");
        Assert.All(Grid.clearanceGrid[0], v => Assert.Equal(0, v));
        Assert.True(Grid.fittingGrid[0, 9] == null);
        Assert.Contains("lineCleare", screen);
        // One placed box plus ten cleared, two points each: (1 + 10) × 2 = 22.
        Assert.Equal((1 + 10) * 2, Score);
        Assert.Contains("score digit: 22", screen);
        // The score digits shown for the clear are gone by the time the run ends.
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<DigitScript>());
    }

    [Fact]
    public void AFullRowAndColumnTogetherAreClearedWithTheMultipleClearSound()
    {
        Scene.Run("square");
        // Row 0 gets columns 0 to 8 and column 9 gets rows 1 to 9, so (0,9) closes both lines.
        for (int i = 0; i < 9; i++)
        {
            Take(0, i);
            Take(i + 1, 9);
        }
        Offer(0, "single");
        string screen = Scene.Run("drag 0 0 9");
        Assert.Equal(0, Grid.clearanceGrid.Sum(row => row.Count(v => v == 1)));
        Assert.Contains("rowClearMultiple", screen);
        // The shared cell (0,9) counts in both lines, so 21 × 2 = 42 although only 19 boxes leave
        // the board.
        Assert.Equal((1 + 10 + 10) * 2, Score);
    }

    [Fact]
    public void HexagonClearsARowAndADiagonalOfEachDirection()
    {
        Scene.Run("hex");
        // row 4, and the diagonals through its cell 4-5 rising to the left (0-9 ... 8-5) and to the right (0-5 ... 8-9)
        string[] lines = Grid.hexaClearanceGrid[4].Concat(Grid.hexRowColumnGrid[4]).Concat(Grid.hexRowColumnGrid[13]).ToArray();
        // These two checks confirm that the chosen diagonals end where the lines comment says.
        Assert.Contains("0-9", Grid.hexRowColumnGrid[4]);
        Assert.Contains("8-9", Grid.hexRowColumnGrid[13]);
        // Each entry reads as "row-column", so "4-5" becomes [4, 5].
        foreach (int[] cell in lines.Select(l => l.Split('-').Select(int.Parse).ToArray()))
            Take(cell[0], cell[1]);
        // Freeing the shared centre cell leaves one gap that completes all three lines at once.
        Grid.clearanceGrid[4][5] = 0;
        Offer(0, "single");
        Scene.Run("drag 0 4 5");
        Assert.Equal(0, Grid.clearanceGrid.Sum(row => row.Count(v => v == 1)));
        // The row and both diagonals each hold 9 cells: (1 + 9 + 9 + 9) × 2 = 56.
        Assert.Equal((1 + 9 + 9 + 9) * 2, Score);
    }

    [Fact]
    public void SquareBoardDealsAfterTheThirdShapeAndChecksForAMoveHexagonRefillsEachSlot()
    {
        Scene.Run("square");
        TakeCells(2);
        for (int slot = 0; slot < 3; slot++)
            Offer(slot, "single");
        DealOnlySquares3x3();
        // Cells (0,0), (5,5) and (9,9) are free on the checkerboard, since their row + column is
        // even.
        Scene.Run("drag 0 0 0");
        Scene.Run("drag 1 5 5");
        // Two shapes have been placed, yet no new deal has come on the square board.
        Assert.Equal(2, Scene.shapeManager.GetFreeShapeLength());
        // Emptying the last slot deals three 3x3 squares, and none of them fits the checkerboard.
        Assert.Contains("noMoreMoves", Scene.Run("drag 2 9 9"));
        Assert.Equal(0, Scene.shapeManager.GetFreeShapeLength());

        Scene.Start();
        Scene.Run("hex");
        Offer(0, "single");
        Scene.Run("drag 0 4 4");
        // On the hex board the used slot is filled again at once.
        Assert.Equal(0, Scene.shapeManager.GetFreeShapeLength());
    }

    [Fact]
    public void NoShapeThatFitsEndsTheGame()
    {
        string screen = GameOver();
        Assert.Contains("noMoreMoves, gameOver", screen);
        Assert.True(Scene.ui.IsEnableGameOverPanel);
        // The no-more-moves panel has already closed again after its 1.5-second wait, and the
        // game-over panel has opened.
        Assert.False(Scene.ui.IsEnableNoMoreMovesPanel);
    }

    [Fact]
    public void RestartEmptiesTheBoardAndPlayGoesOn()
    {
        GameOver();
        // a full board for ResetGrid to empty, and only 3x3 squares to deal: none fits until it is empty
        TakeCells(1);
        DealOnlySquares3x3();
        Scene.Run("restart");
        Assert.Equal(0, Grid.clearanceGrid.Sum(row => row.Count(v => v == 1)));
        Assert.Equal(0, Score);
        Assert.Equal(0, Scene.shapeManager.GetFreeShapeLength());
        // Had the deal come while cells were still taken, the 3x3 squares would not fit and the
        // game-over panel would open again.
        Assert.False(Scene.ui.IsEnableGameOverPanel);
    }

    [Fact]
    public void SaveMeOffersAShapeThatFits()
    {
        GameOver();
        UnityEngine.Random.InitState(1); // the search starts at the third shape, not at the single box
        Scene.Run("saveme");
        // Only slot 1 is filled; the other two slots are left empty.
        Assert.Equal("single(Clone)", Shapes[1].name);
        Assert.Equal(2, Scene.shapeManager.GetFreeShapeLength());
        Assert.False(Scene.ui.IsEnableGameOverPanel);
    }

    [Fact]
    public void HomeResetsTheScoreAndOpensTheStartUpPanel()
    {
        GameOver();
        // Going home from the game-over panel also zeroes the score.
        Scene.Run("home");
        Assert.Equal(0, Score);
        Assert.True(Scene.ui.IsEnableStartUpPanel);
        Assert.False(Scene.ui.IsEnableGameOverPanel);
    }

    [Fact]
    public void ChangeThemeStepsAndWrapsPauseSlidesInAndOut()
    {
        Scene.Run("square");
        Assert.Contains("sounds: click", Scene.Run("change"));
        Assert.Equal(1, SceneManagerScript.Instance.CurrentSquareThemeIndex);
        Assert.Equal(100, CellsWearing(SceneManagerScript.Instance.squareThemes[1]));
        // Four changes in all bring the square theme index back to 0.
        for (int i = 0; i < 3; i++)
            Scene.Run("change");
        Assert.Equal(0, SceneManagerScript.Instance.CurrentSquareThemeIndex);
        Assert.Equal(0, SceneManagerScript.Instance.CurrentHexThemeIndex);

        RectTransform pause = Scene.ui.pausePanel.GetComponent<RectTransform>();
        Assert.Contains("music: inGameLoop paused", Scene.Run("pause"));
        // Pausing slides the panel to (0,0); resuming moves it back to (0,2000).
        Assert.Equal(new Vector2(0, 0), pause.anchoredPosition);
        Assert.True(Scene.ui.IsEnablePausePanel);
        Assert.Contains("music: inGameLoop playing", Scene.Run("resume"));
        Assert.Equal(new Vector2(0, 2000), pause.anchoredPosition);
        Assert.False(Scene.ui.IsEnablePausePanel);
    }

    [Fact]
    public void ThemePanelPicksATintAndTheNextBoardWearsIt()
    {
        ThemePanelScript themePanel = Scene.themePanel;
        Scene.Run("themes");
        // The panel opens black and is white after "light", which shows the choice lasts after the
        // panel is closed.
        Assert.Equal(Color.black, themePanel.themePanel.color);
        Scene.Run("theme 2");
        Assert.Equal(themePanel.selectedColor, themePanel.backSprites[2].color);
        Assert.Equal(themePanel.defaultColor, themePanel.backSprites[0].color);
        // Picking tint 2 sets both theme indexes; the hex one is checked here, and the square
        // board built below wears squareThemes[2].
        Assert.Equal(2, SceneManagerScript.Instance.CurrentHexThemeIndex);
        Scene.Run("light");
        Scene.Run("back");
        Scene.Run("themes");
        Assert.Equal(Color.white, themePanel.themePanel.color);
        Scene.Run("back");
        Assert.True(Scene.ui.IsEnableStartUpPanel);
        Scene.Run("square");
        Assert.Equal(100, CellsWearing(SceneManagerScript.Instance.squareThemes[2]));
    }

    [Fact]
    public void SettingsTurnSoundAndMusicOffAndOn()
    {
        Scene.Run("settings");
        Scene.Run("sound off");
        Assert.Contains("music: off", Scene.Run("music off"));
        // Both switches are saved in PlayerPrefs as 0.
        Assert.Equal(0, PlayerPrefs.GetInt("isSound"));
        Assert.Equal(0, PlayerPrefs.GetInt("isMusic"));
        Scene.Run("close");
        Scene.Run("themes");
        // With sound off, the back button plays no click.
        Assert.DoesNotContain("click", Scene.Run("back"));
        Scene.Run("settings");
        Assert.Contains("music: inGameLoop playing", Scene.Run("music on"));
    }

    [Fact]
    public void AudioManagerPlaysLoopsPausesAndStops()
    {
        AudioManager audio = Scene.audio;
        AudioSource[] sources = audio.GetComponents<AudioSource>();
        audio.PlayAudioClip(ConstanceAndTags.AUDIO_PAUSE);
        // AudioSource.played records the names of the clips played, last one at the end.
        Assert.Equal("pause", AudioSource.played.Last());
        audio.StartMenuMusicLoop(true);
        // The asserts use sources[1] for music and sources[0] for effects.
        Assert.True(sources[1].isPlaying && sources[1].loop && sources[1].clip == audio.menuLoop);
        audio.PauseInGameMusicLoop();
        Assert.False(sources[1].isPlaying);
        audio.UnpauseInGameMusicLoop();
        Assert.True(sources[1].isPlaying);
        audio.PlayAudioClipInLoop(ConstanceAndTags.AUDIO_CLICK);
        Assert.True(sources[0].isPlaying && sources[0].loop && sources[0].clip.name == "click");
        audio.StopAudio();
        Assert.False(sources[0].isPlaying);
        Assert.True(sources[0].clip == null);
    }

    [Fact]
    public void DateCounterStartsFourHoursBackAndResets()
    {
        // A margin of 60 seconds either side absorbs the time the test takes to run.
        Assert.InRange(DateTimeMaster.Instance.GetDiffrenceInSeconds(), 4 * 3600 - 60, 4 * 3600 + 60);
        DateTimeMaster.Instance.ResetCounterStartTime();
        Assert.InRange(DateTimeMaster.Instance.GetDiffrenceInSeconds(), 0, 60);
    }

    [Fact]
    public void SpriteOutlineIsOnWhileEnabled()
    {
        GameObject outlined = new GameObject("outlined");
        SpriteRenderer spriteRenderer = outlined.AddComponent<SpriteRenderer>();
        outlined.AddComponent<SpriteOutline>().color = Color.black;
        // One frame lets SpriteOutline write its properties into the renderer's block.
        Engine.RunFrame();
        MaterialPropertyBlock block = new MaterialPropertyBlock();
        spriteRenderer.GetPropertyBlock(block);
        Assert.Equal(1f, block.GetFloat("_Outline"));
        Assert.Equal(Color.black, block.GetColor("_OutlineColor"));
        // Disabling the object switches the outline off again.
        outlined.SetActive(false);
        spriteRenderer.GetPropertyBlock(block);
        Assert.Equal(0f, block.GetFloat("_Outline"));
    }

    [Fact]
    public void SpaceKeyPrintsTheHexagonLineTable()
    {
        Scene.Run("hex");
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        Scene.Run("space");
        Console.SetOut(console);
        // The printed table starts with the number of lines, 18 on the hex board.
        Assert.StartsWith("18", printed.ToString());
        Assert.Contains("Index17,4 Grid:8-5:0", printed.ToString());
    }
}
