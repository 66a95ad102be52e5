using UnityEngine;

public class RateController : MonoBehaviour {

    public static RateController instance;
    public bool IsRated;

    public string ANDROID_APPID = "YOUR_ANDROID_APP_ID";

    /// <summary>
    /// A later copy destroys its own GameObject and returns before DontDestroyOnLoad.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
    }

    public void RateUs()
    {
        Application.OpenURL("market://details?id=" + ANDROID_APPID);
        // Set as soon as the link is opened, whatever the user does next.
        IsRated = true;
    }
}
