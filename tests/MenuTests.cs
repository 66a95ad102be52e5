/*
 * Drives the main scene's menus through the host. Each test starts on a fresh save folder and
 * reaches MainScene through the splash. It then calls the controllers' click and pointer handlers
 * directly and advances time with Engine.Run or Engine.Frame, so that slides and delayed actions
 * can finish. Options entries are found by path under Canvas/MenuPanel/Contents, with the icon as
 * child 0 and the label as child 1. Saved settings are checked by reading the save back.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The main scene's menus and dialogs: statistics, options, language, friends, back key.</summary>
public class MenuTests
{
    public MenuTests() { Host.Fresh(); }

    static GameObject Entry(string name) { return Host.Object("Canvas/MenuPanel/Contents/" + name); }

    static string Label(string entry) { return Entry(entry).transform.GetChild(1).GetComponent<Text>().text; }

    static Sprite Icon(string entry) { return Entry(entry).transform.GetChild(0).GetComponent<Image>().sprite; }

    /// <summary>Opens the options panel and clicks one of its entries.</summary>
    static void ClickMenu(string entry)
    {
        // The options panel must be open before an entry is clicked, and half a second lets the
        // panel hide again before the next step.
        Host.Find<MenuScript>().OnClick1();
        Host.Find<MenuPanelController>().OnMenuBtnClick(Entry(entry));
        Engine.Run(0.5f);
    }

    static string[] Figures(string leaf)
    {
        // Reads one leaf from each of the three figure blocks of the status view, Image1 to Image3
        // in that order.
        return new[] { 1, 2, 3 }.Select(i => Host.Text("Canvas/MainPanel/StatusSel/Image_Middle/Layer2/Image" + i + "/Child0/" + leaf)).ToArray();
    }

    static Toggle Lang(string name) { return Host.Object("Canvas/LangDlg/" + name).GetComponent<Toggle>(); }

    [Fact]
    public void TheStatsPanelCountsUpToTheSavedFiguresItsCategoryOpensTheStatusDialogAndBackReturns()
    {
        Host.Save(() => { GameData.winCount = 3; GameData.loseCount = 1; });
        Host.Start();
        MainPanelController panel = Host.Find<MainPanelController>();

        panel.OnClickStatusBtn();
        // Right after opening, the figures start at zero and count up over the next seconds.
        Assert.Equal(new[] { "0%", "0", "0" }, Figures("Text_percent"));
        Engine.Run(3f);
        // 3 wins and 1 loss give a ratio of 3 / 4 = 75%, then 1 loss and 3 wins.
        Assert.Equal(new[] { "75%", "1", "3" }, Figures("Text_percent"));
        Assert.Equal(new[] { "Win ratio", "Losses", "Wins" }, Figures("Text_caption"));
        Assert.False(panel.m_categoryDlg.activeSelf);
        Assert.True(panel.m_statusDlg.activeSelf);

        // In status mode a category click opens StatusDlg instead of the category's DlgPanel.
        Host.Find<MainSceneController>().OnClick(1);
        GameObject status = Host.Object("Canvas/StatusDlg");
        Assert.True(status.activeSelf);
        Assert.False(Host.Object("Canvas/DlgPanel").activeSelf);
        status.GetComponent<StatusDlgController>().OnClickCloseBtn();
        Assert.False(status.activeSelf);

        // Closing the status view returns to the category view only after its transition, so 0.7 s
        // is run before checking.
        panel.OnCloseBtn();
        Engine.Run(0.7f);
        Assert.True(panel.m_categoryDlg.activeSelf);
        Assert.False(panel.m_statusDlg.activeSelf);
    }

    [Fact]
    public void TheOptionsPanelShowsItsLabelsInTheCurrentLanguageTogglesAndSavesGoesHomeAndOpensTheLanguageDialog()
    {
        Host.Save(() => GameData.languageName = "fr");
        Host.Start();
        MenuPanelController menu = Host.Find<MenuPanelController>();

        Host.Find<MenuScript>().OnClick1();
        Engine.Frame();
        // Entries start off to the right and slide in, so one frame after opening, the Home entry
        // is still past x = 500.
        Assert.True(Entry("Home_Btn").transform.localPosition.x > 500);
        Assert.Equal(new[] { "Accueil", "Noter l'appli", "Couper le son", "Désactiver le chrono", "Langue" },
            new[] { Label("Home_Btn"), Label("Rate_Btn"), Label("Sound_Btn"), Label("Timer_Btn"), Label("Language_Btn") });
        Assert.Equal("ad-assets_50", Icon("Sound_Btn").name);
        // Pressing an entry tints its child 2 image red, and releasing it restores white.
        menu.OnMenuBtnDown(Entry("Timer_Btn"));
        Assert.Equal(Color.red, Entry("Timer_Btn").transform.GetChild(2).GetComponent<Image>().color);
        menu.OnMenuBtnUp(Entry("Timer_Btn"));
        Assert.Equal(Color.white, Entry("Timer_Btn").transform.GetChild(2).GetComponent<Image>().color);

        // Clicking Sound flips the setting at once: the label swaps to the turn-on text and the
        // icon sprite changes. After 0.5 s the panel itself is hidden.
        menu.OnMenuBtnClick(Entry("Sound_Btn"));
        Assert.Equal("Activer le son", Label("Sound_Btn"));
        Assert.Equal("ad-assets_9", Icon("Sound_Btn").name);
        Engine.Run(0.5f);
        Assert.False(menu.gameObject.activeSelf);
        ClickMenu("Timer_Btn");
        Assert.Equal("Activer le chrono", Label("Timer_Btn"));
        Assert.Equal("hint_2", Icon("Timer_Btn").name);
        // Reading the save back shows that both settings reached the file and were not only kept
        // in GameData.
        GameData.ReadSaveData();
        Assert.False(GameData.isSoundOn);
        Assert.False(GameData.isTimerOn);

        ClickMenu("Language_Btn");
        Assert.True(Host.Object("Canvas/LangDlg").activeSelf);

        Host.Find<MenuScript>().OnClick1();
        Engine.Run(0.8f);
        // After 0.8 s the reopened panel and its entries have slid fully to x = 0.
        Assert.Equal((0f, 0f), (Entry("Home_Btn").transform.localPosition.x, Entry("Home_Btn").transform.parent.localPosition.x));
        menu.OnMenuBtnClick(Entry("Home_Btn"));
        Engine.Frame();
        // Home reloads MainScene. The old controller compares equal to null once destroyed, and
        // the reloaded scene has its own MenuPanelController.
        Assert.True(menu == null);
        Assert.Equal("MainScene", Engine.loadedScene);
        Assert.NotNull(Host.Find<MenuPanelController>());
    }

    [Fact]
    public void TheOptionsDialogShowsAndSavesItsTogglesRatesAndGoesHome()
    {
        Host.Start();
        Host.Find<MainSceneController>().OnClickOptionButton();
        Engine.Frame();
        MenuDialogController dlg = Host.Find<MenuDialogController>();
        Assert.Equal(new[] { "Timer On", "Sound On" }, new[] { dlg.timertxt.text, dlg.soundtxt.text });

        // Setting isOn alone calls nothing, so each handler is called with its toggle, as a
        // value-change event would call it.
        dlg.timertoggle.isOn = false;
        dlg.TimerBtn(dlg.timertoggle);
        dlg.soundtoggle.isOn = false;
        dlg.SoundBtn(dlg.soundtoggle);
        Assert.Equal(new[] { "Timer Off", "Sound Off" }, new[] { dlg.timertxt.text, dlg.soundtxt.text });
        GameData.ReadSaveData();
        Assert.False(GameData.isTimerOn);
        Assert.False(GameData.isSoundOn);

        dlg.RateBtn();
        Assert.Equal("market://details?id=YOUR_ANDROID_APP_ID", Assert.Single(Application.openedUrls));
        // CloseDlg only hides the dialog; HomeBtn then reloads MainScene and destroys it.
        dlg.CloseDlg();
        Assert.False(dlg.gameObject.activeSelf);
        dlg.HomeBtn();
        Engine.Frame();
        Assert.True(dlg == null);
        Assert.NotNull(Host.Find<MainSceneController>());
    }

    [Fact]
    public void SwitchingTheLanguageReloadsTheStringsAndWordsAndMainScene()
    {
        Host.Start();
        MainSceneController main = Host.Find<MainSceneController>();
        ClickMenu("Language_Btn");
        // The toggle of the saved language is on when the dialog opens.
        Assert.True(Lang("English").isOn);

        // Only isOn is set. The switch is picked up while frames run and reloads MainScene, so the
        // old controller is destroyed.
        Lang("French").isOn = true;
        Engine.Run(0.3f);
        Assert.True(main == null);
        Assert.Equal("fr", GameData.languageName);
        // A language change reloads the UI strings, the category display names and each category's
        // word list in the new language.
        Assert.Equal("Accueil", LanguageHandler.language.home_menu);
        Assert.Equal("Animaux", GameData.m_catagories[0]["displayName"]);
        Assert.Equal("COQ", (GameData.m_dictForWords["Animals"] as List<object>)[1]);

        ClickMenu("Language_Btn");
        // The reopened dialog reflects the current language, with the other toggles off.
        Assert.True(Lang("French").isOn);
        Assert.False(Lang("English").isOn);
        Lang("Spanish").isOn = true;
        Engine.Run(0.3f);
        Assert.Equal("es", GameData.languageName);
        Assert.Equal("Inicio", LanguageHandler.language.home_menu);
        Assert.Equal("Animales", GameData.m_catagories[0]["displayName"]);
        Assert.Equal("OSO", (GameData.m_dictForWords["Animals"] as List<object>)[0]);
        Assert.False(Host.Object("Canvas/LangDlg").activeSelf);
    }

    [Fact]
    public void ThePlayFriendsPromptShowsItsTextsItsUnlockVariantClearsTheSubtitleAndCloses()
    {
        Host.Start();
        Host.Find<MainPanelController>().OnClickPlayFreindBtn();
        PlayFriendsDlg dlg = Host.Find<PlayFriendsDlg>();
        // Reads the title, both button captions and the subtitle, in that order.
        string[] Texts() => new[] { dlg.text_title, dlg.text_FacebookBtn, dlg.text_NoThanksBtn, dlg.text }.Select(t => t.GetComponent<Text>().text).ToArray();

        Assert.True(dlg.gameObject.activeSelf);
        Assert.Equal(new[] { "Facebook Login", "Log in to Facebook", "No Thanks", "Log in to play with your Facebook friends." }, Texts());
        // The login button turns the prompt into its unlock variant: a new title and an empty
        // subtitle, with the button captions unchanged.
        dlg.OnClickFacebookBtn();
        Assert.Equal(new[] { "Log in to Unlock", "Log in to Facebook", "No Thanks", "" }, Texts());
        dlg.CloseDlg();
        Assert.False(dlg.gameObject.activeSelf);
    }

    [Fact]
    public void EscapeClosesTheTopDialogInTurnThenLeavesStatusModeThenQuits()
    {
        Host.Start();
        MainSceneController main = Host.Find<MainSceneController>();
        MainPanelController panel = Host.Find<MainPanelController>();
        // Opening the remove-ads dialog closes the category lock dialog first.
        main.m_categoryLockDlg.SetActive(true);
        main.OnClickRemoveAdsBtn();
        Assert.False(main.m_categoryLockDlg.activeSelf);
        Assert.True(main.m_removeAdsDlg.activeSelf);
        ClickMenu("Language_Btn");
        panel.OnClickPlayFreindBtn();
        main.OnClick(0);
        main.m_categoryLockDlg.SetActive(true);
        // The order in which Escape is expected to close the dialogs, topmost first.
        GameObject[] order = { main.m_categoryLockDlg, Host.Object("Canvas/DlgPanel"), Host.Object("Canvas/PlayFriendsDlg"), main.m_removeAdsDlg, Host.Object("Canvas/LangDlg") };

        for (int i = 0; i < order.Length; i++)
        {
            Host.PressEscape();
            // After press i, every dialog up to i is closed and every later one is still open.
            for (int j = 0; j < order.Length; j++) Assert.Equal(j > i, order[j].activeSelf);
        }

        // With no dialog left, Escape first closes the status dialog, then leaves status mode for
        // the category view, and only after that requests a quit.
        panel.OnClickStatusBtn();
        main.OnClick(0);
        Host.PressEscape();
        Assert.False(main.m_statusDlg.activeSelf);
        Host.PressEscape();
        Engine.Run(0.7f);
        Assert.True(panel.m_categoryDlg.activeSelf);
        Assert.False(Application.quitRequested);
        Host.PressEscape();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void ATapOnTheSymbolPlaysItsAnimation()
    {
        Host.Start();
        Engine.Frame();
        Animator animator = Host.Find<Symbol>().GetComponent<Animator>();

        // The animator is disabled before each call, so the check shows that the call itself
        // enabled it.
        animator.enabled = false;
        Host.Find<Symbol>().OnPointerClick(new PointerEventData());
        Assert.True(animator.enabled);
        animator.enabled = false;
        Host.Find<MainSceneController>().DrawSymbolPlay();
        Assert.True(animator.enabled);
        // No controller is assigned, so enabling the animator is the only observable effect.
        Assert.Null(animator.runtimeAnimatorController);
    }
}
