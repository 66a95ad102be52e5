/*
 * Drives the main menu panel: on start it fills the category page and the status page with
 * localized captions, win and loss figures and category names, shows the category page and hides
 * the others. Button handlers slide the two pages past each other with legacy Animation clips
 * built at run time, pop the category tiles in with scale curves, and play click sounds through
 * the AudioSource on the Main Camera. The current mode is kept in m_panelMode and pushed to the
 * Main Camera by SendMessage, so the scene controller's back-key handling knows which page is
 * showing; waitAnim later snaps both pages to their final places according to that mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class MainPanelController : MonoBehaviour
{
    /// <summary>
    /// Which page is showing: set to Game on start and on close, and to Status when the status page
    /// opens. waitAnim reads it after its delay.
    /// </summary>
    private mode m_panelMode;
    public GameObject m_categoryDlg;
    public GameObject m_statusDlg;
    private GameObject mainCamera;
    public GameObject m_playFriendDlg;
    private GameObject m_categoryLockDlg;
    public GameObject m_FindOpponentDlg;
    /// <summary>
    /// The MainSceneController on the Main Camera; only its AudioSource is used, for click sounds.
    /// </summary>
    private MainSceneController controller;
    // Use this for initialization
    void Start()
    {
        // set main page info
        Transform layer1 = m_categoryDlg.transform.Find("Image_Middle").Find("Layer1");
        int myWinRatio = getWinRatio();

        layer1.Find("Text_MultiPlayer").GetComponent<Text>().text = LanguageHandler.language.multiplayer;
        layer1.Find("Text_TotalWin").GetComponent<Text>().text = LanguageHandler.language.totalwin + ": " + GameData.winCount;
        layer1.Find("Text_WinRatio").GetComponent<Text>().text = LanguageHandler.language.winratio + ": " + myWinRatio + "%";
        layer1.Find("Button_QuickMatch").Find("Text").GetComponent<Text>().text = LanguageHandler.language.quick_match;
        layer1.Find("Button_PlayFriends").Find("Button").Find("Text").GetComponent<Text>().text = LanguageHandler.language.playfriends;
        Transform btnStatus = layer1.Find("Button_Status");
        // The level is split in steps of six: the ring fill shows the remainder and the label
        // shows the whole part, e.g. multiLevel 14 gives a fill of 2/6 and the text "2".
        btnStatus.GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().fillAmount = (GameData.multiLevel % 6) / 6f;
        btnStatus.GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = (GameData.multiLevel / 6).ToString();

        Transform scroll = m_categoryDlg.transform.Find("Panel").Find("Panel_Scroll").GetComponent<ScrollRect>().content;
        Transform categoryPanel = scroll.GetChild(1);

        if (m_FindOpponentDlg != null)
            m_FindOpponentDlg.SetActive(false);
        // Names are written by index, so the panel needs at least as many children as
        // GameData.m_catagories has entries, or GetChild throws.
        for (int i = 0; i < GameData.m_catagories.Length; i++)
        {
            categoryPanel.GetChild(i).GetChild(0).GetComponent<Text>().text = GameData.m_catagories[i]["category"].ToString();
            string str = GameData.m_catagories[i]["status"].ToString();
        }
        Transform statusScroll = m_statusDlg.transform.Find("Panel").Find("Panel_Scroll").GetComponent<ScrollRect>().content;
        Transform statusPanel = statusScroll.GetChild(1);
        for (int i = 0; i < GameData.m_catagories.Length; i++)
        {
            statusPanel.GetChild(i).GetChild(0).GetComponent<Text>().text = GameData.m_catagories[i]["category"].ToString();
        }

        m_panelMode = mode.Game;
        Transform layer2 = m_statusDlg.transform.Find("Image_Middle").Find("Layer2");
        layer2.GetChild(0).GetChild(0).GetComponent<Text>().text = LanguageHandler.language.share_menu;
        layer2.Find("Text_MultiplayerStatus").GetComponent<Text>().text = LanguageHandler.language.multiplayer_stats;
        layer2.Find("Image1").GetChild(0).Find("Text_caption").GetComponent<Text>().text = LanguageHandler.language.winratio;
        layer2.Find("Image1").GetChild(0).Find("Text_percent").GetComponent<Text>().text = getWinRatio() + "%";
        layer2.Find("Image2").GetChild(0).Find("Text_caption").GetComponent<Text>().text = LanguageHandler.language.losses;
        layer2.Find("Image2").GetChild(0).Find("Text_percent").GetComponent<Text>().text = GameData.loseCount + "";
        layer2.Find("Image3").GetChild(0).Find("Text_caption").GetComponent<Text>().text = LanguageHandler.language.wins;
        layer2.Find("Image3").GetChild(0).Find("Text_percent").GetComponent<Text>().text = GameData.winCount + "";
        m_categoryDlg.SetActive(true);
        m_statusDlg.SetActive(false);
        mainCamera = GameObject.Find("Main Camera");

        // GameObject.Find returns only active objects, so this lookup depends on the dialog being
        // active when this Start runs; it is hidden right after, and any Inspector value is
        // replaced.
        m_playFriendDlg = GameObject.Find ("PlayFriendsDlg");
        m_playFriendDlg.SetActive(false);

        controller = GameObject.Find("Main Camera").GetComponent<MainSceneController>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Percentage of wins over all games, truncated by the int cast: 2 wins and 1 loss give 200/3 =
    /// 66.67, returned as 66. With no games it returns 0 instead of dividing by zero.
    /// </summary>
    public int getWinRatio()
    {
        int totalCount = GameData.winCount + GameData.loseCount;
        if (totalCount == 0)
        {
            return 0;
        }
        else
            return (int)((GameData.winCount * 100f) / totalCount);
    }
    public void OnClickQuickMatchBtn()
    {
		// Tweens the category page toward x = -920 over 0.2 s, while the lines below deactivate
		// that page in the same frame, show the find-opponent dialog and set GameData.hasMatched
		// to false.
		DOTween.To (()=>m_categoryDlg.GetComponent<RectTransform>().localPosition, Pos =>m_categoryDlg.GetComponent<RectTransform>().localPosition = Pos, new Vector3(-920f,0f,0f), 0.2f);
        m_FindOpponentDlg.SetActive(true);
        m_categoryDlg.SetActive (false);
        GameData.hasMatched = false;
    }
    /// <summary>
    /// Only plays the click sound; the friends dialog is opened by OnClickPlayFreindBtn.
    /// </summary>
    public void OnClickFriendBtn()
    {
        controller.GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_Click") as AudioClip;
        controller.GetComponent<AudioSource>().Play();

    }

    /// <summary>
    /// Swaps to the status page: both pages slide left over 0.2 s, the status page from x = 1000 to
    /// 0 and the category page from 0 to -1000, while the tiles replay their pop-in and the figures
    /// count up. The mode is sent to the Main Camera first, so the back key there routes to
    /// OnCloseBtn.
    /// </summary>
    public void OnClickStatusBtn()
    {
        //status page animation setting
        controller.GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_Click") as AudioClip;
        controller.GetComponent<AudioSource>().Play();
        m_panelMode = mode.Status;
        mainCamera.SendMessage("SetPanelMode", m_panelMode, SendMessageOptions.DontRequireReceiver);
        m_categoryDlg.SetActive(false);
        m_categoryDlg.SetActive(true);
        m_statusDlg.SetActive(true);
        // Handed to playCategoryAnim, which animates the children of this transform's second
        // child.
        Transform scroll = m_statusDlg.transform.GetChild(0).GetChild(0).GetChild(0);

        AnimationClip clip = new AnimationClip();
        clip.legacy = true;
        Keyframe[] xkeyFrames = new Keyframe[2];
        xkeyFrames[0] = new Keyframe(0, 1000f);
        xkeyFrames[1] = new Keyframe(0.2f, 0f);

        // Despite the name, this curve also drives localPosition.x, for the category page.
        Keyframe[] zkeyFrames = new Keyframe[2];
        zkeyFrames[0] = new Keyframe(0, 0f);
        zkeyFrames[1] = new Keyframe(0.2f, -1000f);

        AnimationCurve xposCurve = new AnimationCurve(xkeyFrames);

        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", xposCurve);

        if (!m_statusDlg.GetComponent<Animation>())
        {
            m_statusDlg.AddComponent<Animation>();

        }
        m_statusDlg.GetComponent<Animation>().AddClip(clip, "moveRight");
        m_statusDlg.GetComponent<Animation>().Play("moveRight");

        AnimationCurve zposCurve = new AnimationCurve(zkeyFrames);

        AnimationClip clip1 = new AnimationClip();
        clip1.legacy = true;
        clip1.SetCurve(string.Empty, typeof(Transform), "localPosition.x", zposCurve);

        if (!m_categoryDlg.GetComponent<Animation>())
        {
            m_categoryDlg.AddComponent<Animation>();
        }
        m_categoryDlg.GetComponent<Animation>().AddClip(clip1, "moveLeft");
        m_categoryDlg.GetComponent<Animation>().Play("moveLeft");
        playCategoryAnim(scroll);

        // Started by name. After 0.6 s, well past the 0.2 s slide, it sets positions and
        // visibility for whatever mode is current at that moment.
        StartCoroutine("waitAnim");
        StartCoroutine(delay());

    }
    /// <summary>
    /// Counts all three figures up from zero together: count is the largest of wins, losses and
    /// ratio, and step i shows value * i / count in integer math, waiting 1.5 / count s between
    /// steps, so the run lasts about 1.5 s. For 10 wins, 5 losses and ratio 66, count is 66 and at
    /// step 33 the wins read 10*33/66 = 5; the last step shows the exact values. When all are 0,
    /// nothing changes and the texts from Start stay.
    /// </summary>
    IEnumerator delay()
    {
        Transform layer2 = m_statusDlg.transform.Find("Image_Middle").Find("Layer2");
        int count = getMax(GameData.winCount, GameData.loseCount, getWinRatio());
        if (count > 0)
        {
            for (int i = 0; i <= count; i++)
            {
                layer2.Find("Image1").GetChild(0).Find("Text_percent").GetComponent<Text>().text = getWinRatio() * i / count + "%";
                layer2.Find("Image2").GetChild(0).Find("Text_percent").GetComponent<Text>().text = GameData.loseCount * i / count + "";
                layer2.Find("Image3").GetChild(0).Find("Text_percent").GetComponent<Text>().text = GameData.winCount * i / count + "";
                yield return new WaitForSeconds(1.5f / count);
            }
        }
    }
    /// <summary>
    /// Largest of the three, but never below 0 because the result starts at 0: getMax(-3, -1, -2)
    /// returns 0.
    /// </summary>
    public int getMax(int a, int b, int c)
    {
        int result = 0;
        if (result < a)
        {
            result = a;
        }
        if (result < b)
        {
            result = b;
        }
        if (result < c)
        {
            result = c;
        }
        return result;
    }
    /// <summary>
    /// Snaps both pages to their end state after the slide. In Status mode the category page is
    /// hidden at x = -1000 and the status page is shown at 0; otherwise the category page is shown
    /// at 0 and the status page is hidden at 1000. Both keep the category page's y and z.
    /// </summary>
    IEnumerator waitAnim()
    {
        yield return new WaitForSeconds(0.6f);
        if (m_panelMode == mode.Status)
        {
            m_categoryDlg.SetActive(false);
            m_statusDlg.SetActive(true);
            m_categoryDlg.transform.localPosition = new Vector3(-1000, m_categoryDlg.transform.localPosition.y, m_categoryDlg.transform.localPosition.z);
            m_statusDlg.transform.localPosition = new Vector3(0, m_categoryDlg.transform.localPosition.y, m_categoryDlg.transform.localPosition.z);

        }
        else
        {
            m_categoryDlg.SetActive(true);
            m_statusDlg.SetActive(false);
            m_categoryDlg.transform.localPosition = new Vector3(0, m_categoryDlg.transform.localPosition.y, m_categoryDlg.transform.localPosition.z);
            m_statusDlg.transform.localPosition = new Vector3(1000, m_categoryDlg.transform.localPosition.y, m_categoryDlg.transform.localPosition.z);
        }
    }
    /// <summary>
    /// Reverse of OnClickStatusBtn: over 0.2 s the status page slides from 0 to 1000 and the
    /// category page from -1000 to 0. The click plays on the Main Camera's AudioSource and also on
    /// one on this object, so this object needs an AudioSource too.
    /// </summary>
    public void OnCloseBtn()
    {
        mainCamera.GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_Click") as AudioClip;
        mainCamera.GetComponent<AudioSource>().Play();
        GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_Click") as AudioClip;
        GetComponent<AudioSource>().Play();
        m_panelMode = mode.Game;
        mainCamera.SendMessage("SetPanelMode", m_panelMode, SendMessageOptions.DontRequireReceiver);
        m_categoryDlg.SetActive(true);
        // Both pages stay active during the slide; waitAnim hides the status page afterwards
        // because the mode is now Game.
        m_statusDlg.SetActive(true);
        Transform scroll = m_categoryDlg.transform.GetChild(0).GetChild(0).GetChild(0);

        AnimationClip clip = new AnimationClip();
        clip.legacy = true;
        Keyframe[] xkeyFrames = new Keyframe[2];
        xkeyFrames[0] = new Keyframe(0, 0f);
        xkeyFrames[1] = new Keyframe(0.2f, 1000f);

        Keyframe[] zkeyFrames = new Keyframe[2];
        zkeyFrames[0] = new Keyframe(0, -1000f);
        zkeyFrames[1] = new Keyframe(0.2f, 0f);

        AnimationCurve xposCurve = new AnimationCurve(xkeyFrames);

        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", xposCurve);

        if (!m_statusDlg.GetComponent<Animation>())
        {
            m_statusDlg.AddComponent<Animation>();

        }
        m_statusDlg.GetComponent<Animation>().AddClip(clip, "moveRight1");
        m_statusDlg.GetComponent<Animation>().Play("moveRight1");

        AnimationCurve zposCurve = new AnimationCurve(zkeyFrames);

        AnimationClip clip1 = new AnimationClip();
        clip1.legacy = true;
        clip1.SetCurve(string.Empty, typeof(Transform), "localPosition.x", zposCurve);

        if (!m_categoryDlg.GetComponent<Animation>())
        {
            m_categoryDlg.AddComponent<Animation>();
        }
        m_categoryDlg.GetComponent<Animation>().AddClip(clip1, "moveLeft1");
        m_categoryDlg.GetComponent<Animation>().Play("moveLeft1");
        playCategoryAnim(scroll);
        StartCoroutine("waitAnim");
    }
    /// <summary>
    /// Shows the play-friends dialog and asks it, by SendMessage with the same method name, to run
    /// its own handler. With DontRequireReceiver nothing fails if no component there has one.
    /// </summary>
    public void OnClickPlayFreindBtn(){
        mainCamera.GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_Click") as AudioClip;
        mainCamera.transform.GetComponent<AudioSource>().Play();
        m_playFriendDlg.SetActive(true);
        m_playFriendDlg.SendMessage("OnClickPlayFreindBtn", SendMessageOptions.DontRequireReceiver);

    }
    /// <summary>
    /// Pops each category tile from half scale up to 1.15, down to 1, up to 1.07 and back to 1.
    /// Tiles where i / 4 == i % 4 (indices 0, 5, 10, 15) start in turn, 0.05 s apart by k; the rest
    /// start by column, 0.04 s per column. E.g. tile 5 (k = 1) holds until 0.2 s and peaks at 0.35
    /// s, while tile 6 (column 2) holds until 0.23 s and its x scale peaks at 0.36 s.
    /// </summary>
    public void playCategoryAnim(Transform scroll)
    {
        int k = 0;
        for (int i = 0; i < GameData.m_catagories.Length; i++)
        {
            GameObject instance = scroll.GetChild(1).GetChild(i).gameObject;
            AnimationClip clip = new AnimationClip();
            clip.legacy = true;
            Keyframe[] xkeyFrames = new Keyframe[6];
            Keyframe[] ykeyFrames = new Keyframe[6];
            float delay = 0.05f;

            if (i / 4 == i % 4)
            {
                xkeyFrames[0] = new Keyframe(0, 0.5f);
                xkeyFrames[1] = new Keyframe(0.15f + delay * k, 0.5f);
                xkeyFrames[2] = new Keyframe(0.3f + delay * k, 1.15f);
                xkeyFrames[3] = new Keyframe(0.34f + delay * k, 1f);
                xkeyFrames[4] = new Keyframe(0.39f + delay * k, 1.07f);
                xkeyFrames[5] = new Keyframe(0.42f + delay * k, 1f);

                ykeyFrames[0] = new Keyframe(0, 0.5f);
                ykeyFrames[1] = new Keyframe(0.15f + delay * k, 0.5f);
                ykeyFrames[2] = new Keyframe(0.3f + delay * k, 1.15f);
                ykeyFrames[3] = new Keyframe(0.34f + delay * k, 1f);
                ykeyFrames[4] = new Keyframe(0.39f + delay * k, 1.07f);
                ykeyFrames[5] = new Keyframe(0.42f + delay * k, 1f);

                k++;
            }
            else
            {
                xkeyFrames[0] = new Keyframe(0, 0.5f);
                xkeyFrames[1] = new Keyframe(0.15f + (i % 4) * 0.04f, 0.5f);
                xkeyFrames[2] = new Keyframe(0.28f + (i % 4) * 0.04f, 1.15f);
                xkeyFrames[3] = new Keyframe(0.32f + (i % 4) * 0.04f, 1f);
                xkeyFrames[4] = new Keyframe(0.37f + (i % 4) * 0.04f, 1.07f);
                xkeyFrames[5] = new Keyframe(0.49f + (i % 4) * 0.04f, 1f);

                ykeyFrames[0] = new Keyframe(0, 0.5f);
                ykeyFrames[1] = new Keyframe(0.15f + (i % 4) * 0.04f, 0.5f);
                ykeyFrames[2] = new Keyframe(0.29f + (i % 4) * 0.04f, 1.15f);
                ykeyFrames[3] = new Keyframe(0.32f + (i % 4) * 0.04f, 1f);
                ykeyFrames[4] = new Keyframe(0.37f + (i % 4) * 0.04f, 1.07f);
                ykeyFrames[5] = new Keyframe(0.39f + (i % 4) * 0.04f, 1f);

            }
            AnimationCurve xposCurve = new AnimationCurve(xkeyFrames);
            AnimationCurve yposCurve = new AnimationCurve(ykeyFrames);
            clip.SetCurve(string.Empty, typeof(RectTransform), "localScale.x", xposCurve);
            clip.SetCurve(string.Empty, typeof(RectTransform), "localScale.y", yposCurve);
            // An Animation already on the tile is reused, and the clip is added under the same
            // name on each call.
            if (!instance.transform.GetComponent<Animation>())
            {
                instance.AddComponent<Animation>();
            }
            instance.GetComponent<Animation>().AddClip(clip, "enterAnim");
            instance.GetComponent<Animation>().Play("enterAnim");
        }
    }
}
