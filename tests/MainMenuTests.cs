/*
 * Starts the game on a save that already holds multiplayer results and checks what the main menu
 * shows: the four category captions, the multiplayer win figures, the level badge, a hidden banner
 * and a closed friends dialog.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests
{
    public MainMenuTests() { Host.Fresh(); }

    [Fact]
    public void StartReachesTheMainMenuWithTheCaptionsAndTheSavedMultiplayerFigures()
    {
        Host.Save(() => { GameData.winCount = 2; GameData.loseCount = 1; GameData.multiLevel = 14; });

        Host.Start();
        Engine.Frame();

        string[] screen = Host.Screen();
        Assert.Equal(new[] { "Animals", "Fruits", "Sports", "Countries" }, GameData.m_catagories.Select(c => c["category"].ToString()));
        Assert.All(GameData.m_catagories, c => Assert.Contains(c["category"].ToString(), screen));
        Assert.Contains("Multiplayer", screen);
        Assert.Contains("Total wins: 2", screen);
        // 2 wins and 1 loss give 2 / 3 = 66.7%, shown truncated as 66%.
        Assert.Contains("Win ratio: 66%", screen);
        Transform badge = Host.Object("Canvas/MainPanel/CategorySel/Image_Middle/Layer1/Button_Status").transform.GetChild(0);
        Assert.Equal("2", badge.GetChild(1).GetChild(0).GetComponent<Text>().text);
        // Level 14 shows 14 / 6 = 2 on the badge and fills 14 % 6 = 2 sixths.
        Assert.Equal(2 / 6f, badge.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount);
        Assert.False(AdmobController.instance.bannerView.IsShown);
        Assert.False(Host.Object("Canvas/PlayFriendsDlg").activeSelf);
    }
}
