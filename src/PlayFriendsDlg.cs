/*
 * Fills four text objects with localised strings through one of two entry points and then shows
 * the dialog; CloseDlg hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayFriendsDlg : MonoBehaviour
{
    public GameObject text_title;
    public GameObject text_FacebookBtn;
    public GameObject text_NoThanksBtn;
    public GameObject text;

    // Use this for initialization
    void Start()
    {
        
    }

    /// <summary>
    /// Each referenced object must carry a Text component, or GetComponent returns null and the
    /// assignment throws.
    /// </summary>
    public void OnClickPlayFreindBtn()
    {
        text_title.GetComponent<Text>().text = LanguageHandler.language.fb_login;
        text_FacebookBtn.GetComponent<Text>().text = LanguageHandler.language.login_to_fb;
        text_NoThanksBtn.GetComponent<Text>().text = LanguageHandler.language.no_thanks;
        text.GetComponent<Text>().text = LanguageHandler.language.fb_subtitle;
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the same layout with the unlock title, and empties the subtitle so the earlier text
    /// does not linger.
    /// </summary>
    public void OnClickFacebookBtn()
    {
        text_title.GetComponent<Text>().text = LanguageHandler.language.login_to_unlock;
        text_FacebookBtn.GetComponent<Text>().text = LanguageHandler.language.login_to_fb;
        text_NoThanksBtn.GetComponent<Text>().text = LanguageHandler.language.no_thanks;
        text.GetComponent<Text>().text = string.Empty;
        this.gameObject.SetActive(true);
    }


    // Update is called once per frame
    void Update()
    {
        
    }

    public void CloseDlg()
    {
        this.gameObject.SetActive(false);
    }
    
}
