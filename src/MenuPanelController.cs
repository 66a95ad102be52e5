/*
 * Runs a menu panel that slides in and out. Each time the object is enabled, OnEnable resets the
 * content container and calls InitMenuPanel, which loads the icon sheets, picks the sound and
 * timer sprites and fills the labels from GameData and LanguageHandler. MenuPanelAnimationUP then
 * slides the parts in from 1000 units to the right. UI hooks call OnMenuBtnDown and OnMenuBtnUp
 * for press feedback, and OnMenuBtnClick branches on the ButtonScript btn_name, updating and
 * saving GameData where needed and starting MenuDestroyPlay. MenuDestroy slides the panel out, and
 * ActiveSelfFalse hides it and restores the layout for the next opening.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using DG.Tweening;

/// <summary>
/// Relies on a fixed child order: child 0 holds the menu entries, child 1 the shadow (an action bar
/// at its child 0 and three bar buttons under its child 1) and child 2 a button container, so
/// reordering them in the hierarchy breaks the GetChild paths below.
/// </summary>
public class MenuPanelController : MonoBehaviour
{
	
	/// <summary>
	/// Sound entry icons for the on and off states; InitMenuPanel assigns them from the ad-assets
	/// sheet, and SetButtonName and the Sound_Btn branch swap them in.
	/// </summary>
	private Sprite sound_Enable;
	private Sprite sound_Disable;
	
	/// <summary>
	/// Copy of GameData.isSoundOn, taken in InitMenuPanel and refreshed after each Sound_Btn
	/// toggle.
	/// </summary>
	private bool soundBtnState;
	
	/// <summary>
	/// Timer entry icons from the hint sheet; only the Timer_Btn click branch puts them on the
	/// icon.
	/// </summary>
	private Sprite TimerOn;
	private Sprite TimerOff;
	/// <summary>
	/// Copy of GameData.isTimerOn, read before each Timer_Btn toggle to decide which way to flip.
	/// </summary>
	private bool timerBtnState;
	
	/// <summary>
	/// Found by name in InitMenuPanel; its AudioSource plays the close sound, so a scene object
	/// named Main Camera with an AudioSource must exist.
	/// </summary>
	private GameObject mainCamera;
	public GameObject soundBtn;
	public GameObject timerBtn;
	
	private bool MenuPanelCreateFlag = false;
	
	/// <summary>
	/// Filled from Resources each time InitMenuPanel starts: the sound and timer icon sheets.
	/// </summary>
	private Sprite[] array_Sprite1 = new Sprite[500];
	private Sprite[] array_Sprite2 = new Sprite[500];
	
	public GameObject m_LangDlg;
	
	
	// Unity Start
	void Start (){

	}
	
	// Menu Panel Init Function
	void InitMenuPanel(){
		// Runs on each enable, so both sheets are reloaded every time the panel opens; LoadAll
		// replaces the 500-slot arrays with arrays sized to the sprites it finds.
		array_Sprite1 = Resources.LoadAll<Sprite>("w1600/ad-assets");
		array_Sprite2 = Resources.LoadAll<Sprite>("w1600/hint");
	
		mainCamera = GameObject.Find ("Main Camera");
		
		//-------- Sound Button ----------
		int index = atlas_index(array_Sprite1, "ad-assets_50");
		// atlas_index gives -1 when a name is absent, and the result is used directly as an index,
		// so each named slice must be present in its sheet.
		sound_Enable = array_Sprite1[index];
		
		index = atlas_index(array_Sprite1, "ad-assets_9");
		sound_Disable = array_Sprite1[index];
		soundBtnState = GameData.isSoundOn;
		 
		//-------- Timer Button ----------
		TimerOn = array_Sprite2[atlas_index(array_Sprite2, "hint_5")];
		TimerOff = array_Sprite2[atlas_index(array_Sprite2, "hint_2")];
		
		timerBtnState = GameData.isTimerOn;
		
		//-------- Language Select Button --------
		if(GameData.languageName == "eng"){
			// The timer entry's icon sits at x 300 for "eng" and at x 425 otherwise, leaving room
			// for the longer label.
			Transform item = transform.GetChild(0).GetChild(3).GetChild(2);
			item.GetComponent<RectTransform>().localPosition = new Vector3(300, 10, 0);
		}else{
			Transform item = transform.GetChild(0).GetChild(3).GetChild(2);
			item.GetComponent<RectTransform>().localPosition = new Vector3(425, 10, 0);
		}
		
		//-------- Set Button Names -----------
		SetButtonName();
		
		MenuPanelCreateFlag = true;
	}
	
	// Panel down and destroy
	
	IEnumerator MenuDestroyPlay(){
		// A panel that is already hidden is left as it is.
		if(gameObject.activeSelf) MenuDestroy();
		// The coroutine ends after this yield; the close itself is timed by MenuDestroy's Invoke,
		// not by this coroutine.
		yield return new WaitForSeconds(0f);
	}
	
	// destroy flag
	public bool m_isAnimating = false;
	/// <summary>
	/// Invoked 0.4 s after MenuDestroy, when the slide-out has reached x + 1000. It hides the panel
	/// first and then puts every part back on its anchors, so the next OnEnable starts from the
	/// resting layout.
	/// </summary>
	void ActiveSelfFalse(){
	
		gameObject.SetActive(false);
		m_isAnimating = false;
		
		//-------- set Transform ---------
		GameObject shadow = transform.GetChild(1).gameObject;
		// Zero offsets make each rect fill its anchors exactly, which cancels the 1000-unit x
		// shift left by the slide-out.
		shadow.GetComponent<RectTransform>().offsetMax = Vector2.zero;
		shadow.GetComponent<RectTransform>().offsetMin = Vector2.zero;
		
		GameObject btnContainer = transform.GetChild(2).gameObject;
		btnContainer.GetComponent<RectTransform>().offsetMax = Vector2.zero;
		btnContainer.GetComponent<RectTransform>().offsetMin = Vector2.zero;
		
		GameObject contents = transform.GetChild(0).gameObject;
		contents.GetComponent<RectTransform>().offsetMax = Vector2.zero;
		contents.GetComponent<RectTransform>().offsetMin = Vector2.zero;
		
		int listCount = contents.transform.childCount;
		GameObject[] menuList = new GameObject[listCount];
		
		// Entries stack downward: entry i spans y from top − 0.05 to top, where top = 0.85 − i ×
		// 0.06153846. Entry 0 covers 0.80–0.85 and entry 1 about 0.7385–0.7885, leaving a gap of
		// about 0.0115 between them.
		float anchorPos_Y = 0.85f;
		float anchorterm_Y = 0.06153846f;
		
		for(int i = 0 ; i < listCount ; i++){
			menuList[i] = transform.GetChild(0).GetChild(i).gameObject;
			
			menuList[i].GetComponent<RectTransform>().anchorMax = new Vector2(0.95f, anchorPos_Y);
			menuList[i].GetComponent<RectTransform>().anchorMin = new Vector2(0.10f, anchorPos_Y-0.05f);
			menuList[i].GetComponent<RectTransform>().offsetMax = Vector2.zero;
			menuList[i].GetComponent<RectTransform>().offsetMin = Vector2.zero;
			
			anchorPos_Y -= anchorterm_Y;
		}
		
		GameObject actionBar = shadow.transform.GetChild(0).gameObject;
		actionBar.GetComponent<RectTransform>().offsetMax = Vector2.zero;
		actionBar.GetComponent<RectTransform>().offsetMin = Vector2.zero;
		
		// Assumes the shadow's child 1 has at least three children.
		GameObject[] barBtn = new GameObject[3];
		for(int i = 0 ; i < 3 ; i++){
			barBtn[i] = shadow.transform.GetChild(1).GetChild(i).gameObject;
			
			barBtn[i].GetComponent<RectTransform>().offsetMax = Vector2.zero;
			barBtn[i].GetComponent<RectTransform>().offsetMin = Vector2.zero;
		}
	}
	
	void Update (){
	
	}
	
	// OnEnable
	void OnEnable (){
		
		//-------- set Transform ---------
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0,0,0);
		// With zero offsets, the content container again fills its anchors, undoing any x shift
		// from an earlier slide.
		transform.GetChild(0).GetComponent<RectTransform>().offsetMax = Vector2.zero;
		transform.GetChild(0).GetComponent<RectTransform>().offsetMin = Vector2.zero;
		
		// Runs before the slide starts, so labels, icons and the timer icon position are already
		// set when the entries come into view.
		InitMenuPanel();
		
		MenuPanelAnimationUP();
	}
	
	// Set Button Name
	void SetButtonName(){
		
		// Labels name the action a tap will take, so with sound on the entry reads disable_sound.
		// Entries are addressed by index 0–4, each with its icon at child 0 and its label at child
		// 1.
		Transform contentContainer = transform.GetChild(0);
		
		// Home
		contentContainer.GetChild(0).GetChild(1).GetComponent<Text>().text = LanguageHandler.language.home_menu;
		
		// Rate
		contentContainer.GetChild(1).GetChild(1).GetComponent<Text>().text = LanguageHandler.language.rate_app_menu;
		
		// Sound
		if(GameData.isSoundOn){
			contentContainer.GetChild(2).GetChild(1).GetComponent<Text>().text = LanguageHandler.language.disable_sound;
			contentContainer.GetChild(2).GetChild(0).GetComponent<Image>().sprite = sound_Enable;
		}else{
			contentContainer.GetChild(2).GetChild(1).GetComponent<Text>().text = LanguageHandler.language.enable_sound;
			contentContainer.GetChild(2).GetChild(0).GetComponent<Image>().sprite = sound_Disable;
		}
		
		// Timer
		if(GameData.isTimerOn){
			contentContainer.GetChild(3).GetChild(1).GetComponent<Text>().text = LanguageHandler.language.turn_off_timer;
		}else{
			contentContainer.GetChild(3).GetChild(1).GetComponent<Text>().text = LanguageHandler.language.turn_on_timer;
		}
		
		// Language Select
		contentContainer.GetChild(4).GetChild(1).GetComponent<Text>().text = LanguageHandler.language.language_select;
		
		// Expects at least five entries; zeroing the offsets keeps each entry sized to its
		// anchors.
		for(int i = 0 ; i < 5 ; i++){
			contentContainer.GetChild(i).GetComponent<RectTransform>().offsetMax = Vector2.zero;
			contentContainer.GetChild(i).GetComponent<RectTransform>().offsetMin = Vector2.zero;
		}
		
	}
	
	// On Down
	public void OnMenuBtnDown(GameObject obj){
	
		// Press feedback: the icon and label turn red and scale to 1.1. obj needs a ButtonScript
		// and at least two children.
		obj.transform.GetChild(0).GetComponent<Image>().color = Color.red;
		obj.transform.GetChild(0).GetComponent<RectTransform>().localScale = new Vector3 (1.1f, 1.1f, 1.1f);
		
		obj.transform.GetChild(1).GetComponent<Text>().color = Color.red;
		obj.transform.GetChild(1).GetComponent<RectTransform>().localScale = new Vector3 (1.1f, 1.1f, 1.1f);
		
		// Only the timer entry has a third child, an icon that shifts 20 units right for eng and 8
		// units otherwise while pressed.
		if(obj.transform.GetComponent<ButtonScript>().btn_name == "Timer_Btn"){
			obj.transform.GetChild(2).GetComponent<Image>().color = Color.red;
			obj.transform.GetChild(2).GetComponent<RectTransform>().localScale = new Vector3 (0.3f, 0.3f, 0.3f);
			// Pressed, the icon moves to x 320 or 433 and grows to 0.3; released, it returns to
			// the x that InitMenuPanel sets and to 0.25.
			if(GameData.languageName == "eng"){
				obj.transform.GetChild(2).GetComponent<RectTransform>().localPosition = new Vector3 (320, 10, 0);
			}else{
				obj.transform.GetChild(2).GetComponent<RectTransform>().localPosition = new Vector3 (433, 10, 0);
			}
		}
	}
	
	// On Up
	public void OnMenuBtnUp(GameObject obj){
	
		// Restores white and scale 1. The timer icon's x values below match those InitMenuPanel
		// sets, so the icon rests in the same place before and after a press.
		obj.transform.GetChild(0).GetComponent<Image>().color = Color.white;
		obj.transform.GetChild(0).GetComponent<RectTransform>().localScale = new Vector3 (1f, 1f, 1f);
		
		obj.transform.GetChild(1).GetComponent<Text>().color = Color.white;
		obj.transform.GetChild(1).GetComponent<RectTransform>().localScale = new Vector3 (1f, 1f, 1f);
		
		if(obj.transform.GetComponent<ButtonScript>().btn_name == "Timer_Btn"){
			obj.transform.GetChild(2).GetComponent<Image>().color = Color.white;
			obj.transform.GetChild(2).GetComponent<RectTransform>().localScale = new Vector3 (0.25f, 0.25f, 0.25f);
			if(GameData.languageName == "eng"){
				obj.transform.GetChild(2).GetComponent<RectTransform>().localPosition = new Vector3 (300, 10, 0);
			}else{
				obj.transform.GetChild(2).GetComponent<RectTransform>().localPosition = new Vector3 (425, 10, 0);
			}
		}
	}
	
	// On Click
	public void OnMenuBtnClick(GameObject obj){
		
		// Dispatches on ButtonScript.btn_name. Every branch starts MenuDestroyPlay, every branch
		// except Sound_Btn and Timer_Btn plays the close sound, and unlisted names fall through to
		// the last branch.
		if(obj.transform.GetComponent<ButtonScript>().btn_name == "Home_Btn"){
			mainCamera.GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_SideBar_Close") as AudioClip;
			mainCamera.GetComponent<AudioSource>().Play();
			// Started by name, so MenuDestroyPlay must stay a parameterless IEnumerator on this
			// class.
			StartCoroutine("MenuDestroyPlay");
			
			// The scene load is requested in the same call, right after the close starts.
			Application.LoadLevel("MainScene");
				
		}else if(obj.transform.GetComponent<ButtonScript>().btn_name == "Achieve_Btn"){
			mainCamera.GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_SideBar_Close") as AudioClip;
			mainCamera.GetComponent<AudioSource>().Play();
			StartCoroutine("MenuDestroyPlay");
		
		}else if(obj.transform.GetComponent<ButtonScript>().btn_name == "Invite_Btn"){
			mainCamera.GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_SideBar_Close") as AudioClip;
			mainCamera.GetComponent<AudioSource>().Play();
			StartCoroutine("MenuDestroyPlay");
			
		}else if(obj.transform.GetComponent<ButtonScript>().btn_name == "Login_Btn"){
			mainCamera.GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_SideBar_Close") as AudioClip;
			mainCamera.GetComponent<AudioSource>().Play();
			StartCoroutine("MenuDestroyPlay");
			
		}else if(obj.transform.GetComponent<ButtonScript>().btn_name == "More_Btn"){
			mainCamera.GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_SideBar_Close") as AudioClip;
			mainCamera.GetComponent<AudioSource>().Play();
			StartCoroutine("MenuDestroyPlay");
			
		}else if(obj.transform.GetComponent<ButtonScript>().btn_name == "Leader_Btn"){
			mainCamera.GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_SideBar_Close") as AudioClip;
			mainCamera.GetComponent<AudioSource>().Play();
			StartCoroutine("MenuDestroyPlay");
			
		}else if(obj.transform.GetComponent<ButtonScript>().btn_name == "Rate_Btn"){
			mainCamera.GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_SideBar_Close") as AudioClip;
			mainCamera.GetComponent<AudioSource>().Play();
			StartCoroutine("MenuDestroyPlay");
			
		}else if(obj.transform.GetComponent<ButtonScript>().btn_name == "Sound_Btn"){
			// This branch plays no close sound; turning sound on clears the camera clip instead.
			GameData.isSoundOn = !GameData.isSoundOn;
			soundBtnState = GameData.isSoundOn;
			if(soundBtnState){
				obj.transform.GetChild(0).GetComponent<Image>().sprite = sound_Enable;
				obj.transform.GetChild(1).GetComponent<Text>().text = LanguageHandler.language.disable_sound;
				mainCamera.GetComponent<AudioSource>().clip = null;
			}else{
				obj.transform.GetChild(0).GetComponent<Image>().sprite = sound_Disable;
				obj.transform.GetChild(1).GetComponent<Text>().text = LanguageHandler.language.enable_sound;
			}
			// Saves the new flag before the panel closes.
			GameData.WriteSaveData();
			StartCoroutine("MenuDestroyPlay");
		}else if(obj.transform.GetComponent<ButtonScript>().btn_name == "Ads_Btn"){
			mainCamera.GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_SideBar_Close") as AudioClip;
			mainCamera.GetComponent<AudioSource>().Play();
			StartCoroutine("MenuDestroyPlay");
			
		}else if(obj.transform.GetComponent<ButtonScript>().btn_name == "Purchase_Btn"){
			mainCamera.GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_SideBar_Close") as AudioClip;
			mainCamera.GetComponent<AudioSource>().Play();
			StartCoroutine("MenuDestroyPlay");
			
		}else if(obj.transform.GetComponent<ButtonScript>().btn_name == "Timer_Btn"){
			
			// The state is read before flipping: on becomes off with TimerOff and the
			// turn_on_timer label, so the label names the next action.
			timerBtnState = GameData.isTimerOn;
			if(timerBtnState){
				obj.transform.GetChild(0).GetComponent<Image>().sprite = TimerOff;
				obj.transform.GetChild(1).GetComponent<Text>().text = LanguageHandler.language.turn_on_timer;
				GameData.isTimerOn = false;
			}else{
				obj.transform.GetChild(0).GetComponent<Image>().sprite = TimerOn;
				obj.transform.GetChild(1).GetComponent<Text>().text = LanguageHandler.language.turn_off_timer;
				GameData.isTimerOn = true;
			}
			GameData.WriteSaveData();
			StartCoroutine("MenuDestroyPlay");
			
		}else if(obj.transform.GetComponent<ButtonScript>().btn_name == "Share_Btn"){
			mainCamera.GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_SideBar_Close") as AudioClip;
			mainCamera.GetComponent<AudioSource>().Play();
			StartCoroutine("MenuDestroyPlay");
			
		}else{
			// set language
			mainCamera.GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_SideBar_Close") as AudioClip;
			mainCamera.GetComponent<AudioSource>().Play();
			StartCoroutine("MenuDestroyPlay");
			// Any btn_name not matched above lands here, and the language dialog is shown while
			// the panel slides out.
			m_LangDlg.SetActive(true);
		}
	}
	
	// Image Atlas Index
	public int atlas_index(Sprite[] atlas, string sprite_name){
		// Linear search by sprite name that returns the index of the first match, or -1 for a null
		// array or no match. For an atlas of {ad-assets_9, ad-assets_50}, the name ad-assets_50
		// gives 1.
		if (atlas == null)
			return -1;
		
		for(int i = 0; i < atlas.Length; i++){
			if(atlas[i].name == sprite_name){
				return i;
			}
		}
		
		return -1;
		
	}
	
	//------------------- Animation Part ----------------
	// Menu Animation Play
	public void MenuDestroy(){
		if (!gameObject.activeSelf)
			return;
		m_isAnimating = true;
		GameObject[] children = new GameObject[3];
		// Slides children 0–2 out: each holds at x for 0.2 s, then reaches x + 1000 at 0.4 s,
		// which matches the Invoke below. A child that still carries an Animation from the opening
		// slide is skipped by MoveAnimation and stays where it is.
		for(int i = 0 ; i < 3 ; i++){
			children[i] = transform.GetChild(i).gameObject;

			MoveAnimation(children[i], 0.2f, 1, 0);
		}
		Invoke("ActiveSelfFalse", 0.4f);
	}
	
	// Menu Animation UP
	private void MenuPanelAnimationUP(){
		
		// Rebuilds the resting layout first, then slides each part in from +1000 to the position
		// it was just given.
		m_isAnimating = true;
		
		//-------- set Transform ---------
		GameObject shadow = transform.GetChild(1).gameObject;
		shadow.GetComponent<RectTransform>().offsetMax = Vector2.zero;
		shadow.GetComponent<RectTransform>().offsetMin = Vector2.zero;
		
		GameObject btnContainer = transform.GetChild(2).gameObject;
		btnContainer.GetComponent<RectTransform>().offsetMax = Vector2.zero;
		btnContainer.GetComponent<RectTransform>().offsetMin = Vector2.zero;
		
		GameObject contents = transform.GetChild(0).gameObject;
		contents.GetComponent<RectTransform>().offsetMax = Vector2.zero;
		contents.GetComponent<RectTransform>().offsetMin = Vector2.zero;
		
		int listCount = contents.transform.childCount;
		GameObject[] menuList = new GameObject[listCount];
		
		float anchorPos_Y = 0.85f;
		float anchorterm_Y = 0.06153846f;
		
		for(int i = 0 ; i < listCount ; i++){
			menuList[i] = transform.GetChild(0).GetChild(i).gameObject;
			
			menuList[i].GetComponent<RectTransform>().anchorMax = new Vector2(0.95f, anchorPos_Y);
			menuList[i].GetComponent<RectTransform>().anchorMin = new Vector2(0.10f, anchorPos_Y-0.05f);
			menuList[i].GetComponent<RectTransform>().offsetMax = Vector2.zero;
			menuList[i].GetComponent<RectTransform>().offsetMin = Vector2.zero;
			
			anchorPos_Y -= anchorterm_Y;
			
			// Entries enter 0.035 s apart; entry 3, for example, holds until 0.305 s and arrives
			// at 0.505 s.
			MoveAnimation(menuList[i], 0.2f+i*0.035f, 1, 1);
		}
		
		GameObject actionBar = shadow.transform.GetChild(0).gameObject;
		actionBar.GetComponent<RectTransform>().offsetMax = Vector2.zero;
		actionBar.GetComponent<RectTransform>().offsetMin = Vector2.zero;
		
		MoveAnimation(actionBar, 0.3f, 1, 1);
		
		GameObject[] barBtn = new GameObject[3];
		for(int i = 0 ; i < 3 ; i++){
			barBtn[i] = shadow.transform.GetChild(1).GetChild(i).gameObject;
			
			barBtn[i].GetComponent<RectTransform>().offsetMax = Vector2.zero;
			barBtn[i].GetComponent<RectTransform>().offsetMin = Vector2.zero;
			
			// Bar buttons start moving at 0.2, 0.35 and 0.5 s, so the last one lands at 0.7 s, the
			// moment WaitFor clears m_isAnimating.
			MoveAnimation(barBtn[i], 0.2f+i*0.15f, 1, 1);
		}
		
		// The three containers slide with no delay and take 0.2 s.
		MoveAnimation(shadow, 0f, 1, 1);
		MoveAnimation(btnContainer, 0f, 1, 1);
		MoveAnimation(contents, 0f, 1, 1);
		
		Invoke("WaitFor", 0.7f);
		
	}
	
	// WaitFor
	void WaitFor(){
		m_isAnimating = false;
	}
	
	private float m_AnimTime = 0;
	
	// Animation Function
	private void MoveAnimation(GameObject m_Obj, float delta, int direction, int A_mode) {
		
		// An object that already has an Animation is left alone, so one object never runs two
		// slides at once. The component is removed only delta + 0.3 s after a slide starts.
		if (m_Obj.GetComponent<Animation>() != null)
			return;
		
		// get Animation Component from gameObject
		m_Obj.AddComponent<Animation>();
		
		m_isAnimating = true;
		m_AnimTime = Time.deltaTime;
		
		if (m_Obj == null)
			return;
		
		Vector3 pos = m_Obj.GetComponent<RectTransform>().localPosition;
		
		float startPos_X, endPos_X;
		// Slide distance in local x units; direction sets its sign.
		int getOut = 1000;
		
		
		// show Start
		if(A_mode == 1){
			// Mode 1 starts 1000 units to the right (direction 1) and slides back to the current x;
			// mode 0 slides outward from it.
			startPos_X = getOut*direction + pos.x;
			endPos_X = pos.x;
		}// show End
		else{
			startPos_X = pos.x;
			endPos_X = getOut*direction + pos.x;
		}
		
		AnimationClip clip_X = new AnimationClip();
		// Legacy clip, because it is played through the legacy Animation component and its curves
		// are built at runtime with SetCurve.
		clip_X.legacy = true;
		Keyframe[] keys_X = new Keyframe[3];
		// The x curve holds startPos_X from 0 to delta, then moves to endPos_X over 0.2 s. For
		// example, with delta 0.35, mode 1 and x 0, x stays at 1000 until 0.35 s and reaches 0 at
		// 0.55 s.
		keys_X[0] = new Keyframe(0f, startPos_X);
		keys_X[1] = new Keyframe(delta, startPos_X);
		keys_X[2] = new Keyframe(delta + 0.2f, endPos_X);
		
		AnimationCurve curve_X = new AnimationCurve(keys_X);
		// An empty path targets the object's own Transform.
		clip_X.SetCurve("", typeof(Transform), "localPosition.x", curve_X);
			
		Keyframe[] keys = new Keyframe[3];
		// y is keyed to its current value at the same times, so the clip leaves y unchanged.
		keys[0] = new Keyframe(0f, pos.y);
		keys[1] = new Keyframe(delta, pos.y);
		keys[2] = new Keyframe(delta + 0.2f, pos.y);
		
		AnimationCurve curve = new AnimationCurve(keys);
		clip_X.SetCurve("", typeof(Transform), "localPosition.y", curve);
		//----------------------------------
		
		//if the animation doesn't exist
		if (m_Obj.GetComponent<Animation>() == null)
			m_Obj.AddComponent<Animation>();
		m_Obj.GetComponent<Animation>().AddClip(clip_X, "move");
		m_Obj.GetComponent<Animation>().Play("move");
			
		// destroy get animation component
		Destroy(m_Obj.GetComponent<Animation>(), delta + 0.3f);
		
	}
	
	
	
}
