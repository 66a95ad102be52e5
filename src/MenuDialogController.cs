/*
 * Options dialog that shows GameData.isTimerOn and isSoundOn through toggles and labels and plays
 * sounds through the AudioSource on the object named "Main Camera". Start finds the camera and
 * brings both toggles in line with the saved values. Each toggle handler writes GameData, saves
 * it, and then refreshes its label and toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuDialogController : MonoBehaviour {
    GameObject maincamera;
	public Text timertxt,soundtxt;
    public Toggle timertoggle,soundtoggle;
    public string AppId;

	// Use this for initialization
	void Start () {
        // Found by name, so CloseDlg and HomeBtn need an object called "Main Camera" that has an
        // AudioSource.
        maincamera = GameObject.Find("Main Camera");
        TimerData();
        SoundData();
		
	}
	
	public void CloseDlg()
    {
        maincamera.transform.GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_Popup_Disappear") as AudioClip;
        maincamera.transform.GetComponent<AudioSource>().Play();
		transform.gameObject.SetActive (false);
	}

	public void HomeBtn()
    {
        maincamera.transform.GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_Popup_Disappear") as AudioClip;
        maincamera.transform.GetComponent<AudioSource>().Play();
		Application.LoadLevel ("MainScene");

	}

	public void RateBtn()
    {
        RateController.instance.RateUs();
	}

    public void TimerBtn(Toggle t)
    {
        // GameData is changed and saved first, so the refresh below reads the new value.
        GameData.isTimerOn = t.isOn;
        GameData.WriteSaveData();
        TimerData();

        
    }



    public void SoundBtn(Toggle t)
    {
        GameData.isSoundOn = t.isOn;
        GameData.WriteSaveData();
        SoundData();

    }

    /// <summary>
    /// Sets the label and the toggle from GameData. Start calls it too, so the dialog opens showing
    /// the saved setting.
    /// </summary>
    void SoundData()
    {
        if (GameData.isSoundOn)
        {
            soundtxt.text = "Sound On";
            soundtoggle.isOn = true;
        }
        else
        {
            soundtxt.text = "Sound Off";
            soundtoggle.isOn = false;
        }
    }

    void TimerData()
    {
		if (GameData.isTimerOn)
        {
            timertxt.text = "Timer On";
            timertoggle.isOn = true;
        }
        else
        {
            timertxt.text = "Timer Off";
            timertoggle.isOn = false;
        }
    }


}
