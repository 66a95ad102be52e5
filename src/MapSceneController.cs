/*
 * Builds the level map for the selected category from GameData: the title, a completion
 * percentage, the category icon and 30 level buttons marked as done, current or locked. Start
 * fills the UI once and stores `percent`, which Update then uses to fill the progress bar over the
 * first 20 frames; Update also keeps the AudioSource in step with GameData.isSoundOn and handles
 * Escape. Start must load `sprite_data` before the icon and watermark lookups run. The level
 * buttons and the play button set GameData.m_levelIndex before loading GameScene, and closing
 * resets the category index before loading MainScene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class MapSceneController : MonoBehaviour 
{
	public Transform m_mapPanel;
	public GameObject m_menuPanel,m_menudialog;
	public Transform m_progressionCompletePanel;
	public GameObject progress,icon,perVal;
	/// <summary>
	/// Frames spent so far on the progress-bar fill; Update stops at 20.
	/// </summary>
	private int cnt;
    /// <summary>
    /// Completed fraction of the 30 levels, from 0 to 1, set once in Start.
    /// </summary>
    private float percent;
    /// <summary>
    /// Filled in Start from Resources "Catagory_Icon"; the two sprite lookups search this array.
    /// </summary>
    private Sprite[] sprite_data;

	/// <summary>
	/// Only the button whose number equals the category's current level starts a game; clicks on
	/// any other button do nothing.
	/// </summary>
	public void OnClick(int num)
	{
		if (GameData.currentLevel [GameData.m_currentCatagoryIndex] == num)  
        {
            AdmobController.instance.IsshowInterstitial=true;
			GameData.m_levelIndex = num;
			Application.LoadLevel("GameScene");
		}
	}

    public Transform m_playBtn;
    public void OnClickPlayBtn()
    {
        // Always starts the current level, and unlike OnClick does not set the interstitial flag.
        GameData.m_levelIndex = GameData.currentLevel[GameData.m_currentCatagoryIndex];
        Application.LoadLevel("GameScene");
    }

	public void OnClickCloseButton(){
        GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_Click") as AudioClip;
        GetComponent<AudioSource>().Play();
		// -1 clears the category selection before the scene changes.
		GameData.m_currentCatagoryIndex = -1;
		Application.LoadLevel ("MainScene");
	}
		
	public Sprite maplock_sprite,mapSimple_sprite,mapCurrent_sprite;

	void Start () {
		m_menuPanel.SetActive (false);
        sprite_data = Resources.LoadAll<Sprite>("Catagory_Icon");
		m_mapPanel.Find ("Image_Middle").Find ("Text_Title").GetComponent<Text> ().text = GameData.m_catagories[GameData.m_currentCatagoryIndex]["displayName"].ToString();

        cnt = 0;
        m_playBtn.GetChild(0).GetComponent<Text>().text = LanguageHandler.language.play;
        percent=getPercentage();
        // The cast truncates, so a percent of 0.4 gives "40%".
        string text=System.Convert.ToString((int)(percent*100))+"%";
        perVal.GetComponent<Text>().text=text;
        icon.GetComponent<Image>().sprite=getIconSprite(GameData.m_catagories[GameData.m_currentCatagoryIndex]["icon"].ToString());
		Transform t_scrollingParent = m_mapPanel.Find ("Panel").Find ("Panel_Scroll").Find("Scrolling_Content");
		// Level i, counted from 0, uses child i + 3 of the scroll content. Levels below the
		// current one get the plain sprite and their number. The current level is enlarged to
		// 172x172 with a white number, and the play button is placed 115 units below it. Later
		// levels get the lock sprite and no number.
		for (int i = 0; i < 30; i++) {
            if (GameData.currentLevel[GameData.m_currentCatagoryIndex] > i)
            {
			    t_scrollingParent.GetChild (i + 3).GetComponent<Image> ().sprite = mapSimple_sprite;
			    t_scrollingParent.GetChild (i + 3).GetChild (0).GetComponent<Text> ().text = (i+1).ToString ();
            }
            else
                if (GameData.currentLevel[GameData.m_currentCatagoryIndex] == i)
                {
                    t_scrollingParent.GetChild(i + 3).GetComponent<Image>().sprite = mapCurrent_sprite;
                    t_scrollingParent.GetChild(i + 3).GetComponent<RectTransform>().sizeDelta=new Vector2(172f,172f);
                    t_scrollingParent.GetChild(i + 3).GetChild(0).GetComponent<Text>().text = (i + 1).ToString();
                    t_scrollingParent.GetChild(i + 3).GetChild(0).GetComponent<Text>().color=Color.white;
                    Vector3 p=t_scrollingParent.GetChild(i + 3).localPosition;
                    m_playBtn.localPosition=new Vector3(p.x,p.y-115,p.z);
                    
                }
                else
                {
                    t_scrollingParent.GetChild(i + 3).GetComponent<Image>().sprite = maplock_sprite;
                }

				
		}

        // A current level of 30 means every button was drawn as completed, so the completion panel
        // is filled from the category's data.
        if (GameData.currentLevel[GameData.m_currentCatagoryIndex] == 30)
        {
            m_progressionCompletePanel.gameObject.SetActive(true);
            m_progressionCompletePanel.GetChild(0).GetChild(3).GetComponent<Text>().text = LanguageHandler.language.congratulations;
            m_progressionCompletePanel.GetChild(0).GetChild(4).GetComponent<Text>().text = GameData.m_catagories[GameData.m_currentCatagoryIndex]["displayName"] + " " + LanguageHandler.language.progression_complete;
            m_progressionCompletePanel.GetChild(0).GetChild(5).GetChild(0).GetComponent<Text>().text = LanguageHandler.language.share_menu;
            m_progressionCompletePanel.GetChild(0).GetChild(6).GetChild(0).GetComponent<Text>().text = LanguageHandler.language.return_lobby;
            m_progressionCompletePanel.GetChild(0).GetChild(0).GetComponent<Image>().sprite=getWaterMarkSprite(GameData.m_catagories[GameData.m_currentCatagoryIndex]["waterMark"].ToString());
        }

        if (AdmobController.instance.IsshowInterstitial)
        {
            AdmobController.instance.ShowInterstitialAd();
        }
        AdmobController.instance.ShowBanner();
	}

    public void OnClickCompleteDlgCloseBtn()
    {
        GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_Popup_Disappear") as AudioClip;
        GetComponent<AudioSource>().Play();
        m_progressionCompletePanel.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Linear search for an exact name match; returns null when nothing matches.
    /// </summary>
    public Sprite getWaterMarkSprite(string name){
        for (int i = 0; i < sprite_data.Length; i++)
        {
          if(sprite_data[i].name==name)
            {
                return sprite_data[i];
            }
        }
        return null;
    }

	void Update(){
        if (cnt < 20)
        {
            // Steps from percent/20 up to percent. With percent 0.5, the first frame gives 0.025
            // and frame 20 gives 0.5.
            progress.GetComponent<Image>().fillAmount = (percent * (cnt + 1)) / 20;
            cnt++;
        }

        // This runs every frame, so a sound setting changed in the options dialog applies here at
        // once.
        if (GameData.isSoundOn)
        {
            gameObject.GetComponent<AudioSource>().enabled = true;
        }
        else
            gameObject.GetComponent<AudioSource>().enabled = false;


        if(Input.GetKeyDown(KeyCode.Escape))
		{
           // One key press closes the language dialog, else the complete panel, else the scene.
           if(m_menuPanel.GetComponent<MenuPanelController>().m_LangDlg.activeSelf)
                m_menuPanel.GetComponent<MenuPanelController>().m_LangDlg.GetComponent<LangSelDlg>().OnClose();
            else if (m_progressionCompletePanel.gameObject.activeSelf)
            {
                OnClickCompleteDlgCloseBtn();
            }   
            else
                OnClickCloseButton();

        }

	}

    public Sprite getIconSprite(string name)
    {
        Debug.Log("chk=>"+name);
        for (int i = 0; i < sprite_data.Length; i++)
        {
            // A match needs the argument to equal the sprite name plus "_small.png"; a sprite
            // named "Star" matches "Star_small.png".
            string sprite_name=sprite_data[i].name + "_small.png";
            if (sprite_name==name)
            {
                return sprite_data[i];
            }
        }
        return null;
    }
	
    public float getPercentage()
    {
        // Float division over the fixed 30 levels, so a current level of 12 gives 0.4.
        return (float)GameData.currentLevel[GameData.m_currentCatagoryIndex] / 30f;
    }

    public void OnClickOptionButton()
    {
        GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_SideBar_Open") as AudioClip;
        GetComponent<AudioSource>().Play();
        m_menudialog.SetActive(true);
    }
}
