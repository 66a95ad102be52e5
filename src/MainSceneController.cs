/*
 * Scene controller that on start builds the language-specific main panel under the canvas, hides
 * the dialogs, may show an interstitial ad and hides the banner. When a category is picked, it
 * opens either the category dialog or the status dialog, depending on the mode that
 * MainPanelController pushes in through SetPanelMode. Each frame it follows the sound setting and
 * turns the Escape key into one of three actions: closing the topmost open dialog, leaving the
 * status page, or quitting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MainSceneController : MonoBehaviour
{
	[Header("Panel Setting")]
	[SerializeField]
	private Transform m_mainPanel;
    //dialog
    [SerializeField]
    private Transform m_dlgPanel;
	[SerializeField]
	private GameObject m_menuPanel;
	[SerializeField]
	private Transform m_playFriendsDlg;

	/// <summary>
	/// Mirror of MainPanelController's mode, set only here in Start and through SetPanelMode.
	/// </summary>
	private mode m_panelMode;
    public GameObject m_statusDlg;
    public GameObject m_categoryLockDlg;

	public GameObject m_canvas;
	public GameObject m_symbol;
	public GameObject m_removeAdsDlg;
    public GameObject mainCamera;

	public GameObject m_menuDlg;



	public void DrawSymbolPlay(){
		m_symbol.GetComponent<Symbol>().DrawSymbolPlay();
	}

	public void OnClickLockedCloseDlg(){
		m_categoryLockDlg.SetActive(false);
	}
    /// <summary>
    /// Stores the chosen category index. In Game mode it opens the dialog panel on its first child
    /// and puts the category's displayName as the title on both children; in Status mode it leaves
    /// the dialog panel hidden and shows the status dialog instead.
    /// </summary>
    public void OnClick(int num)
    {
		GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_Popup_Appear") as AudioClip;
		GetComponent<AudioSource>().Play();
        GameData.m_currentCatagoryIndex = num;
        if (m_panelMode == mode.Game)
        {
            m_dlgPanel.gameObject.SetActive(true);
            m_statusDlg.SetActive(false);
            m_dlgPanel.GetChild(0).Find("Text_Title").GetComponent<Text>().text = GameData.m_catagories[num]["displayName"].ToString();
            m_dlgPanel.GetChild(1).Find("Text_Title").GetComponent<Text>().text =GameData.m_catagories[num]["displayName"].ToString();
            m_dlgPanel.GetChild(1).gameObject.SetActive(false);
            m_dlgPanel.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            m_dlgPanel.gameObject.SetActive(true);

            m_dlgPanel.gameObject.SetActive(false);
            m_statusDlg.SetActive(true);
        }
    }
	public void OnClickRemoveAdsBtn(){
		m_categoryLockDlg.SetActive(false);
		m_removeAdsDlg.SetActive(true);
		mainCamera.GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_Popup_Appear") as AudioClip;
		mainCamera.GetComponent<AudioSource>().Play();
	}
	public void OnClickRemoveAdsDlgCloseBtn(){
		m_removeAdsDlg.SetActive(false);
		mainCamera.GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_Popup_Disappear") as AudioClip;
		mainCamera.GetComponent<AudioSource>().Play();
	}
    // Use this for initialization
    void Start()
    {
		mainCamera = GameObject.Find("Main Camera");
		mainCamera.GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_Popup_Appear") as AudioClip;
		mainCamera.GetComponent<AudioSource>().Play();

        m_dlgPanel.gameObject.SetActive(false);
		m_menuPanel.gameObject.SetActive(false);
		m_playFriendsDlg.gameObject.SetActive(true);

		m_panelMode = mode.Game;
	
		GameObject panelPrefab;
		// Only "eng" picks the first prefab; any other language name loads the other one.
		if(GameData.languageName =="eng"){
			panelPrefab = Resources.Load<GameObject>("Prefabs/MainPanel_eng");

		}
		else{
			panelPrefab = Resources.Load<GameObject>("Prefabs/MainPanel_es");
		}

		GameObject instance = Instantiate(panelPrefab);
		instance.transform.SetParent(m_canvas.transform);
		instance.transform.localScale = new Vector3(1,1,1);
		instance.transform.localPosition = new Vector3(0, 0, 0);
		// Zero offsets make the panel's rect match its anchors, so with stretched anchors it fills
		// the canvas.
		instance.GetComponent<RectTransform>().offsetMax = Vector2.zero;
		instance.GetComponent<RectTransform>().offsetMin = Vector2.zero;
		instance.transform.GetChild(0).gameObject.SetActive(true);
		instance.transform.GetChild(1).gameObject.SetActive(false);
		instance.transform.name = "MainPanel";
		m_mainPanel = instance.transform;
		// The first sibling is drawn first, so the panel sits behind the dialogs on the same
		// canvas.
		instance.transform.SetSiblingIndex(0);
		m_symbol = instance.transform.Find("CategorySel").GetChild(3).GetChild(1).gameObject;
		m_dlgPanel.gameObject.SetActive(false);
		m_menuPanel.gameObject.SetActive(false);
		m_panelMode = mode.Game;
		m_categoryLockDlg.SetActive(false);
		m_removeAdsDlg.SetActive(false);
		// An interstitial is shown only when the ad controller's flag allows it; the banner is
		// hidden either way.
		if (AdmobController.instance.IsshowInterstitial)
		{
			AdmobController.instance.ShowInterstitialAd();
		}
        AdmobController.instance.HideBanner();
	}

	public void EnterAnimation(GameObject instance){
		if(instance.GetComponent<Animation>() == null){
			instance.AddComponent<Animation>();
		}
        Transform scroll = instance.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).transform;


		// The coroutine only waits 0.4 s and then ends.
		StartCoroutine("wait");
	}

	IEnumerator wait(){
		yield return new WaitForSeconds(0.4f); 
	}
    // Update is called once per frame
    void Update()
    {
		// Looked up by name every frame, replacing the reference set in Start; GameObject.Find
		// gives null while no active object has that name.
		m_symbol = GameObject.Find ("Image_Symbol");
		if(GameData.isSoundOn){
			GetComponent<AudioSource>().enabled=true;
		}else{
			GetComponent<AudioSource>().enabled = false;
		}
        // about back key
		if(Input.GetKeyDown(KeyCode.Escape)){
			if (m_categoryLockDlg.activeSelf) {
				OnClickLockedCloseDlg ();
			} else if (m_dlgPanel.gameObject.activeSelf) {
				m_dlgPanel.GetComponent<DlgPanelController> ().CloseDlg ();
			} else if (m_playFriendsDlg.gameObject.activeSelf) {
				m_playFriendsDlg.GetComponent<PlayFriendsDlg>().CloseDlg();
			} else if (m_removeAdsDlg.activeSelf) {
				OnClickRemoveAdsDlgCloseBtn();
			} else if (m_menuPanel.GetComponent<MenuPanelController> ().m_LangDlg.activeSelf) {
				m_menuPanel.GetComponent<MenuPanelController> ().m_LangDlg.GetComponent<LangSelDlg> ().OnClose ();
			} else if (m_statusDlg.activeSelf) {
				m_statusDlg.GetComponent<StatusDlgController>().OnClickCloseBtn ();
			} else if (m_panelMode == mode.Status) {
				m_mainPanel.GetComponent<MainPanelController>().OnCloseBtn ();
			} else {
				Application.Quit ();
			}
		}
    }
	/// <summary>
	/// Shorter form of MainPanelController.playCategoryAnim: each tile scales from 0.5 up to 1.15
	/// and settles at 1. Tiles 0, 5, 10 and 15 start 0.05 s apart from 0.1 s; the others start by
	/// column, 0.03 s each. E.g. tile 2 holds until 0.16 s and peaks at 0.29 s.
	/// </summary>
	public void playCategoryAnim(Transform scroll)
	{
		int k = 0;
		for (int i = 0; i < GameData.m_catagories.Length; i++)
		{
			GameObject instance = scroll.GetChild(1).GetChild(i).gameObject;

			AnimationClip clip = new AnimationClip();
			clip.legacy = true;
			Keyframe[] xkeyFrames = new Keyframe[4];
			Keyframe[] ykeyFrames = new Keyframe[4];
			float delay = 0.05f;
			if (i / 4 == i % 4) {
				xkeyFrames[0] = new Keyframe (0, 0.5f);
				xkeyFrames[1] = new Keyframe (0.1f + delay * k, 0.5f);
				xkeyFrames[2] = new Keyframe (0.25f + delay * k, 1.15f);
				xkeyFrames[3] = new Keyframe (0.29f + delay * k, 1f);
				ykeyFrames[0] = new Keyframe (0, 0.5f);
				ykeyFrames[1] = new Keyframe (0.1f + delay * k, 0.5f);
				ykeyFrames[2] = new Keyframe (0.25f + delay * k, 1.15f);
				ykeyFrames[3] = new Keyframe (0.29f + delay * k, 1f);
				k++;
			} else {
				xkeyFrames[0] = new Keyframe (0, 0.5f);
				xkeyFrames[1] = new Keyframe (0.1f + (i % 4) * 0.03f, 0.5f);
				xkeyFrames[2] = new Keyframe (0.23f + (i % 4) * 0.03f, 1.15f);
				xkeyFrames[3] = new Keyframe (0.27f + (i % 4) * 0.03f, 1f);
				ykeyFrames[0] = new Keyframe (0, 0.5f);
				ykeyFrames[1] = new Keyframe (0.1f + (i % 4) * 0.03f, 0.5f);
				ykeyFrames[2] = new Keyframe (0.23f + (i % 4) * 0.03f, 1.15f);
				ykeyFrames[3] = new Keyframe (0.27f + (i % 4) * 0.03f, 1f);
			}
			AnimationCurve xposCurve = new AnimationCurve(xkeyFrames);
			AnimationCurve yposCurve = new AnimationCurve(ykeyFrames);
			clip.SetCurve(string.Empty, typeof(RectTransform), "localScale.x", xposCurve);
			clip.SetCurve(string.Empty, typeof(RectTransform), "localScale.y", yposCurve);
			if (!instance.transform.GetComponent<Animation>())
			{
				instance.AddComponent<Animation>();
			}
			instance.GetComponent<Animation>().AddClip(clip, "enterAnim");
			instance.GetComponent<Animation>().Play("enterAnim");
		}
	}
    /// <summary>
    /// Receives the mode from MainPanelController through SendMessage on the Main Camera, which
    /// reaches private methods too.
    /// </summary>
    void SetPanelMode(mode num)
    {
        m_panelMode = num;
    }
	/// <summary>
	/// Opens the menu only while it is hidden, so a second press plays no sound.
	/// </summary>
	public void OnClickOptionButton(){
		if (m_menuDlg.gameObject.activeSelf==false) {
			GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_Popup_Appear") as AudioClip;
			GetComponent<AudioSource>().Play();
			m_menuDlg.gameObject.SetActive(true);
		}

	}
}
