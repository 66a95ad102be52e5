/*
 * Runs the puzzle scene's interface around the board. Awake builds the word arrangement for the
 * selected category. Start hides every popup, fills their texts from the active language, sets the
 * starting clock value and starts ClockTimer. The clock counts up in Infinite mode and down in
 * Progression mode; in Progression, reaching zero opens the reward-timer video offer, which leads
 * either to the times-up panel or to a fresh 30-second countdown. CompletePopup stores
 * completions, best times or level progress in GameData and saves them, then usually passes
 * through the rate-my-app popup before the matching completion panel appears. Update applies the
 * sound and timer settings every frame and routes the Escape key to whichever dialog is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using Secret;

[System.Serializable]
public class GameSceneController : MonoBehaviour
{
	/// <summary>
	/// Start and CompletePopup reach texts inside these panels by child index, so reordering a
	/// panel's children in the hierarchy puts texts on the wrong elements.
	/// </summary>
	[Header ("Panel Setting")]
	[SerializeField] Transform m_menuPanel;
	[SerializeField] Transform m_exitPanel;
    [SerializeField] Transform m_timesUpPanel;
    [SerializeField] Transform m_infiniteCompletePanel;
    [SerializeField] Transform m_progressionLevelCompletePanel;
    [SerializeField] Transform m_progressionCompletePanel;
    [SerializeField] Transform m_RewardTimerVideoPanel;
    [SerializeField] Transform m_RewardTimerCompletePanel;
    [SerializeField] Transform m_RewardVideohintPanel;
    [SerializeField] Transform m_RewardVideohintCompletePanel;
    [SerializeField] Transform m_RateMyAppPanel;

    [Header ("Timer")]
    [SerializeField] Transform m_text_for_timer;
    [SerializeField] Transform m_clock;

    [Header("")]
	public Transform m_progressImage;
	public Transform m_cursorPos;
	public Transform m_progressVal;
	public GameObject m_tutoImg;
	public GameObject m_menudialog;

    /// <summary>
    /// Whole seconds. It counts up from 0 in Infinite mode and down from 230 - 5 * level index in
    /// Progression, and is set to 30 after a timer reward.
    /// </summary>
    int m_timer;
    /// <summary>
    /// Filled in Start and searched by getWaterMarkSprite, so it is empty until Start has run.
    /// </summary>
    Sprite [] sprite_data;
    public int RewardType;
    /// <summary>
    /// Its HintUpdate is called after each rewarded increase of GameData.hintCount.
    /// </summary>
    public BoardManager boardmanager;


	/// <summary>
	/// The word list is looked up under the current category's "category" value; the as cast yields
	/// null when that entry is not a List&lt;object&gt;.
	/// </summary>
	void Awake ()
    {
        //Create Word Arrangement
        List<object> wordList = GameData.m_dictForWords [GameData.m_catagories [GameData.m_currentCatagoryIndex] ["category"].ToString()] as List<object>;
		WordPlaceModule.Initialize (wordList);
    }

	void Start ()
    {
        sprite_data = Resources.LoadAll<Sprite>("Catagory_Icon");
        //Initialized UI Panels
		m_menuPanel.gameObject.SetActive (false);
		m_exitPanel.gameObject.SetActive (false);
        m_timesUpPanel.gameObject.SetActive (false);
        m_infiniteCompletePanel.gameObject.SetActive (false);
        m_progressionLevelCompletePanel.gameObject.SetActive (false);
        m_progressionCompletePanel.gameObject.SetActive (false);
        m_RewardTimerVideoPanel.gameObject.SetActive (false);
        m_RewardTimerCompletePanel.gameObject.SetActive (false);
        m_RewardVideohintPanel.gameObject.SetActive (false);
        m_RewardVideohintCompletePanel.gameObject.SetActive (false);
        m_RateMyAppPanel.gameObject.SetActive (false);

		//Init each Popup
		m_timesUpPanel.GetChild (0).GetChild (0).GetComponent<Text> ().text = LanguageHandler.language.timeup;
		m_timesUpPanel.GetChild (0).GetChild (2).GetComponent<Text> ().text = LanguageHandler.language.out_of_time;
		m_timesUpPanel.GetChild (0).GetChild (3).GetChild (0).GetComponent<Text> ().text = LanguageHandler.language.try_again;
		m_timesUpPanel.GetChild (0).GetChild (4).GetChild (0).GetComponent<Text> ().text = LanguageHandler.language.exit;

        //Infinite Complete Popup init
        if (GameData.m_mode == GameMode.Infinite){
            m_infiniteCompletePanel.GetChild (0).GetChild (1).GetComponent<Text> ().text = GameData.m_catagories [GameData.m_currentCatagoryIndex] ["displayName"].ToString()+ "\n" + LanguageHandler.language.complete;
            m_infiniteCompletePanel.GetChild (0).GetChild (3).GetChild (0).GetComponent<Text> ().text = LanguageHandler.language.play_again;
            m_infiniteCompletePanel.GetChild (0).GetChild (4).GetChild (0).GetComponent<Text> ().text = LanguageHandler.language.return_lobby;
			m_infiniteCompletePanel.GetChild (0).GetChild (5).GetChild (0).GetComponent<Text> ().text = LanguageHandler.language.challenge_friend;

            Transform gridInPanel = m_infiniteCompletePanel.GetChild(0).Find("Grid");
			gridInPanel.GetChild (0).GetComponent<Text> ().text = LanguageHandler.language.difficulty;
			gridInPanel.GetChild (1).GetComponent<Text> ().text = LanguageHandler.language.your_time;
			gridInPanel.GetChild (2).GetComponent<Text> ().text = LanguageHandler.language.best_time;
			// Any difficulty other than Easy or Medium shows the hard label.
			gridInPanel.GetChild (3).GetComponent<Text> ().text = (GameData.m_diff == Difficulty.Easy) ? LanguageHandler.language.easy : (GameData.m_diff == Difficulty.Medium) ? LanguageHandler.language.medium : LanguageHandler.language.hard;
        }
        else{
            // The stage number shown is 1-based, so level index 0 reads as stage 1.
            m_progressionLevelCompletePanel.GetChild (0).GetChild (1).GetComponent<Text> ().text = LanguageHandler.language.stage + " " + (GameData.m_levelIndex + 1) + "\n" + LanguageHandler.language.complete;
			m_progressionLevelCompletePanel.GetChild (0).GetChild (4).GetChild (0).GetComponent<Text> ().text = LanguageHandler.language.next_stage;
			m_progressionLevelCompletePanel.GetChild (0).GetChild (5).GetChild (0).GetComponent<Text> ().text = LanguageHandler.language.exit;

			m_progressionCompletePanel.GetChild (0).GetChild (3).GetComponent<Text> ().text = LanguageHandler.language.congratulations;
            m_progressionCompletePanel.GetChild (0).GetChild (4).GetComponent<Text> ().text = GameData.m_catagories [GameData.m_currentCatagoryIndex] ["displayName"] + " " + LanguageHandler.language.progression_complete;
            m_progressionCompletePanel.GetChild (0).GetChild (5).GetChild (0).GetComponent<Text> ().text = LanguageHandler.language.share_menu;
			m_progressionCompletePanel.GetChild (0).GetChild (6).GetChild (0).GetComponent<Text> ().text = LanguageHandler.language.return_lobby;
        }
        // In any other mode m_timer keeps its default of 0.
        if (GameData.m_mode == GameMode.Infinite){
            m_timer = 0;
        }else if(GameData.m_mode == GameMode.Progression){
            // Each level takes 5 seconds off: index 0 gets 230, index 10 gets 180 and index 29
            // gets 85.
            m_timer = 230-5*GameData.m_levelIndex;
        }
        transform.GetComponent<AudioSource> ().clip = Resources.Load ("sounds/WS_StartPuzzle") as AudioClip;
        transform.GetComponent<AudioSource> ().Play ();

        // This replaces the inspector value with a lookup by name; GameObject.Find returns only
        // active objects, so TutoImg must be active when the scene starts.
        m_tutoImg = GameObject.Find ("TutoImg");
		m_tutoImg.transform.GetChild (0).GetComponent<Text> ().text = LanguageHandler.language.finish_before_timeout;

        if(GameData.m_mode == GameMode.Progression){
            // Once tuto[0] is set the tutorial image is hidden at once. DisappearTuto sets and
            // saves the flag before its 8-second wait, so leaving the scene early still counts it
            // as shown.
            if(GameData.tuto[0]){
                m_tutoImg.gameObject.SetActive(false);
            }else{
                StartCoroutine(DisappearTuto());
            }
        }else{
            m_tutoImg.SetActive(false);
        }
        // Started by name. The countdown loop ends with break, and RewardCompleteCloseBtn starts
        // it again.
        StartCoroutine ("ClockTimer");
		
		AdmobController.instance.ShowBanner();
    }

	/// <summary>
	/// Appends ".png" to each loaded sprite's name before comparing, so a sprite named "icon"
	/// matches the argument "icon.png". Returns the first match, or null if none matches.
	/// </summary>
	public Sprite getWaterMarkSprite(string name)
	{
		for (int i = 0; i < sprite_data.Length; i++)
		{
			string sprite_name = sprite_data[i].name + ".png";
			if (sprite_name == name)
			{
				return sprite_data[i];
			}
		}
		return null;
	}

	/// <summary>
	/// The close button does not leave the scene; it only opens the exit confirmation with the
	/// popup sound.
	/// </summary>
	public void OnClickCloseButton(){
		transform.GetComponent<AudioSource> ().clip = Resources.Load ("sounds/WS_Popup_Appear") as AudioClip;
		transform.GetComponent<AudioSource> ().Play ();
        m_exitPanel.gameObject.SetActive (true);
    }

    public void OnClickExitDlgCloseBtn(){
		m_exitPanel.gameObject.SetActive (false);
    }

    /// <summary>
    /// The panel is hidden in FoldExitPanelPlay 0.065 s later rather than here, giving the
    /// ExitZoomIn animation that time to start.
    /// </summary>
    public void FoldExitPanel()
    {
		transform.GetComponent<AudioSource> ().clip = Resources.Load ("sounds/WS_Popup_Disappear") as AudioClip;
		transform.GetComponent<AudioSource> ().Play ();
		m_exitPanel.GetChild(0).GetComponent<Animator> ().Play ("ExitZoomIn");
        StartCoroutine("FoldExitPanelPlay");
    }

    IEnumerator FoldExitPanelPlay()
    {
        yield return new WaitForSeconds(0.065f);
		m_exitPanel.gameObject.SetActive (false);
    }

	IEnumerator DisappearTuto(){
        GameData.tuto[0] = true;
		GameData.WriteSaveData ();
        yield return new WaitForSeconds(8f);
        m_tutoImg.gameObject.SetActive(false);
	}

	public void GoBack(){
		// The interstitial flag on AdmobController is set before the scene changes. Infinite
		// returns to MainScene and Progression to MapScene; any other mode loads nothing.
		AdmobController.instance.IsshowInterstitial = true;
        transform.GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_Popup_Disappear") as AudioClip;
        transform.GetComponent<AudioSource>().Play();
        if (GameData.m_mode == GameMode.Infinite){
            Application.LoadLevel("MainScene");
        }else if (GameData.m_mode == GameMode.Progression){
            Application.LoadLevel("MapScene");
        }
	}

	public void OnNextButton(){
		transform.GetComponent<AudioSource> ().clip = Resources.Load ("sounds/WS_Popup_Disappear") as AudioClip;
		transform.GetComponent<AudioSource> ().Play ();
		m_progressionLevelCompletePanel.gameObject.SetActive(false);
        // The index is raised before the reload so that the new scene's Start computes the timer
        // and titles for the next level.
        GameData.m_levelIndex++;
        Application.LoadLevel("GameScene");
	}

	public void Retry(){
		transform.GetComponent<AudioSource> ().clip = Resources.Load ("sounds/WS_Click") as AudioClip;
		transform.GetComponent<AudioSource> ().Play ();
        m_timesUpPanel.gameObject.SetActive(false);
        // Reloads with the same level index, so the timer restarts at that level's full value.
        Application.LoadLevel("GameScene");
	}

	IEnumerator CompletePopup(){
        // A 1-second pause before the completion sound and popup.
        yield return new WaitForSeconds(1f);

        if (GameData.m_mode == GameMode.Infinite)
        {
			transform.GetComponent<AudioSource> ().clip = Resources.Load ("sounds/WS_PuzzleComplete") as AudioClip;
			transform.GetComponent<AudioSource> ().Play ();

            RateMyAppPopupOpen();

            // Counters are indexed by category, then by the difficulty's integer value.
            GameData.completions[GameData.m_currentCatagoryIndex][(int)GameData.m_diff] ++;
            // -1 marks a category and difficulty with no best time yet.
            if (GameData.bestTime [GameData.m_currentCatagoryIndex] [(int)GameData.m_diff] == -1) {
                GameData.bestTime [GameData.m_currentCatagoryIndex] [(int)GameData.m_diff] = --m_timer;
			} else {
                // The count-up clock has already ticked once more by the time this runs, so
                // m_timer is decremented before it is compared here or stored above.
                if (GameData.bestTime [GameData.m_currentCatagoryIndex] [(int)GameData.m_diff] > --m_timer) {
                    GameData.bestTime [GameData.m_currentCatagoryIndex] [(int)GameData.m_diff] = m_timer;
                }
            }
			// Both branches decrement m_timer exactly once, so this cell shows the adjusted time.
			// With m_timer 91 it becomes 90: a best time of 95 is replaced by 90, while a best of
			// 85 stays.
			m_infiniteCompletePanel.GetChild (0).Find("Grid").GetChild (4).GetComponent<Text> ().text = GetString (m_timer);
			m_infiniteCompletePanel.GetChild (0).Find("Grid").GetChild (5).GetComponent<Text> ().text = GetString (GameData.bestTime [GameData.m_currentCatagoryIndex] [(int)GameData.m_diff]);

			// The category's "waterMark" value must include the ".png" that getWaterMarkSprite
			// appends; otherwise the image gets a null sprite.
			m_infiniteCompletePanel.GetChild(0).Find("WaterMark").GetComponent<Image>().sprite = getWaterMarkSprite(GameData.m_catagories[GameData.m_currentCatagoryIndex]["waterMark"].ToString());
			GameData.WriteSaveData();

        }
        else
        {
			transform.GetComponent<AudioSource> ().clip = Resources.Load ("sounds/WS_LevelUp") as AudioClip;
			transform.GetComponent<AudioSource> ().Play ();
            // Level indexes 0 to 28 show the level-complete panel; index 29, the thirtieth stage,
            // shows the final progression panel, matching the divisor 30 below.
            if (GameData.m_levelIndex < 29)
            {
                // The level-complete panel itself is opened through RateMyAppPopupClose. The final
                // panel below is activated directly and skips the rate popup.
                RateMyAppPopupOpen();
                m_progressionLevelCompletePanel.GetChild(0).Find("WaterMark").GetComponent<Image>().sprite = getWaterMarkSprite(GameData.m_catagories[GameData.m_currentCatagoryIndex]["waterMark"].ToString());

                // Uses the stored currentLevel, read before the update below, not m_levelIndex.
                // With currentLevel 9 the value is 10/30 ≈ 0.333, so the cursor x is 0.333 * 387 -
                // 193.5 ≈ -64.5. The bar spans -193.5 to 193.5.
                float progressVal = (GameData.currentLevel[GameData.m_currentCatagoryIndex] + 1)/30.0f;
                m_progressImage.GetComponent<Image>().fillAmount = progressVal;
                m_cursorPos.localPosition = new Vector3(progressVal * 387f - 193.5f, 34f,0f);

                // The cast truncates, so 0.333 gives "33%".
                string strForPercent = Convert.ToString((int)(progressVal * 100));
                m_progressVal.GetComponent<Text>().text = strForPercent + "%";
                // The category title is looked up in the language's categories table by the
                // category's "category" key.
                m_progressionLevelCompletePanel.GetChild(0).GetChild(2).GetComponent<Text>().text = LanguageHandler.language.categories[GameData.m_catagories[GameData.m_currentCatagoryIndex]["category"].ToString()] + " " +
                    LanguageHandler.language.stage + " " + (GameData.m_levelIndex + 1);
            }
            else{
                m_progressionCompletePanel.gameObject.SetActive(true);
				m_progressionCompletePanel.GetChild (0).Find("WaterMark").GetComponent<Image>().sprite = getWaterMarkSprite(GameData.m_catagories[GameData.m_currentCatagoryIndex]["waterMark"].ToString());

            }

            // Always assigned m_levelIndex + 1, with no comparison: finishing index 4 stores 5.
            GameData.currentLevel[GameData.m_currentCatagoryIndex] = GameData.m_levelIndex + 1;
            GameData.WriteSaveData();
        }
    }

    IEnumerator ClockTimer()
    {
        // In Infinite mode the loop never ends on its own; in Progression it stops only through
        // the break below.
        while (true){
            if (GameData.m_mode == GameMode.Infinite)
            {
                m_timer ++;
                if (GameData.isTimerOn) {
                    m_text_for_timer.GetComponent<Text> ().text = GetString (m_timer);
                }
            }
            else {
                // Displays the value first, then decrements it. With 1 left it shows "01" and
                // continues; on the next tick it shows "00", m_timer becomes -1, and the reward
                // offer opens.
                m_text_for_timer.GetComponent<Text>().text = GetString(m_timer--);
                if(m_timer == -1){
					m_text_for_timer.GetComponent<Text> ().color = Color.red;
                    m_RewardTimerVideoPanel.gameObject.SetActive(true);
                    break;
                }else{
					m_text_for_timer.GetComponent<Text> ().color = Color.white;
                }
            }
            // WaitForSeconds runs on scaled time, so the clock follows Time.timeScale.
            yield return new WaitForSeconds(1);
        }
    }
    
    //For ESC
    void Update()
    {
		// Disabling the AudioSource mutes every sound this controller plays while
		// GameData.isSoundOn is false.
		if (GameData.isSoundOn) {
			transform.GetComponent<AudioSource> ().enabled = true;
		} else {
			transform.GetComponent<AudioSource> ().enabled = false;
		}

        // Only Infinite mode hides the timer; in Progression it stays as laid out in the scene.
        if (GameData.m_mode == GameMode.Infinite){
            if (GameData.isTimerOn) {
                m_text_for_timer.gameObject.SetActive(true);
                m_clock.gameObject.SetActive(true);
            }else{
                m_text_for_timer.gameObject.SetActive(false);
                m_clock.gameObject.SetActive(false);
            }
        }

        // Escape is handled by priority: an open exit dialog closes, the times-up panel leads
        // back, an open language dialog closes, and otherwise the exit dialog opens. m_menuPanel
        // must carry a MenuPanelController.
        if (Input.GetKeyDown (KeyCode.Escape))
        {
            if (m_exitPanel.gameObject.activeSelf) { 
                OnClickExitDlgCloseBtn ();
            } else if (m_timesUpPanel.gameObject.activeSelf) { 
                GoBack ();
            } else if (m_menuPanel.GetComponent<MenuPanelController> ().m_LangDlg.activeSelf) {
                m_menuPanel.GetComponent<MenuPanelController> ().m_LangDlg.GetComponent<LangSelDlg> ().OnClose ();
            } else {
                OnClickCloseButton ();
            }
        }

    }

	public void OnClickOptionButton(){
		transform.GetComponent<AudioSource> ().clip = Resources.Load ("sounds/WS_SideBar_Open") as AudioClip;
		transform.GetComponent<AudioSource> ().Play ();
        // Opens m_menudialog, not m_menuPanel.
        m_menudialog.SetActive(true);
    }

    /// <summary>
    /// Under 60 seconds it gives two digits, under 3600 "M:SS", and above that "H:MM:SS". So 7
    /// gives "07", 75 gives "1:15" and 3725 gives "1:02:05".
    /// </summary>
    string GetString(int timeVal)
    {
        if (timeVal >= 3600){
            return (timeVal/3600)+":"+(((timeVal%3600)/60)/10)+(((timeVal % 3600) / 60) % 10)+":"+(((timeVal%60)/10))+(((timeVal % 60) % 10));
        }else if (timeVal >= 60){
            return (timeVal / 60)+":"+((timeVal%60)/10)+((timeVal%60)%10);
        }else{
            return ((timeVal % 60) / 10).ToString() + ((timeVal % 60) % 10); 
        }
    }

	public void WatchTimerVideoBtn(){
		// Code 0 is set for a timer video, 1 for a hint video and 2 for a further hint video, in
		// each case before RewardVideoAd is called.
		AdmobController.instance.RewardType = 0;
		AdmobController.instance.RewardVideoAd ();
	}

	/// <summary>
	/// Declining the timer video ends the level on the times-up panel.
	/// </summary>
	public void RewardCloseBtn(){
		m_timesUpPanel.gameObject.SetActive (true);
		m_RewardTimerVideoPanel.gameObject.SetActive (false);
	}

	public void RewardCompletePopupOpen(){
		m_RewardTimerVideoPanel.gameObject.SetActive (false);
		m_RewardTimerCompletePanel.gameObject.SetActive (true);
	}

	public void RewardCompleteCloseBtn(){
		// Grants 30 more seconds. ClockTimer has already exited through break, so it must be
		// started again; its first tick shows "30" in white.
		m_timer = 30;
		m_RewardTimerCompletePanel.gameObject.SetActive (false);
		StartCoroutine ("ClockTimer");
	}

    public void RewardVideoHintPopupOpen(){
        m_RewardVideohintPanel.gameObject.SetActive (true);
    }

	public void WatchHintVideoBtn(){
		AdmobController.instance.RewardType = 1;
		AdmobController.instance.RewardVideoAd ();
	}

	public void RewardVideoHintCloseBtn(){
		m_RewardVideohintPanel.gameObject.SetActive (false);
	}

	/// <summary>
	/// Hides the offer, adds one hint, refreshes the board's hint display, then offers another
	/// video through the hint-complete popup.
	/// </summary>
	public void RewardVideoHintPopupClose(){
		m_RewardVideohintPanel.gameObject.SetActive (false);
        GameData.hintCount++;
        boardmanager.HintUpdate();
        RewardHintVideoCompletePopupOpen();
	}

    public void RewardHintVideoCompletePopupOpen(){
        m_RewardVideohintCompletePanel.gameObject.SetActive(true);
    }

    public void RewardHintVideoCompleteAnotherVideoBtn(){
        AdmobController.instance.RewardType = 2;
        print("Reward Type : " + AdmobController.instance.RewardType);
        AdmobController.instance.RewardVideoAd();
    }

    public void RewardHintVideoCompleteCloseBtn(){
        m_RewardVideohintCompletePanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Grants the same hint as RewardVideoHintPopupClose, but closes the completion popup instead
    /// of reopening it.
    /// </summary>
    public void RewardHintVideoCompletePopupClose(){
        GameData.hintCount++;
        boardmanager.HintUpdate();
        m_RewardVideohintCompletePanel.gameObject.SetActive(false);
    }

    public void RateMyAppPopupOpen(){
        // When the app is already rated, the completion panel opens at once; otherwise it waits
        // until RateMyApp or RateMyAppLater closes the popup.
        if(!RateController.instance.IsRated){
			m_RateMyAppPanel.gameObject.SetActive(true);
        }else{
            RateMyAppPopupClose();
        }
    }

    public void RateMyAppPopupClose(){
        m_RateMyAppPanel.gameObject.SetActive(false);
        // The completion panel is chosen by mode only, so in Progression this always opens the
        // level-complete panel.
        if(GameData.m_mode == GameMode.Infinite){
            m_infiniteCompletePanel.gameObject.SetActive(true);
        }else{
            m_progressionLevelCompletePanel.gameObject.SetActive(true);
        }
    }

    public void RateMyApp(){
        RateController.instance.RateUs();
        RateMyAppPopupClose();
    }

    public void RateMyAppLater(){
        RateMyAppPopupClose();
    }

}
