/*
 * Plays the single-player modes end to end. OpenGame and OpenMap go from a category through the
 * mode dialog, and OpenStage saves a stage and starts it from the map. Drag sends BoardManager a
 * pointer down, drag and up, followed by one frame. Span turns WordPlaceModule's packed positions
 * into first and last cells, so FindWord can trace any placed word in either direction. Results
 * are read back from GameData, the save file, the board's texts and which Canvas panels are
 * active.
 */
using System.Linq;
using System.Reflection;
using ChartboostSDK;
using Secret;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class SinglePlayerTests
{
    public SinglePlayerTests()
    {
        // A fresh save folder and a fixed seed give the same word layouts on every run.
        Host.Fresh();
        UnityEngine.Random.InitState(7);
    }

    static readonly int[] rowStep = WordPlaceModuleTests.rowStep, columnStep = WordPlaceModuleTests.columnStep;

    /// <summary>
    /// Each is looked up on use, so it finds the current scene's component after a reload.
    /// </summary>
    static MainSceneController Main => Host.Find<MainSceneController>();
    static DlgPanelController Dialog => Host.Find<DlgPanelController>();
    static GameSceneController Game => Host.Find<GameSceneController>();
    static BoardManager Board => Host.Find<BoardManager>();
    static string[] Words => WordPlaceModule.GetSelectedWords();

    static void OpenGame(Difficulty difficulty)
    {
        // The category dialog and the mode dialog each need time to appear, and 0.1 s after a
        // difficulty is chosen, GameScene is running.
        Main.OnClick(0);
        Engine.Frame();
        Dialog.PlayInfinite();
        Engine.Run(0.5f);
        Dialog.PlayInfiniteGame((int)difficulty);
        Engine.Run(0.1f);
    }

    static void OpenMap()
    {
        Main.OnClick(0);
        Engine.Frame();
        Dialog.PlayProgression();
        Engine.Run(0.5f);
        Assert.Equal("MapScene", Engine.loadedScene);
    }

    /// <summary>Plays the saved stage of the first category from the map's Play button.</summary>
    static void OpenStage(int stage)
    {
        // Stage indices start at 0, as the complete panel for stage 3 reads Stage 4.
        Host.Save(() => GameData.currentLevel[0] = stage);
        Host.Start();
        OpenMap();
        Host.Find<MapSceneController>().OnClickPlayBtn();
        Engine.Run(0.1f);
    }

    /// <summary>The screen point of a cell's centre: the board stands at (160, 340) on the canvas.</summary>
    static Vector2 Cell(int row, int column) { return new Vector2(160 + 50 + column * 66, 340 + 50 + row * 66); }

    static void Drag((int row, int column) from, (int row, int column) to)
    {
        // One event object is reused with only its position moved, so down, drag and up share
        // pointerId 1.
        var e = new PointerEventData { pointerId = 1, position = Cell(from.row, from.column) };
        Board.OnPointerDown(e);
        e.position = Cell(to.row, to.column);
        Board.OnDrag(e);
        Board.OnPointerUp(e);
        Engine.Frame();
    }

    /// <summary>First and last cell of word i, from where WordPlaceModule put it.</summary>
    static ((int, int) first, (int, int) last) Span(int i)
    {
        // p / 8 is the start cell on the 11-wide grid and p % 8 the direction; length is the
        // letter count without spaces, minus one.
        int p = WordPlaceModule.GetWordPosition()[i], dir = p % 8, length = Words[i].Replace(" ", "").Length - 1;
        int row = p / 8 / 11, column = p / 8 % 11;
        return ((row, column), (row + rowStep[dir] * length, column + columnStep[dir] * length));
    }

    static void FindWord(int i, bool backwards = false)
    {
        var (first, last) = Span(i);
        // Backwards traces the word from its last cell to its first, which must still count as a
        // find.
        if (backwards) Drag(last, first);
        else Drag(first, last);
    }

    static string[] Panel()
    {
        Transform panel = Board.transform.Find("WordPanel");
        // The first nine children of WordPanel are the listed word slots.
        return Enumerable.Range(0, 9).Select(i => panel.GetChild(i).GetComponent<Text>().text).ToArray();
    }

    static bool Active(string panel) { return Host.Object("Canvas/" + panel).activeSelf; }

    [Fact]
    public void ACategoryOpensTheDialogAndEachModeLeadsToItsScene()
    {
        Host.Start();
        // Category 2 is Sports. The banner shows while the dialog is open and is dropped when it
        // closes.
        Main.OnClick(2);
        Engine.Frame();

        Assert.True(Dialog.gameObject.activeSelf);
        Assert.Equal("Sports", Dialog.transform.GetChild(0).Find("Text_Title").GetComponent<Text>().text);
        Assert.True(AdmobController.instance.bannerView.IsShown);
        Dialog.CloseDlg();
        Assert.False(Dialog.gameObject.activeSelf);
        Assert.Null(AdmobController.instance.bannerView);

        OpenGame(Difficulty.Medium);
        Assert.Equal("GameScene", Engine.loadedScene);
        Assert.Equal(GameMode.Infinite, GameData.m_mode);
        Assert.Equal(Difficulty.Medium, GameData.m_diff);

        Host.Start();
        OpenMap();
        Assert.Equal(GameMode.Progression, GameData.m_mode);
    }

    [Fact]
    public void TheMapMarksTheSavedStagesAndOnlyTheCurrentOneStarts()
    {
        Host.Save(() => GameData.currentLevel[0] = 12);
        Host.Start();
        OpenMap();
        MapSceneController map = Host.Find<MapSceneController>();
        Transform markers = Host.Object("Canvas/MapPanel/Panel/Panel_Scroll/Scrolling_Content").transform;

        // Map markers start at child 3. With saved stage 12, stage 11 is done, 12 is current and
        // 29 is locked.
        Assert.Equal("map_done", markers.GetChild(3 + 11).GetComponent<Image>().sprite.name);
        Assert.Equal("map_current", markers.GetChild(3 + 12).GetComponent<Image>().sprite.name);
        Assert.Equal("map_lock", markers.GetChild(3 + 29).GetComponent<Image>().sprite.name);
        // 12 of 30 stages give 40%.
        Assert.Equal("40%", map.perVal.GetComponent<Text>().text);
        Assert.False(map.m_progressionCompletePanel.gameObject.activeSelf);

        // A locked stage does nothing; only the current stage loads GameScene.
        map.OnClick(13);
        Engine.Frame();
        Assert.Equal("MapScene", Engine.loadedScene);
        map.OnClick(12);
        Engine.Frame();
        Assert.Equal("GameScene", Engine.loadedScene);
        Assert.Equal(12, GameData.m_levelIndex);

        // Stage 30, one past the last, shows the category-complete panel when the map loads.
        GameData.currentLevel[0] = 30;
        Engine.LoadScene("MapScene");
        Engine.Frame();
        Transform complete = Host.Find<MapSceneController>().m_progressionCompletePanel;
        Assert.True(complete.gameObject.activeSelf);
        // Escape closes that panel first and then returns to MainScene.
        Host.PressEscape();
        Assert.False(complete.gameObject.activeSelf);
        Host.PressEscape();
        Assert.Equal("MainScene", Engine.loadedScene);
    }

    [Fact]
    public void DraggingOverTheWordsSolvesAnInfinitePuzzleOnce()
    {
        Host.Start();
        OpenGame(Difficulty.Medium);
        // Medium lists 14 words on an 11 by 11 grid, with the first nine in the panel.
        Assert.Equal(14, Words.Length);
        Assert.Equal(11 * 11, Board.transform.Find("LetterPanel").childCount);
        Assert.Equal(Words.Take(9), Panel());

        // A single-cell drag matches no word and changes nothing.
        Drag((0, 0), (0, 0));
        Assert.Equal(Words.Take(9), Panel());
        FindWord(0);
        FindWord(1, backwards: true);
        Assert.Equal(Words[1], Board.transform.Find("UpText").GetComponent<Text>().text);
        // 1.5 s after the finds, words 9 and 10 fill the two freed slots at the front.
        Engine.Run(1.5f);
        Assert.Equal(new[] { Words[9], Words[10] }, Panel().Take(2));

        // 40 s pass before the rest are found, and word 0 is found again, so the completion counts
        // once and the best time is about 40 s.
        Engine.Run(40f);
        for (int i = 2; i < Words.Length; i++) FindWord(i);
        FindWord(0);
        Engine.Run(1.5f);

        // Indexed by category, then difficulty: [0][1] is Medium here and [0][2] is High below.
        Assert.Equal(1, GameData.completions[0][1]);
        Assert.InRange(GameData.bestTime[0][1], 40, 45);
        Assert.True(Active("RateMyAppPanel"));
        GameData.ReadSaveData();
        Assert.Equal(1, GameData.completions[0][1]);
    }

    [Fact]
    public void FinishingAProgressionStageSavesTheNextOneAndTheLastCompletesTheCategory()
    {
        OpenStage(3);
        Assert.Equal(3, GameData.m_levelIndex);
        Assert.Equal(9, Words.Length);

        for (int i = 0; i < Words.Length; i++) FindWord(i);
        Engine.Run(1.5f);
        // Dismissing the rating prompt shows the stage-complete panel.
        Game.RateMyAppLater();

        Assert.True(Active("ProgressionLevelCompletePanel"));
        Assert.Equal("Animals Stage 4", Host.Text("Canvas/ProgressionLevelCompletePanel/Child0/Child2"));
        GameData.ReadSaveData();
        // The next stage, 4, is saved, and Next starts it.
        Assert.Equal(4, GameData.currentLevel[0]);
        Game.OnNextButton();
        Engine.Run(0.1f);
        Assert.Equal(4, GameData.m_levelIndex);

        // Stage 29, the last, uses a 12-row board; finishing it completes the category and saves
        // 30.
        GameData.m_levelIndex = 29;
        Engine.LoadScene("GameScene");
        Engine.Frame();
        Assert.Equal(12, Board.transform.Find("LetterPanel").childCount / 11);
        for (int i = 0; i < Words.Length; i++) FindWord(i);
        Engine.Run(1.5f);
        Assert.True(Active("ProgressionCompletePanel"));
        Assert.Equal(30, GameData.currentLevel[0]);
    }

    [Fact]
    public void AHintMarksAListedWordAndWithNoneLeftVideosGiveMore()
    {
        // One hint is saved, so the first ShowHint uses the last one.
        Host.Save(() => GameData.hintCount = 1);
        Host.Start();
        OpenGame(Difficulty.Easy);
        Transform hint = Board.transform.Find("HighlightPanel").Find("HintObj");

        Board.ShowHint();

        Assert.True(hint.gameObject.activeSelf);
        // The hint marker sits on the first cell of one of the nine listed words, in
        // HighlightPanel coordinates: a 17 inset, 66 per cell and 33 to the cell's centre.
        Assert.Contains(Enumerable.Range(0, 9).Select(i => Span(i).first),
            cell => hint.localPosition == new Vector3(17 + cell.Item2 * 66 + 33, 17 + cell.Item1 * 66 + 33, 0));
        Assert.Equal("0", Board.m_textHintCount.GetComponent<Text>().text);
        GameData.ReadSaveData();
        Assert.Equal(0, GameData.hintCount);

        // With no hints left, ShowHint offers a video, and each watched video adds one hint.
        for (int i = 0; i < 8; i++) FindWord(i);
        Board.ShowHint();
        Assert.True(Active("RewardVideohintPanel"));
        Game.WatchHintVideoBtn();
        Assert.False(Active("RewardVideohintPanel"));
        Assert.True(Active("RewardVideohintCompletePanel"));
        Assert.Equal(1, GameData.hintCount);
        Game.RewardHintVideoCompleteAnotherVideoBtn();
        Assert.False(Active("RewardVideohintCompletePanel"));
        Assert.Equal(2, GameData.hintCount);
        Assert.Equal("2", Board.m_textHintCount.GetComponent<Text>().text);

        Board.ShowHint();
        Assert.Equal(1, GameData.hintCount);
        // With words 0 to 7 found, the hint marks word 8's first cell.
        Assert.Equal(new Vector3(17 + Span(8).first.Item2 * 66 + 33, 17 + Span(8).first.Item1 * 66 + 33, 0), hint.localPosition);
    }

    [Fact]
    public void ProgressionCountsDownAndAWatchedVideoGivesThirtySeconds()
    {
        OpenStage(4);
        Text clock = Host.Object("Canvas/TimerText").GetComponent<Text>();
        // Stage 4 allows 3:30, which is 210 s.
        Assert.Equal("3:30", clock.text);
        Assert.False(Active("RewardTimerCompletePanel"));

        // At 209.5 s one second remains; 1 s later the clock reads 00 and the video offer appears.
        Engine.Run(209.5f);
        Assert.Equal("01", clock.text);
        Assert.False(Active("RewardTimerVideoPanel"));
        Engine.Run(1f);
        Assert.Equal("00", clock.text);
        Assert.True(Active("RewardTimerVideoPanel"));

        // The video adds 30 s. Once those run out, closing the offer shows Times Up.
        Game.WatchTimerVideoBtn();
        Assert.True(Active("RewardTimerCompletePanel"));
        Game.RewardCompleteCloseBtn();
        Assert.Equal("30", clock.text);
        Engine.Run(31f);
        Game.RewardCloseBtn();
        Assert.True(Active("TimesUpPanel"));
        // Retry reloads GameScene, Escape toggles the exit panel, and GoBack returns to the map.
        Game.Retry();
        Engine.Run(0.1f);
        Assert.Equal("GameScene", Engine.loadedScene);
        Host.PressEscape();
        Assert.True(Active("ExitPanel"));
        Host.PressEscape();
        Assert.False(Active("ExitPanel"));
        Game.GoBack();
        Engine.Frame();
        Assert.Equal("MapScene", Engine.loadedScene);
    }

    [Fact]
    public void InfiniteCountsUpAndShowsTheClockOnlyWithTheTimerOn()
    {
        Host.Start();
        OpenGame(Difficulty.Easy);
        Engine.Run(64f);

        Assert.Equal("1:05", Host.Text("Canvas/TimerText"));
        // Turning the timer off hides the clock text and its icon from the next frame.
        GameData.isTimerOn = false;
        Engine.Frame();
        Assert.False(Active("TimerText"));
        Assert.False(Active("Clock"));
    }

    [Fact]
    public void TheRatingPromptShowsAfterARoundUntilRateUsOpensTheStore()
    {
        Host.Start();
        OpenGame(Difficulty.Easy);
        for (int i = 0; i < Words.Length; i++) FindWord(i);
        Engine.Run(1.5f);
        Assert.True(Active("RateMyAppPanel"));

        // Rate Us opens the store page once and moves on to the round-complete panel; later rounds
        // skip the prompt.
        Game.RateMyApp();

        Assert.Equal("market://details?id=YOUR_ANDROID_APP_ID", Assert.Single(Application.openedUrls));
        Assert.True(Active("InfiniteCompletePanel"));
        Game.Retry();
        Engine.Run(0.1f);
        for (int i = 0; i < Words.Length; i++) FindWord(i);
        Engine.Run(1.5f);
        Assert.False(Active("RateMyAppPanel"));
        Assert.True(Active("InfiniteCompletePanel"));
    }

    [Fact]
    public void AFlaggedInterstitialShowsOnceAndAnUncachedVideoIsCachedNotShown()
    {
        // Counts the SDK's display events. The handlers are removed in finally because the events
        // are static and outlive the test.
        int interstitials = 0, videos = 0;
        System.Action<CBLocation> countInterstitial = l => interstitials++, countVideo = l => videos++;
        Chartboost.didDisplayInterstitial += countInterstitial;
        Chartboost.didDisplayRewardedVideo += countVideo;
        try
        {
            Engine.Reset();
            Engine.LoadScene("SplashScene");
            Engine.Frame();
            // With no video cached, RewardVideoAd shows none but caches one.
            AdmobController.instance.RewardVideoAd();
            Assert.Equal(0, videos);
            Assert.True(Chartboost.hasRewardedVideo(CBLocation.Default));

            Engine.Run(1.2f);
            // Leaving a round shows one interstitial and clears IsshowInterstitial, so opening the
            // map afterwards shows no second one.
            OpenGame(Difficulty.Easy);
            Game.GoBack();
            Engine.Run(0.1f);
            Assert.Equal("MainScene", Engine.loadedScene);
            Assert.Equal(1, interstitials);
            Assert.False(AdmobController.instance.IsshowInterstitial);
            OpenMap();
            Assert.Equal(1, interstitials);
        }
        finally
        {
            Chartboost.didDisplayInterstitial -= countInterstitial;
            Chartboost.didDisplayRewardedVideo -= countVideo;
        }
    }

    static void SolveAll()
    {
        for (int i = 0; i < Words.Length; i++) FindWord(i);
        Engine.Run(1.5f);
    }

    [Fact]
    public void TheFirstTimeIsStoredAndOnlyABetterOneReplacesIt()
    {
        Host.Start();
        OpenGame(Difficulty.High);
        Assert.Equal(13, Board.transform.Find("LetterPanel").childCount / 11);
        Engine.Run(20f);
        SolveAll();
        int first = GameData.bestTime[0][2];
        Assert.InRange(first, 20, 23);

        // A slower 40 s round keeps the first time and a faster 5 s round replaces it; all three
        // count as completions.
        foreach (float seconds in new[] { 40f, 5f })
        {
            Game.Retry();
            Engine.Run(0.1f);
            Engine.Run(seconds);
            SolveAll();
        }

        Assert.InRange(GameData.bestTime[0][2], 5, 8);
        Assert.Equal(3, GameData.completions[0][2]);
    }

    [Fact]
    public void ADragSnapsToTheEndCellInEachOfTheEightDirections()
    {
        Host.Start();
        OpenGame(Difficulty.Easy);
        Transform letters = Board.transform.Find("LetterPanel");
        Text selection = Board.transform.Find("Text").GetComponent<Text>();

        for (int dir = 0; dir < 8; dir++)
        {
            var e = new PointerEventData { pointerId = 1, position = Cell(5, 5) };
            Board.OnPointerDown(e);
            // The end point lies 12 px off the centre of the cell three steps away, and the
            // selection still snaps to exactly four letters along the direction.
            e.position = Cell(5 + 3 * rowStep[dir], 5 + 3 * columnStep[dir]) + new Vector2(12, -12);
            Board.OnDrag(e);

            // Letters are children of LetterPanel in row-major order, at index row * 11 + column.
            Assert.Equal(string.Concat(Enumerable.Range(0, 4).Select(h =>
                letters.GetChild((5 + rowStep[dir] * h) * 11 + 5 + columnStep[dir] * h).GetComponent<Text>().text)), selection.text);
            Board.OnPointerUp(e);
        }

        // Down-left from row 1 across two columns but one row: the end cell stays on the board.
        var edge = new PointerEventData { pointerId = 1, position = Cell(1, 5) };
        Board.OnPointerDown(edge);
        edge.position = Cell(1, 5) - new Vector2(33 + 110, 33 + 65);
        Board.OnDrag(edge);
        // The selection stops at row 0: (1, 5) then (0, 4), two letters.
        Assert.Equal(letters.GetChild(11 + 5).GetComponent<Text>().text + letters.GetChild(4).GetComponent<Text>().text, selection.text);
        Board.OnPointerUp(edge);
    }

    [Fact]
    public void WordsMatchForwardsOrReversedIgnoringSpacesButNotAsPrefixes()
    {
        // An uninitialized BoardManager runs no constructor or field initializer, and EqualString
        // works on it without them.
        object board = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(BoardManager));
        MethodInfo equal = typeof(BoardManager).GetMethod("EqualString", BindingFlags.NonPublic | BindingFlags.Instance);
        int Equal(string selected, string listed) => (int)equal.Invoke(board, new object[] { selected, listed });

        // 1 is a forward match ignoring spaces, 2 a reversed match and 0 no match. A palindrome
        // reports 1, and a prefix does not match.
        Assert.Equal(1, Equal("ICECREAM", "ICE CREAM"));
        Assert.Equal(2, Equal("MAERCECI", "ICE CREAM"));
        Assert.Equal(1, Equal("ABA", "ABA"));
        Assert.Equal(0, Equal("ICE", "ICE CREAM"));
    }

    [Fact]
    public void TimesAreShownAsSecondsMinutesAndHours()
    {
        object game = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(GameSceneController));
        MethodInfo format = typeof(GameSceneController).GetMethod("GetString", BindingFlags.NonPublic | BindingFlags.Instance);

        // 7 s reads 07, 65 s reads 1:05, and 3725 s, which is 1 h 2 min 5 s, reads 1:02:05.
        Assert.Equal(new[] { "07", "1:05", "1:02:05" }, new[] { 7, 65, 3725 }.Select(t => (string)format.Invoke(game, new object[] { t })));
    }
}
