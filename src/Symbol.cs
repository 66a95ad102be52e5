/*
 * Plays an animation on the attached Animator when the object is clicked.
 */
using UnityEngine;

using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Symbol : MonoBehaviour,IPointerUpHandler,IPointerDownHandler,IPointerClickHandler {
	
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    
    public void OnPointerUp(PointerEventData eventData)
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
    }

    public void DrawSymbolPlay()
    {      
        GetComponent<Animator>().enabled=(true);
        GetComponent<Animator>().runtimeAnimatorController = null;
        // The controller is cleared before the one loaded from Resources is assigned, so the
        // Animator rebinds and the animation starts again from its default state on each click.
        GetComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animation/Image 1");
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        DrawSymbolPlay();
    }
    
}
