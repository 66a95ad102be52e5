using UnityEngine;

/// <summary>
/// The status dialog that MainSceneController opens for a category in Status mode.
/// </summary>
public class StatusDlgController : MonoBehaviour {

	public void OnClickCloseBtn(){
		GameObject.Find("Main Camera").GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_Popup_Disappear") as AudioClip;
		GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();
		gameObject.SetActive(false);
	}
}
