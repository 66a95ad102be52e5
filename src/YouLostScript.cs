/*
 * Plays a results-screen sequence on enable. The "You" and guest panels pop in with a squash
 * scale, and their captions slide in from opposite sides. One second later a radial ring fills
 * from the old experience to the new one, stepping the shown level each time it completes;
 * experience maps to six points per level (level = exp / 6, ring fraction = (exp % 6) / 6). Once
 * the ring passes its target, ActiveRotationFlag hands Update from the fill branch to the flip
 * branch, which turns the panel 180 degrees before ImageObjectAnim scales in the badges.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class YouLostScript : MonoBehaviour {

	private GameObject You;
	private GameObject m_Guest;
	private GameObject m_Button1;
	private GameObject m_Button2;
	private GameObject m_Button3;
	private GameObject m_proCircle_1;
	private GameObject Img_guest;
	private GameObject Img_level;
	private GameObject m_youTxt;

	private GameObject M_youlevel;
	private GameObject m_guestImg_level;
	private GameObject m_guestImg_guest;

	private GameObject m_guestTxt;

	/// <summary>
	/// Experience totals and levels; m_level0 is the level shown during the fill and counts up
	/// toward m_level1.
	/// </summary>
	private int m_LevelExp;
	private int m_level0;
	private int m_level1;
	private int Old_LevelExp;

	/// <summary>
	/// Start time of the current 0.25 s fill window in Update.
	/// </summary>
	private float deltaT;
	private float rotTime;

	public Sprite You_empty;
	public Sprite Person_Circle;
	public Sprite Person_empty;
	public Sprite Circle;

	/// <summary>
	/// CircleFillFlag selects the fill branch of Update; rotFlag stops the flip once it reaches 180
	/// degrees.
	/// </summary>
	private bool CircleFillFlag;
	private bool rotFlag;

	private float rot_count;
	/// <summary>
	/// Becomes 1 once the fill has run, so the flip branch stays idle between OnEnable and the
	/// first fill.
	/// </summary>
	private int enableCount;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if(CircleFillFlag)
		{
			enableCount = 1;

			float elapsed = Time.time - deltaT;
			float fillWindow = 0.25f;

			if(!M_youlevel.activeSelf)
			{
				M_youlevel.SetActive(true);
			}

			// Rewritten every frame from m_level0, so the text set on a level-up below is replaced
			// on the next frame by the incremented level.
			M_youlevel.GetComponent<Text>().text = m_level0.ToString();

			// The fill advances 0.01 per frame only within 0.25 s of deltaT; the first frame past
			// that resets deltaT and skips a step, so the ring pauses one frame each quarter
			// second.
			if(elapsed <= fillWindow)
			{

				float fill = m_proCircle_1.transform.GetChild(0).GetComponent<Image>().fillAmount;

				// Example: old exp 8 and new exp 15 give levels 1 and 2; the ring starts at 2/6 ≈
				// 0.33, reaches 0.99 after about 66 steps, then m_level0 becomes 2 and the ring
				// restarts at 0.
				if(m_level0 < m_level1)
				{
					fill += 0.01f;
					m_proCircle_1.transform.GetChild(0).GetComponent<Image>().fillAmount = fill;

					if(fill >= 0.99f)
					{
						M_youlevel.GetComponent<Text>().text = (m_level0++).ToString();
						m_proCircle_1.transform.GetChild(0).GetComponent<Image>().fillAmount = 0f;
						fill = 0f;
					}
				}

				if(m_level0 >= m_level1)
				{
					fill = m_proCircle_1.transform.GetChild(0).GetComponent<Image>().fillAmount;

					// With new exp 15 the target is 3/6 = 0.5; filling stops on the first step
					// past it.
					float targetFill = (m_LevelExp % 6)/6f;

					if(fill <= targetFill)
					{
						fill += 0.01f;
						m_proCircle_1.transform.GetChild(0).GetComponent<Image>().fillAmount = fill;
					}

					if(fill > targetFill)
					{
						rotTime = (m_LevelExp - Old_LevelExp)*fillWindow;
						// This runs on every frame until ActiveRotationFlag clears CircleFillFlag;
						// one call is queued, so the flip starts 0.3 s after the target fill.
						if(!IsInvoking("ActiveRotationFlag"))
							Invoke("ActiveRotationFlag",0.3f);
					}
				}
			}
			else
			{
				deltaT =Time.time;
			}
		}

		if(!CircleFillFlag)
		{
			if(enableCount == 1)
			{	
				if(rotFlag)
				{
					return;
				}

				// At 1.5 degrees per frame the panel is edge-on at 90 after 60 frames and reaches
				// 180 after 120.
				rot_count += 1.5f;

				// Past 90 the angle is mirrored (180 - rot_count), so the panel turns back to face
				// front; the sprite swaps while edge-on, and the level text and ring are hidden
				// and destroyed two seconds later.
				if(rot_count >= 90f)
				{
					You.transform.eulerAngles = new Vector3(0,180 - rot_count,0);
					You.GetComponent<Image>().sprite = Person_empty;

					if(M_youlevel.activeSelf)
					{
						M_youlevel.SetActive(false);
						Destroy(M_youlevel,2f);
					}

					if(m_proCircle_1.activeSelf)
					{
						m_proCircle_1.SetActive(false);
						Destroy(m_proCircle_1,2f);
					}
					
				}
				else
				{
					You.transform.eulerAngles = new Vector3(0,rot_count,0);
				}

				// Schedules the badge pop-in 0.4 s later; rotFlag makes Update return early from
				// now on.
				if(rot_count >= 179.9f)
				{
					Invoke("ImageObjectAnim",0.4f);
					rotFlag = true;
				}


			}
		}

		

	}

	/// <summary>
	/// Resolves children by index (You is child 2, guest panel child 3, buttons 5, 6 and 9), builds
	/// the ring and level text when absent or destroyed, and starts the intro animations.
	/// </summary>
	void OnEnable()
	{
		enableCount = 0;
		You = transform.GetChild(2).gameObject;
		You.GetComponent<YouLevel>().enabled = false;

		if(m_proCircle_1 == null)
		{
			AddProgressCircle(You);
		}

		if(M_youlevel == null)
		{
			AddYouLevelPanel(You);
		}

		// Read as an experience total, like GameData.multiLevel below.
		Old_LevelExp = GameData.OldLevel;

		M_youlevel.SetActive(false);

		m_Guest = transform.GetChild(3).gameObject;

		m_Button1 = transform.GetChild(5).gameObject;
		m_Button2 = transform.GetChild(6).gameObject;
		m_Button3 = transform.GetChild(9).gameObject;

		deltaT = Time.time;

		Img_level = You.transform.GetChild(2).gameObject;
		 m_proCircle_1.transform.GetChild(0).GetComponent<Image>().color = new Color(0.05f,0.25f,0.36f,1);

		Img_guest = You.transform.GetChild(1).gameObject;

		m_youTxt = You.transform.GetChild(3).gameObject;

		You.GetComponent<Image>().sprite = You_empty;

		m_LevelExp = GameData.multiLevel;
		m_level0 = Old_LevelExp/6;
		m_level1 = m_LevelExp/6;

		// The hidden level badge is preset to the final ring fraction and level, so it is correct
		// when scaled in after the flip.
		Img_level.transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount = (m_LevelExp % 6)/6f;
		Img_level.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = m_level1.ToString();

		// Badges start at zero scale and stay hidden until ImageObjectAnim scales them in.
		Img_level.transform.localScale = new Vector3(0f,0f,1f);
		Img_guest.transform.localScale = new Vector3(0f,0f,1f);

		if(m_LevelExp > Old_LevelExp)
		{
			m_level0 = Old_LevelExp /6;
			m_level1 = m_LevelExp/6;
		}

		m_guestImg_level = m_Guest.transform.GetChild(1).gameObject;
		m_guestImg_guest = m_Guest.transform.GetChild(0).gameObject;

		m_guestTxt = m_Guest.transform.GetChild(2).gameObject;

		// Each call also queues ActiveFillCircleAnim one second later, so the fill starts as the
		// captions finish sliding.
		TextMoveAnimation(m_guestTxt,-1);
		TextMoveAnimation( m_youTxt,1);

		PanelFirstScale(You);
		PanelFirstScale(m_Guest);

	}

	/// <summary>
	/// Starts the fill: the ring is reset to the old fraction (exp 8 gives 2/6) and the first 0.25
	/// s window opens.
	/// </summary>
	void ActiveFillCircleAnim()
	{
		CircleFillFlag = true;
		deltaT = Time.time;

		Img_level.transform.localScale = new Vector3(0f,0f,1f);
		Img_guest.transform.localScale = new Vector3(0f,0f,1f);

		if(!m_proCircle_1.activeSelf)
		{
			m_proCircle_1.SetActive(true);
		}

		m_proCircle_1.transform.GetChild(0).GetComponent<Image>().fillAmount = ( Old_LevelExp % 6)/6f;
	}

	/// <summary>
	/// Runs 0.3 s after the ring passes its target; clearing CircleFillFlag moves Update into the
	/// flip branch with the angle back at 0.
	/// </summary>
	void ActiveRotationFlag()
	{
		CircleFillFlag = false;
		rotFlag = false;
		rot_count = 0;
	}

	//You レベル表示オブジェクト追加
	void AddYouLevelPanel(GameObject Parent)
	{
		// A centred 300×300 Text placed last among siblings so it draws over the panel; its font
		// is loaded from Resources by path.
		M_youlevel = new GameObject();
		M_youlevel.transform.SetParent(Parent.transform);
		M_youlevel.name = "LevelObject";
		M_youlevel.transform.SetAsLastSibling();

		M_youlevel.AddComponent<RectTransform>();
		M_youlevel.GetComponent<RectTransform>().sizeDelta = new Vector2(300,300);
		M_youlevel.GetComponent<RectTransform>().localPosition= Vector2.zero;
		M_youlevel.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);

		M_youlevel.AddComponent<Text>();
		M_youlevel.GetComponent<Text>().font = Resources.Load<Font>("fonts/Franklin Gothic Heavy Regular");
		M_youlevel.GetComponent<Text>().fontSize = 100;
		M_youlevel.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
	}

	//オブジェクト追加　進行円
	void AddProgressCircle(GameObject Parent)
	{
		// A stretched background ring whose first child is a Radial360 filled image at 85% scale
		// starting from the top (origin 2); the other methods reach that fill image as
		// GetChild(0).
		m_proCircle_1 = new GameObject();
		m_proCircle_1.transform.SetParent(Parent.transform);
		m_proCircle_1.name = "ProgressCircle";
		m_proCircle_1.transform.SetAsFirstSibling();

		m_proCircle_1.AddComponent<RectTransform>();
		m_proCircle_1.GetComponent<RectTransform>().anchorMax = new Vector2(1,1);
		m_proCircle_1.GetComponent<RectTransform>().anchorMin = new Vector2(0,0);
		m_proCircle_1.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
		m_proCircle_1.GetComponent<RectTransform>().offsetMax = new Vector2(0,0);
		m_proCircle_1.GetComponent<RectTransform>().offsetMin = new Vector2(0,0);

		m_proCircle_1.AddComponent<Image>();
		m_proCircle_1.GetComponent<Image>().sprite = Circle;

		GameObject child = new GameObject();
		child.transform.SetParent(m_proCircle_1.transform);
		child.name = "ProgressCircle_child";
		child.transform.SetAsFirstSibling();

		child.AddComponent<RectTransform>();
		child.GetComponent<RectTransform>().anchorMax = new Vector2(1,1);
		child.GetComponent<RectTransform>().anchorMin = new Vector2(0,0);
		child.GetComponent<RectTransform>().localScale = new Vector3(0.85f,0.85f,0.85f);
		child.GetComponent<RectTransform>().offsetMax = new Vector2(0,0);
		child.GetComponent<RectTransform>().offsetMin = new Vector2(0,0);


		child.AddComponent<Image>();
		child.GetComponent<Image>().sprite = Circle;
		child.GetComponent<Image>().type = Image.Type.Filled;
		child.GetComponent<Image>().fillMethod = Image.FillMethod.Radial360;
		child.GetComponent<Image>().fillOrigin =2;
		child.GetComponent<Image>().fillAmount = (Old_LevelExp % 6)/6f;

		// Hidden until ActiveFillCircleAnim shows it.
		m_proCircle_1.SetActive(false);
	}

	//Image Object Scale Animation Setting
	void PanelFirstScale(GameObject ImageObject)
	{

		if(!ImageObject.activeSelf)
		{
			ImageObject.SetActive(true);
		}

		// Legacy clip over 0.5 s: x goes 0.3, 0.7, 0.5 while y goes 0.5, 0.3, 0.5, ending at half
		// scale on both axes.
		AnimationClip clip = new AnimationClip();
		clip.legacy = true;

		Keyframe[] keys = new Keyframe[3];

		keys[0] = new Keyframe(0f,0.3f);

		keys[1] =  new Keyframe(0.3f,0.7f);
		keys[2] =  new Keyframe(0.5f,0.5f);


		AnimationCurve _curve =  new AnimationCurve(keys);

		clip.SetCurve( string.Empty, typeof( Transform ), "localScale.x", _curve);

		keys[0] = new Keyframe(0f,0.5f);
		keys[1] = new Keyframe(0.3f,0.3f);
		keys[2] = new Keyframe(0.5f,0.5f);


		_curve = new AnimationCurve(keys);

		clip.SetCurve( string.Empty, typeof( Transform ), "localScale.y", _curve);



		// An existing Animation component is reused; the clip is stored under the same name on
		// each call.
		if( ImageObject.GetComponent<Animation>() == null )
		{
			ImageObject.AddComponent<Animation>();
		}
		ImageObject.GetComponent<Animation>().AddClip( clip, "ImageScale" );
		ImageObject.GetComponent<Animation>().Play( "ImageScale" );
	}

	// local Poditionを変えてText移動　左右自由設定　TextObject
	void TextMoveAnimation(GameObject TxtObject,int direct)
	{

		Invoke("ActiveFillCircleAnim",1f);


		AnimationClip clip = new AnimationClip();
		clip.legacy = true;

		Keyframe[] keys = new Keyframe[3];

		// x starts 800 units to one side, overshoots 100 past centre at 0.8 s and settles at 0 at
		// 1 s; direct 1 enters from the left, -1 from the right. The second curve holds y at -238.
		keys[0] = new Keyframe(0f,-800 * direct);

		keys[1] =  new Keyframe(0.8f,100 * direct);
		keys[2] =  new Keyframe(1f,0f);


		AnimationCurve _curve =  new AnimationCurve(keys);

		clip.SetCurve( string.Empty, typeof( Transform ), "localPosition.x", _curve);

		Keyframe[] _keys = new Keyframe[2];
		_keys[0] = new Keyframe(0,-238f);
		_keys[1] =  new Keyframe(1f,-238f);
		AnimationCurve _curve1 =  new AnimationCurve(_keys);

		clip.SetCurve( string.Empty, typeof( Transform ), "localPosition.y", _curve1);

		if( TxtObject.GetComponent<Animation>() == null )
		{
			TxtObject.AddComponent<Animation>();
		}
		TxtObject.GetComponent<Animation>().AddClip( clip, "TxtMove" );
		TxtObject.GetComponent<Animation>().Play( "TxtMove" );

		// Removed after 1.5 s, once the 1 s clip has ended.
		Destroy(TxtObject.GetComponent<Animation>(),1.5f);

	}

	//Image Animation
	void ImageObjectAnim()
	{
		// Runs 0.4 s after the flip: sets the final sprite and scales in the four badges, the
		// second of each pair 0.2 s later.
		You.GetComponent<Image>().sprite = Person_Circle;

		if(Img_level != null)
		AddImgAnim(Img_level,0f);

		if(Img_guest != null)
		 AddImgAnim(Img_guest,0.2f);

		if(m_guestImg_level != null)
			AddImgAnim(m_guestImg_level,0f);
		
		if(m_guestImg_guest != null)
			AddImgAnim(m_guestImg_guest,0.2f);

	}

	void AddImgAnim(GameObject ImageObject,float delta)
	{
		
		if(ImageObject == null)
		{
			return;
		}
		
		if(!ImageObject.activeSelf)
		{
			ImageObject.SetActive(true);
		}
		
		AnimationClip clip = new AnimationClip();
		clip.legacy = true;
		
		Keyframe[] keys = new Keyframe[2];
		
		// delta shifts both keys, so scale holds at 0 until delta and reaches 0.8 at 0.5 + delta.
		keys[0] = new Keyframe(0  + delta,0f);
		keys[1] =  new Keyframe(0.5f + delta,0.8f);
		
		
		AnimationCurve _curve =  new AnimationCurve(keys);
		
		clip.SetCurve( string.Empty, typeof( Transform ), "localScale.x", _curve);
		clip.SetCurve( string.Empty, typeof( Transform ), "localScale.y", _curve);
		
		
		if( ImageObject.GetComponent<Animation>() == null )
		{
			ImageObject.AddComponent<Animation>();
		}
		ImageObject.GetComponent<Animation>().AddClip( clip, "ImageScale" );
		ImageObject.GetComponent<Animation>().Play( "ImageScale" );
		
		// Removed after 1 s, after the longest clip (0.7 s with delta 0.2) has finished.
		Destroy(ImageObject.GetComponent<Animation>(),1f);
	}
}
