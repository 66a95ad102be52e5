/*
 * Plays quick matches end to end. Match goes from the main menu through the finding dialog into
 * MultiGameScene. Drag feeds MultiBoardManager the pointer down, drag and up events the
 * EventSystem would send, aimed at the cells where WordPlaceModule placed a word. Fixed Random
 * seeds make the guest's timing and choices repeatable, and results are read from GameData, the
 * save and the end dialogs' texts. The private guest find count and wait calculation are reached
 * through reflection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Secret;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class QuickMatchTests
{
    public QuickMatchTests() { Host.Fresh(); }

    /// <summary>
    /// Per-direction row and column steps, shared with WordPlaceModuleTests and indexed by the
    /// direction in p % 8.
    /// </summary>
    static readonly int[] rowStep = WordPlaceModuleTests.rowStep, columnStep = WordPlaceModuleTests.columnStep;
    /// <summary>
    /// The colour of the highlight lines that mark the guest's finds.
    /// </summary>
    static readonly Color guestColor = new Color(20f / 255, 140f / 255, 200f / 255);
    const string board = "Canvas/GamePanel/Board";

    /// <summary>From the main menu through the quick-match button and the finding dialog into MultiGameScene.</summary>
    static void Match()
    {
        // 16 s covers the typed finding text, the guest's arrival and the delayed scene load.
        Host.Start();
        Engine.Frame();
        Host.Find<MainPanelController>().OnClickQuickMatchBtn();
        Engine.Run(16f);
        Assert.Equal("MultiGameScene", Engine.loadedScene);
    }

    /// <summary>The screen point of the centre of a cell.</summary>
    static Vector2 Cell(int row, int column) { return new Vector2(160 + 17 + column * 66 + 33, 340 + 17 + row * 66 + 33); }

    /// <summary>Drags from the first to the last letter of a chosen word, as the EventSystem calls the board.</summary>
    static void Drag(int word, bool release = true)
    {
        MultiBoardManager manager = Host.Find<MultiBoardManager>();
        // A word position packs the start cell and the direction as cell * 8 + direction on an
        // 11-wide grid. steps is the letter count without spaces, minus one. For p = 100 the cell
        // is 12, so row 1 and column 1, and the direction is 4; a 5-letter word then ends 4 steps
        // away.
        int p = WordPlaceModule.GetWordPosition()[word], steps = WordPlaceModule.GetSelectedWords()[word].Replace(" ", "").Length - 1;
        int row = p / 8 / 11, column = p / 8 % 11, dir = p % 8;
        Vector2 end = Cell(row + rowStep[dir] * steps, column + columnStep[dir] * steps);
        manager.OnPointerDown(new PointerEventData { position = Cell(row, column), pointerId = 1 });
        manager.OnDrag(new PointerEventData { position = end, pointerId = 1 });
        if (release) manager.OnPointerUp(new PointerEventData { position = end, pointerId = 1 });
    }

    static void DragAll() { for (int w = 0; w < 9; w++) Drag(w); }

    /// <summary>The guest's finds on screen: one line in the guest's colour each.</summary>
    static int GuestLines()
    {
        Transform panel = Host.Object(board + "/HighlightPanel").transform;
        // Counts only clones of the line prefab drawn in the guest colour, so the player's own
        // lines are left out.
        return Enumerable.Range(0, panel.childCount).Select(panel.GetChild)
            .Count(t => t.name == "Line(Clone)" && t.GetComponent<Image>().color == guestColor);
    }

    static string Badge(Transform owner) { return owner.GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>().text; }

    [Fact]
    public void QuickMatchTypesTheFindingTextShowsBothBadgesThenLoadsMultiGameScene()
    {
        // Level 14 shows as 14 / 6 = 2 on the player's badge.
        Host.Save(() => GameData.multiLevel = 14);
        Host.Start();
        Engine.Frame();
        MainPanelController main = Host.Find<MainPanelController>();

        main.OnClickQuickMatchBtn();
        // After 1 s the dialog has typed part of the finding text, the category view is closed and
        // the guest's badge is not shown yet.
        Engine.Run(1f);

        Transform panel = main.m_FindOpponentDlg.transform.Find("panel");
        Assert.True(main.m_FindOpponentDlg.activeInHierarchy);
        Assert.False(main.m_categoryDlg.activeSelf);
        string typed = panel.Find("Find").GetComponent<Text>().text;
        Assert.True(typed.Length > 1 && "Finding opponent...".StartsWith(typed), typed);
        Assert.Equal("2", Badge(panel.Find("You")));
        Assert.False(panel.Find("Guest").gameObject.activeSelf);

        // By 14.5 s the guest has appeared with a level of 6 or 12, and the scene is still
        // MainScene.
        Engine.Run(13.5f);
        Assert.True(panel.Find("Guest").gameObject.activeSelf);
        Assert.Contains(GameData.multiLevel2, new[] { 6, 12 });
        Assert.Equal((GameData.multiLevel2 / 6).ToString(), Badge(panel.Find("Guest")));
        Assert.Equal("MainScene", Engine.loadedScene);

        // Another 1.5 s loads the match. Its nine words come from the current category's list and
        // fill Word0 to Word8.
        Engine.Run(1.5f);
        Assert.Equal("MultiGameScene", Engine.loadedScene);
        string[] words = WordPlaceModule.GetSelectedWords();
        var list = GameData.m_dictForWords[GameData.m_catagories[GameData.m_currentCatagoryIndex]["category"].ToString()] as List<object>;
        Assert.All(words, w => Assert.Contains(w, list));
        Assert.Equal(words, Enumerable.Range(0, 9).Select(i => Host.Text(board + "/WordPanel/Word" + i)));
    }

    [Fact]
    public void TheGuestFindsAListedWordOnItsTimerAndTheDragsEndTheRoundOnceWithTheResult()
    {
        // Seed 6 gives the same guest wait and the same guest word on every run.
        UnityEngine.Random.InitState(6);
        Match();
        int guestLevel = GameData.multiLevel2;

        // The first wait is 6 to 12.5 s at these levels; the guest takes the last word left.
        Engine.Run(5f);
        Assert.Equal(0, GuestLines());
        // The player takes words 0 to 7, then up to 240 frames run until the guest's line appears.
        for (int w = 0; w < 8; w++) Drag(w);
        for (int i = 0; i < 240 && GuestLines() == 0; i++) Engine.Frame();
        Assert.Equal(1, GuestLines());
        // UpText2 shows the guest's find, which is the one word still left.
        Assert.Equal(WordPlaceModule.GetSelectedWords()[8], Host.Text(board + "/UpText2"));

        // Dragging an already found word after all nine are taken must not record a second result.
        Drag(0);
        Engine.Run(1.1f);

        Assert.Equal((1, 0, 1, 0), (GameData.winCount, GameData.loseCount, GameData.winNum, GameData.loseNum));
        // OldLevel keeps the level from before the round. The player's level rises by 8 finds plus
        // 1, to 15, and the guest's by its 1 find plus 1.
        Assert.Equal((6, 6 + 8 + 1, guestLevel + 1 + 1), (GameData.OldLevel, GameData.multiLevel, GameData.multiLevel2));
        Assert.True(Host.Object("Canvas/CompleteDlg").activeSelf);
        Assert.Equal("You Won!", Host.Text("Canvas/CompleteDlg/Text"));
        Assert.Equal("1 - 0", Host.Text("Canvas/CompleteDlg/Score"));

        // 10 s later the result dialog gives way to the rematch request.
        Engine.Run(10f);
        Assert.False(Host.Object("Canvas/CompleteDlg").activeSelf);
        Assert.True(Host.Object("Canvas/CompleteDlg2").activeSelf);
        Assert.Equal("Guest\nwants a rematch!", Host.Text("Canvas/CompleteDlg2/Msg"));
        Host.Find<MultiGameSceneController>().CompletePopup3();
        Assert.Equal("You Won!", Host.Text("Canvas/CompleteDlg3/Text"));

        // The new figures are also written to the save.
        GameData.ReadSaveData();
        Assert.Equal((1, 15), (GameData.winCount, GameData.multiLevel));
    }

    [Fact]
    public void OnlyTheFingerThatPressedSubmitsItsSelectionWhichStaysOnTheBoardThroughAGuestFind()
    {
        UnityEngine.Random.InitState(6);
        Match();
        MultiBoardManager manager = Host.Find<MultiBoardManager>();
        Text selection = Host.Object(board + "/Text").GetComponent<Text>();
        string[] words = WordPlaceModule.GetSelectedWords();
        // A release with no press before it is ignored.
        manager.OnPointerUp(new PointerEventData { position = Cell(0, 0), pointerId = 1 });

        // Down-left from row 1 across two columns but one row: the end cell stays on the board.
        manager.OnPointerDown(new PointerEventData { position = Cell(1, 5), pointerId = 1 });
        manager.OnDrag(new PointerEventData { position = Cell(1, 5) - new Vector2(33 + 110, 33 + 65), pointerId = 1 });
        Assert.Equal(2, selection.text.Length);
        // Releasing finger 1 ends this selection, which matches no word.
        manager.OnPointerUp(new PointerEventData { pointerId = 1 });

        Drag(0, release: false);
        // A release from another finger is ignored, so nothing is submitted yet.
        manager.OnPointerUp(new PointerEventData { pointerId = 2 });
        Assert.Equal("", Host.Text(board + "/UpText"));
        // Up to 400 frames let the guest find a word while word 0 stays selected, and the guest
        // does not take that word.
        for (int i = 0; i < 400 && GuestLines() == 0; i++) Engine.Frame();
        Assert.NotEqual(words[0], Host.Text(board + "/UpText2"));
        // Finger 1's release then submits word 0 from the selection that was kept through the
        // guest's find.
        manager.OnPointerUp(new PointerEventData { pointerId = 1 });
        Assert.Equal(words[0], Host.Text(board + "/UpText"));
    }

    [Fact]
    public void RematchReloadsTheRoundANewOpponentIsFoundAgainAndExitLeaves()
    {
        Match();
        DragAll();
        Engine.Run(1.1f);
        MultiGameSceneController game = Host.Find<MultiGameSceneController>();

        Host.Find<CircleAnim>().OnClick();
        // A rematch clears the first button's caption and shows five circle dots that move from
        // frame to frame.
        game.OnClickRematch();
        Engine.Run(0.5f);
        Assert.Equal("", Host.Text("Canvas/CompleteDlg/Button1/Child0"));
        Assert.Equal(5, Engine.sceneObjects.Count(go => go.name.StartsWith("CircleObj")));
        Transform dot = Engine.sceneObjects.First(go => go.name == "CircleObj0").transform;
        Assert.True(Enumerable.Range(0, 6).Select(i => { Engine.Frame(); return dot.localPosition.y; }).Distinct().Count() > 1);
        // The guest accepts after about 2 s, and 1 s later MultiGameScene reloads with winNum kept
        // at 1.
        Engine.Run(1.6f);
        Assert.Equal("Rematch accepted!", Host.Text("Canvas/CompleteDlg/req"));
        Engine.Run(1f);
        Assert.True(game == null);
        Assert.Equal("MultiGameScene", Engine.loadedScene);
        Assert.Equal(1, GameData.winNum);

        // A new opponent shows the finding dialog and, within 16 s, reloads the scene with winNum
        // reset to 0.
        Host.Find<MultiGameSceneController>().OnClickFindNewOppBtn();
        Assert.True(Host.Object("Canvas/FindOppDlg").activeSelf);
        game = Host.Find<MultiGameSceneController>();
        Engine.Run(16f);
        Assert.True(game == null);
        Assert.Equal(0, GameData.winNum);

        Host.Find<MultiGameSceneController>().OnClickExitBtn();
        Engine.Frame();
        Assert.Equal("MainScene", Engine.loadedScene);
    }

    [Fact]
    public void EscapeOpensTheExitDialogAndClosesIt()
    {
        Match();

        Host.PressEscape();
        Assert.True(Host.Object("Canvas/ExitDlg").activeSelf);
        Assert.Contains("Are you sure you want to leave?", Host.Screen());

        Host.PressEscape();
        Assert.False(Host.Object("Canvas/ExitDlg").activeSelf);
        Assert.Equal("MultiGameScene", Engine.loadedScene);
    }

    [Theory]
    [InlineData(8, true)]
    [InlineData(9, false)]
    public void MoreFindsThanTheGuestWinAndATieLoses(int guestFinds, bool won)
    {
        Match();
        int guestLevel = GameData.multiLevel2;
        // Sets the guest's find count before the player takes all nine words.
        typeof(MultiBoardManager).GetField("m_guest_find_count", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(Host.Find<MultiBoardManager>(), guestFinds);

        DragAll();
        Engine.Run(1.1f);

        // 9 finds beat 8 but lose to 9, so a tie counts as a loss. Both levels rise by their finds
        // plus 1, so the player's goes 6 + 9 + 1 = 16.
        Assert.Equal((won ? 1 : 0, won ? 0 : 1), (GameData.winCount, GameData.loseCount));
        Assert.Equal((6 + 10, guestLevel + guestFinds + 1), (GameData.multiLevel, GameData.multiLevel2));
        Assert.Equal(won ? "You Won!" : "You Lose", Host.Text("Canvas/CompleteDlg/Text"));
        Assert.Equal(won ? "1 - 0" : "0 - 1", Host.Text("Canvas/CompleteDlg/Score"));
    }

    [Fact]
    public void TheGuestsWaitWidensWithEachFindIsShorterForAWeakerGuestAndStaysIn3To60Seconds()
    {
        // GetIntervalTime is private and is called through reflection on a bare component.
        MultiBoardManager manager = new GameObject("Board").AddComponent<MultiBoardManager>();
        MethodInfo interval = typeof(MultiBoardManager).GetMethod("GetIntervalTime", BindingFlags.Instance | BindingFlags.NonPublic);
        float Wait(int levelDiff, int finds) { return (float)interval.Invoke(manager, new object[] { levelDiff, finds }); }
        UnityEngine.Random.InitState(3);

        for (int i = 0; i < 50; i++)
        {
            // With equal levels and no finds the wait lies in 6 to 10 s, and one find doubles that
            // range. Each unit of positive levelDiff shortens the bounds by 2.5 s and each
            // negative unit lengthens them, floored at 3 s.
            Assert.InRange(Wait(0, 0), 6f, 10f);
            Assert.InRange(Wait(0, 1), 12f, 20f);
            Assert.InRange(Wait(1, 0), 3.5f, 7.5f);
            Assert.InRange(Wait(2, 0), 3f, 5f);
            Assert.InRange(Wait(-1, 0), 8.5f, 12.5f);
            // Far-out cases hit the limits exactly: 3 s at the bottom and 60 s at the top.
            Assert.Equal(3f, Wait(10, 0));
            Assert.Equal(60f, Wait(0, 9));
            Assert.Equal(60f, Wait(-30, 0));
        }
    }

    [Theory]
    [InlineData(6, "1", 0)]
    [InlineData(14, "2", 2)]
    [InlineData(17, "2", 5)]
    public void TheBadgesShowTheLevelAndItsSixthsForAGivenLevel(int level, string shown, int sixths)
    {
        // The cases fit level / 6 shown and level % 6 sixths filled, so 17 gives 2 and 5.
        GameData.multiLevel = GameData.multiLevel2 = level;
        GameData.guestNum = 12;
        Transform you = new GameObject("You").AddComponent<YouLevel>().transform;
        Transform guest = new GameObject("Guest").AddComponent<GuestLevel>().transform;

        Engine.Frame();

        foreach (Transform badge in new[] { you, guest })
        {
            Assert.Equal(shown, Badge(badge));
            Assert.Equal(sixths / 6f, badge.GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().fillAmount);
        }
    }
}
