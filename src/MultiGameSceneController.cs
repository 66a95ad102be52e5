/*
 * Runs the multiplayer puzzle scene. Awake picks a random word category and passes its words to
 * Secret.WordPlaceModule. Start loads the category icons and hides every dialog. Update mirrors
 * the sound setting and handles the Escape key. After a round, CompletePopup fills and shows the
 * first result dialog, and if no rematch is requested within ten seconds it swaps in the second
 * one; CompletePopup3 replaces both with a third. The dialogs are set up by finding children by
 * name or index, so their hierarchy must keep those names and positions.
 */
using DG.Tweening;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[System.Serializable]
public class MultiGameSceneController : MonoBehaviour
{

    [Header("Panel Setting")]

    [SerializeField]
    private Transform m_menuPanel;
    private int m_timer;
    public GameObject m_completeDlg;
    public GameObject m_completeDlg2;
    public GameObject m_completeDlg3;
    public GameObject m_exitDlg;
    public bool m_isWin;
    private int m_btnStatus;
    /// <summary>
    /// OnClickRematch sets this and CompletePopup clears it when the first result dialog opens.
    /// CompletePopup checks it after its ten-second wait to decide whether to show the second
    /// dialog.
    /// </summary>
    public bool hasRequested;
    public GameObject m_findOppDlg;
    private Sprite[] sprite_data;
    private int i;
    private Sprite[][] sprite_array = new Sprite[5][];

    void Awake()
    {
        // Random.Range with int arguments excludes the upper bound, so the index covers categories
        // 0 to Length - 1.
        int categoryIndex = UnityEngine.Random.Range(0, GameData.m_catagories.Length);
        GameData.m_currentCatagoryIndex = categoryIndex;
        // The category's "category" entry, as a string, keys the word dictionary; the as-cast
        // yields null if the stored value is not a List<object>.
        List<object> wordList = GameData.m_dictForWords[GameData.m_catagories[categoryIndex]["category"].ToString()] as List<object>;
        GameData.WriteSaveData();
        // Awake runs before any Start in the scene, so the word module is ready before other
        // components begin.
        Secret.WordPlaceModule.Initialize(wordList);
    }

    void Start()
    {
        // getWaterMarkSprite searches this array, so it cannot be used before Start has run.
        sprite_data = Resources.LoadAll<Sprite>("Catagory_Icon");

        m_menuPanel.gameObject.SetActive(false);

        m_isWin = false;
        GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_StartPuzzle") as AudioClip;
        GetComponent<AudioSource>().Play();

        // Every dialog starts hidden; the handlers below activate them as needed.
        m_completeDlg.SetActive( false );
        m_exitDlg.SetActive( false );
        m_completeDlg2.SetActive( false );
        m_completeDlg3.SetActive( false );
        m_findOppDlg.SetActive( false );
    }

    /// <summary>
    /// Linear search that returns the first loaded icon whose name matches exactly, or null when
    /// none does.
    /// </summary>
    public Sprite getWaterMarkSprite(string name)
    {
        for (int i = 0; i < sprite_data.Length; i++)
        {
            if (sprite_data[i].name == name)
            {
                return sprite_data[i];
            }
        }
        return null;
    }

    #region Button Handlers
    /// <summary>
    /// Opens and localises the exit dialog. Child 0 of the dialog must hold children named Caption
    /// and Text, and its first two children must be buttons, each with a Text as its first child.
    /// </summary>
    public void OnClickCloseButton()
    {

        GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_Popup_Appear") as AudioClip;
        GetComponent<AudioSource>().Play();
        m_exitDlg.SetActive(true);

        Transform sure_t = m_exitDlg.transform.GetChild(0).Find("Caption");
        Transform text_t = m_exitDlg.transform.GetChild(0).Find("Text");

        sure_t.GetComponent<Text>().text = LanguageHandler.language.exit_multiplayer;
        m_exitDlg.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = LanguageHandler.language.keep_playing;
        m_exitDlg.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = LanguageHandler.language.exit_puzzle2;

        text_t.GetComponent<Text>().text = LanguageHandler.language.leaving_multiplayer;
    }
    public void OnClickExitDlgCloseBtn()
    {

    }

    public void FoldExitPanel()
    {
        GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_Popup_Disappear") as AudioClip;
        GetComponent<AudioSource>().Play();

        // The coroutine is started by name, so renaming FoldExitPanelPlay still compiles but no
        // longer finds the coroutine at run time.
        StartCoroutine("FoldExitPanelPlay");
    }

