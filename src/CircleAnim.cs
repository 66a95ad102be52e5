/*
 * Shows a row of five pulsing, bobbing circles inside this UI element when clicked. Start spreads
 * five slot positions evenly across the element's width. OnClick spawns one Image object per slot
 * with a 0.1 s stagger, and each gets a legacy ping-pong bounce that destroys it after 5 seconds.
 * While m_isInit is true, Update fades each circle's alpha up and down.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CircleAnim : MonoBehaviour
{
    private GameObject[] Circle_A = new GameObject[5];
    public Sprite m_cirImg;
    private Vector3[] Circle_pos = new Vector3[5];
    private MultiGameSceneController controller;
    /// <summary>
    /// Per-circle fade direction: 1 fades out, 0 fades in.
    /// </summary>
    private int[] mode = new int[5];
    /// <summary>
    /// Turns on the alpha pulsing in Update; OnClick sets it.
    /// </summary>
    public bool m_isInit;
    private bool isRequested;   

    void Start()
    {
        controller = GameObject.Find("Main Camera").GetComponent<MultiGameSceneController>();
        m_isInit = false;
        
        // The anchor span scaled by GameData.can_Size gives the element's width and height in the
        // same units as can_Size.
        Vector2 anchor = GetComponent<RectTransform>().anchorMax - GetComponent<RectTransform>().anchorMin;
        Vector2 resolution = Vector2.zero;

        resolution.x = anchor.x * GameData.can_Size.x;
        resolution.y = anchor.y * GameData.can_Size.y;

        // Splits the width into six gaps for five circles; e.g. a width of 600 gives 100, so x =
        // -200, -100, 0, 100, 200.
        float width = resolution.x / (5 + 1);

        for (int i = 0; i < 5; i++) {
            Circle_pos[i].x = -width * 2 + i * width;
            Circle_pos[i].y = 0;
            Circle_pos[i].z = 0;
        }

        isRequested = false;
    }
    public void OnClick() {
        // Starts the pulsing and resets every circle to fade in, then launches one spawn coroutine
        // per slot.
        m_isInit = true;

        for (int i = 0; i < 5; i++) {
            mode[i] = 0;
            // Stops the Animator on child 1 and blanks the Text on child 0 before the circles
            // appear.
            transform.GetChild(1).GetComponent<Animator>().enabled = false;
            transform.GetChild(0).GetComponent<Text>().text = string.Empty;
            StartCoroutine(AddCircleObject(gameObject, i));
        }       
    }
   
    // Update is called once per frame
    void Update()
    {
        if (m_isInit)
        {
            for (int i = 0; i < 5; i++)
            {
                // A destroyed circle compares equal to null under Unity's overloaded ==, so
                // circles removed after 5 s are skipped.
                if (Circle_A[i] != null)
                {
                    float a = Circle_A[i].GetComponent<Image>().color.a;
                    // A new Image starts at alpha 1, so its first frame flips it to fade-out: 1.0
                    // → 0.9 → … → about 0, then it climbs back. The step is 0.1 per frame, so the
                    // speed depends on the frame rate.
                    if ( a >= 0.99f)
                        mode[i] = 1;
                    else if ( a <= 0.01f)
                        mode[i] = 0;

                    if (mode[i] == 1)
                    {
                        // Writing a new Color also forces RGB to white.
                        Circle_A[i].GetComponent<Image>().color = new Color(1, 1, 1, a - 0.1f);
                    }
                    else if (mode[i] == 0)
                    {
                        Circle_A[i].GetComponent<Image>().color = new Color(1, 1, 1, a + 0.1f);
                    }
                }
            }
        }
        else
            return;

    }
    IEnumerator AddCircleObject(GameObject Parent, int index)
    {
        // Staggers the spawns left to right: index 0 appears at once and index 4 after 0.4 s.
        yield return new WaitForSeconds(0.1f * index);
        Circle_A[index] = new GameObject();
        Circle_A[index].transform.SetParent(this.gameObject.transform);
        Circle_A[index].name = "CircleObj" + index.ToString();
        Circle_A[index].AddComponent<RectTransform>();
        Circle_A[index].GetComponent<RectTransform>().sizeDelta = new Vector2(50, 50);
        Circle_A[index].GetComponent<RectTransform>().localPosition = (Circle_pos[index]);
        Circle_A[index].GetComponent<RectTransform>().localScale = new Vector3(0.5f, 0.5f, 0.5f);
        Circle_A[index].AddComponent<Image>();
        Circle_A[index].GetComponent<Image>().sprite = m_cirImg;

        AddAnimation(Circle_A[index],index);
    }


    void AddAnimation(GameObject Obj,int index)
    {
        AnimationClip clip = new AnimationClip();
        // The Animation component only plays legacy clips.
        clip.legacy = true;

        UnityEngine.Keyframe[] frames = new UnityEngine.Keyframe[3];


        // Because slot y is 0, the circle moves from -20 to +20 and back to -20 over 0.6 s.
        frames[0] = new UnityEngine.Keyframe(0f,(Circle_pos[index].y-20));
        frames[1] = new UnityEngine.Keyframe(0.3f, Circle_pos[index].y + 20);
        frames[2] = new UnityEngine.Keyframe(0.6f, Circle_pos[index].y - 20);

        AnimationCurve posy = new AnimationCurve(frames);

        // A flat x curve holds each circle at its own slot while the clip drives localPosition.
        frames[0] = new UnityEngine.Keyframe(0f, (Circle_pos[index].x));
        frames[1] = new UnityEngine.Keyframe(0.3f, Circle_pos[index].x);
        frames[2] = new UnityEngine.Keyframe(0.6f, Circle_pos[index].x);

        AnimationCurve posx = new AnimationCurve(frames);

        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", posy);
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", posx);

        clip.wrapMode = UnityEngine.WrapMode.PingPong;

        if (Obj.GetComponent<Animation>() == null)
        {
            Obj.AddComponent<Animation>();
        }
        
        Obj.GetComponent<Animation>().AddClip(clip, "CircleMove");

        Obj.GetComponent<Animation>().Play("CircleMove");

        // Each circle lives 5 s from its spawn, and the coroutines are staggered, so the circles
        // disappear in the same left-to-right order.
        Destroy(Obj, 5.0f);
    }
}