    private IEnumerator FoldExitPanelPlay()
    {
        yield return new WaitForSeconds(0.065f);
    }

    public void GoBack()
    {
        GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_Popup_Disappear") as AudioClip;
        GetComponent<AudioSource>().Play();

        // Only these two modes change scene; in any other mode only the sound plays.
        if (GameData.m_mode == Secret.GameMode.Infinite)
            Application.LoadLevel("MainScene");
        else if (GameData.m_mode == Secret.GameMode.Progression)
            Application.LoadLevel("MapScene");


    }
    #endregion
    void Update()
    {
        // This runs every frame, so a change to the sound setting elsewhere takes effect next
        // frame by enabling or disabling the whole AudioSource.
        if (GameData.isSoundOn)
        {
            GetComponent<AudioSource>().enabled = true;
        }
        else
        {
            GetComponent<AudioSource>().enabled = false;
        }
        // Escape closes the topmost open dialog: the exit dialog first, then the menu's language
        // dialog. With neither open, it opens the exit dialog, so repeated presses toggle it.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (m_exitDlg.gameObject.activeSelf)
            {
                OnClickExitCloseBtn();
            }
            else if (m_menuPanel.GetComponent<MenuPanelController>().m_LangDlg.activeSelf)
            {
                m_menuPanel.GetComponent<MenuPanelController>().m_LangDlg.GetComponent<LangSelDlg>().OnClose();
            }
            else
            {
                OnClickCloseButton();
            }
            return;
        }
    }
    public void OnClickOptionButton()
    {
        GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_SideBar_Open") as AudioClip;
        GetComponent<AudioSource>().Play();

        // Deactivating before activating makes Unity fire OnDisable and OnEnable on the panel even
        // when it is already open, so its enable-time setup runs again.
        m_menuPanel.gameObject.SetActive(false);
        m_menuPanel.gameObject.SetActive(true);
    }
    public void Retry()
    {
        GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_Click") as AudioClip;
        GetComponent<AudioSource>().Play();
        // Reloading the scene runs Awake again, so a new random category is drawn.
        Application.LoadLevel("MultiGameScene");
    }

    /// <summary>
    /// Waits one second, fills and shows the first result dialog, then waits ten more seconds and
    /// shows the second dialog unless hasRequested was set in the meantime. The score line lists
    /// wins then losses, e.g. 3 - 1.
    /// </summary>
    IEnumerator CompletePopup()
    {
        yield return new WaitForSeconds(1f);

        var text = m_completeDlg.transform.Find("Text");

        if (m_isWin)
            text.GetComponent<Text>().text = LanguageHandler.language.you_won;
        else
            text.GetComponent<Text>().text = LanguageHandler.language.you_lose;

        m_completeDlg.transform.Find("You").Find("Text").GetComponent<Text>().text = LanguageHandler.language.you;
        m_completeDlg.transform.Find("Guest").Find("Text").GetComponent<Text>().text = LanguageHandler.language.guest;
        m_completeDlg.transform.Find("Score").GetComponent<Text>().text = GameData.winNum + " - " + GameData.loseNum;
        m_completeDlg.transform.Find("Button1").GetChild(0).GetComponent<Text>().text = LanguageHandler.language.rematch;
        m_completeDlg.transform.Find("Button2").GetChild(0).GetComponent<Text>().text = LanguageHandler.language.find_new_opp;
        m_completeDlg.SetActive(true);
        // This is cleared only after the dialog appears, so a rematch click made before that point
        // does not stop the follow-up dialog.
        hasRequested = false;
        yield return new WaitForSeconds(10f);
        if (!hasRequested)
        {
            CompletePopup2();
        }
    }


    /// <summary>
    /// Stops CompletePopup from showing the second dialog. Two seconds later delay shows the
    /// acceptance text, and delay2 reloads the scene one second after that, three seconds in all.
    /// </summary>
    public void OnClickRematch()
    {
        hasRequested = true;
        StartCoroutine(delay(2f));
    }


    IEnumerator delay(float time)
    {
        yield return new WaitForSeconds(time);
        // The first dialog needs a child named req with a Text component.
        m_completeDlg.transform.Find("req").GetComponent<Text>().text = LanguageHandler.language.rematch_accepted;
        StartCoroutine(delay2());
    }

    IEnumerator delay2()
    {
        yield return new WaitForSeconds(1f);
        Application.LoadLevel("MultiGameScene");
    }

    IEnumerator delay3()
    {
        yield return new WaitForSeconds(0.17f);
    }
    /// <summary>
    /// Replaces the first dialog with the second, whose message puts the guest label on one line
    /// and the rematch request on the next, with accept and decline buttons.
    /// </summary>
    void CompletePopup2()
    {
        m_completeDlg.SetActive(false);

        var text = m_completeDlg2.transform.Find("Text");

        if (m_isWin)
            text.GetComponent<Text>().text = LanguageHandler.language.you_won;
        else
            text.GetComponent<Text>().text = LanguageHandler.language.you_lose;

        m_completeDlg2.transform.Find("You").Find("Text").GetComponent<Text>().text = LanguageHandler.language.you;
        m_completeDlg2.transform.Find("Guest").Find("Text").GetComponent<Text>().text = LanguageHandler.language.guest;
        m_completeDlg2.transform.Find("Score").GetComponent<Text>().text = GameData.winNum + " - " + GameData.loseNum;
        m_completeDlg2.transform.Find("Msg").GetComponent<Text>().text = LanguageHandler.language.guest + "\n"
            + LanguageHandler.language.request_rematch;
        m_completeDlg2.transform.Find("Button1").GetChild(0).GetComponent<Text>().text = LanguageHandler.language.accept;
        m_completeDlg2.transform.Find("Button2").GetChild(0).GetComponent<Text>().text = LanguageHandler.language.decline;
        m_completeDlg2.SetActive(true);
    }

    /// <summary>
    /// Hides both earlier dialogs before showing the third, so it works whichever of them is open.
    /// </summary>
    public void CompletePopup3()
    {
        m_completeDlg.SetActive(false);
        m_completeDlg2.SetActive(false);

        var text = m_completeDlg3.transform.Find("Text");

        if (m_isWin)
            text.GetComponent<Text>().text = LanguageHandler.language.you_won;
        else
            text.GetComponent<Text>().text = LanguageHandler.language.you_lose;

        m_completeDlg3.transform.Find("You").Find("Text").GetComponent<Text>().text = LanguageHandler.language.you;
        m_completeDlg3.transform.Find("Guest").Find("Text").GetComponent<Text>().text = LanguageHandler.language.guest;
        m_completeDlg3.transform.Find("Score").GetComponent<Text>().text = GameData.winNum + " - " + GameData.loseNum;
        m_completeDlg3.transform.Find("Msg").GetComponent<Text>().text = LanguageHandler.language.canceled_the_rematch_request;
        m_completeDlg3.transform.Find("Button1").GetChild(0).GetComponent<Text>().text = LanguageHandler.language.find_new_opp;
        m_completeDlg3.transform.Find("Button2").GetChild(0).GetComponent<Text>().text = LanguageHandler.language.share_your_win;
        m_completeDlg3.SetActive(true);
    }


    public void OnClickExitCloseBtn()
    {
        m_exitDlg.SetActive(false);
    }

    /// <summary>
    /// Leaves for MainScene directly, without the sound that GoBack plays.
    /// </summary>
    public void OnClickExitBtn()
    {
        Application.LoadLevel("MainScene");
    }
    /// <summary>
    /// Clears the matched flag and hides all three result dialogs before showing the opponent
    /// search dialog.
    /// </summary>
    public void OnClickFindNewOppBtn()
    {
        GameData.hasMatched = false;
        m_completeDlg.SetActive(false);
        m_completeDlg2.SetActive(false);
        m_completeDlg3.SetActive(false);
        m_findOppDlg.SetActive(true);
    }

    public void OnClickRetBtn()
    {
        Application.LoadLevel("MainScene");
    }

    private string GetString(int timeVal)
    {
        if (timeVal >= 3600)
        {
            return timeVal / 3600 + ":" + (timeVal % 3600) / 60 / 10 + (timeVal % 3600) / 60 % 10 +
                ":" + (timeVal % 60) / 10 + (timeVal % 60) % 10;
        }

        if (timeVal >= 60)
        {
            return timeVal / 60 + ":" + (timeVal % 60) / 10 + (timeVal % 60) % 10;
        }

        return (timeVal % 60) / 10 + "" + (timeVal % 60) % 10;
    }
}
