/*
 * Controls the main scene's game-mode dialog: child 0 picks the mode and child 1 picks the
 * difficulty. Progression records the mode and loads MapScene after a 0.4 s closing animation.
 * Infinite records the mode, plays the same animation, then swaps child 0 for the difficulty
 * panel, whose buttons set GameData.m_diff and load GameScene. OnEnable fills in the localized
 * labels, loads the category icons used for the difficulty panel's watermark, and shows a banner
 * ad; CloseDlg hides the dialog and closes the banner.
 */
using UnityEngine;
using System.Collections;
using Secret;
using UnityEngine.UI;

public class DlgPanelController : MonoBehaviour {

    MainSceneController controller;
    /// <summary>
    /// Filled in OnEnable, which Unity runs before Start on first activation, so getWaterMarkSprite
    /// can use it from Start.
    /// </summary>
    Sprite[] sprite_data;
    
    public void PlayInfinite()
    {
        controller.GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_Popup_Disappear") as AudioClip;
        controller.GetComponent<AudioSource>().Play();

        GameData.m_mode = GameMode.Infinite;
        // Clearing and then reassigning the controller installs dlg1, so the Destroy state played
        // next comes from dlg1.
        transform.GetChild(0).GetComponent<Animator>().runtimeAnimatorController = null;
        transform.GetChild(0).GetComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animation/dlg1");
        transform.GetChild(0).GetComponent<Animator>().Play("Destroy");
        // The coroutine is started by name, so renaming waitInfinite breaks this without a compile
        // error.
        StartCoroutine("waitInfinite");        
    }
    public void PlayProgression()
    {
        controller.GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_Click") as AudioClip;
        controller.GetComponent<AudioSource>().Play();

        GameData.m_mode = GameMode.Progression;
        transform.GetChild(0).GetComponent<Animator>().runtimeAnimatorController = null;
        transform.GetChild(0).GetComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animation/dlg1");
        transform.GetChild(0).GetComponent<Animator>().Play("Destroy");
        StartCoroutine("waitProgress");        
    }

    IEnumerator waitProgress()
    {
        // The 0.4 s delay lets the Destroy animation play before the scene changes.
        yield return new WaitForSeconds(0.4f);

        Application.LoadLevel("MapScene");
    }
    IEnumerator waitInfinite()
    {
        yield return new WaitForSeconds(0.4f);

        controller.GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_Popup_Appear") as AudioClip;
        controller.GetComponent<AudioSource>().Play();

        // Hides the mode picker and shows the difficulty picker in its place.
        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(1).gameObject.SetActive(true);

    }
    public void PlayInfiniteGame(int diff)
    {
        controller.GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_Popup_Disappear") as AudioClip;
        controller.GetComponent<AudioSource>().Play();

        // The button's integer is cast straight to Difficulty, so each button's value must match
        // an enum value.
        GameData.m_diff = (Difficulty)diff;
        Application.LoadLevel("GameScene");
    }
    public void CloseDlg()
    {
        // Reactivates both panels, since waitInfinite left child 0 inactive, so the dialog opens
        // fully again next time.
        transform.GetChild(0).gameObject.SetActive(true);
        transform.GetChild(1).gameObject.SetActive(true);

        controller.GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_Popup_Disappear") as AudioClip;
        controller.GetComponent<AudioSource>().Play();
        
        transform.gameObject.SetActive(false);
        AdmobController.instance.CloseBannerAd();
    }

    void Start () {
        controller = GameObject.Find("Main Camera").GetComponent<MainSceneController>();
        // Index -1 means no current category, and the watermark is left unchanged.
        if (GameData.m_currentCatagoryIndex != -1)
           transform.GetChild(1).Find("Image_bg").GetComponent<Image>().sprite = getWaterMarkSprite(GameData.m_catagories[GameData.m_currentCatagoryIndex]["waterMark"].ToString());
    }

    public void OnEnable()
    {

        sprite_data = Resources.LoadAll<Sprite>("Catagory_Icon");

        Transform obj = transform.GetChild(0);
        obj.Find("Text_1").GetComponent<Text>().text =LanguageHandler.language.pick_your_game_mode;
        obj.Find("Text_2").GetComponent<Text>().text = LanguageHandler.language.infinite;
        obj.Find("Text_3").GetComponent<Text>().text = LanguageHandler.language.choose_your_diff_msg;
        obj.Find("Text_4").GetComponent<Text>().text = LanguageHandler.language.progression;
        obj.Find("Text_5").GetComponent<Text>().text = LanguageHandler.language.progress_through_msg;
        obj.Find("Button_PlayForInfinite").GetChild(0).GetComponent<Text>().text = LanguageHandler.language.play;
        obj.Find("Button_PlayForProgression").GetChild(0).GetComponent<Text>().text = LanguageHandler.language.play;

        obj = transform.GetChild(1);
        obj.Find("Text_1").GetComponent<Text>().text = LanguageHandler.language.choose_difficulty;
        obj.Find("Button_1").GetChild(0).GetComponent<Text>().text = LanguageHandler.language.easy;
        obj.Find("Button_2").GetChild(0).GetComponent<Text>().text = LanguageHandler.language.medium;
        obj.Find("Button_3").GetChild(0).GetComponent<Text>().text = LanguageHandler.language.hard;

        if (GameData.m_currentCatagoryIndex != -1)
            transform.GetChild(1).Find("Image_bg").GetComponent<Image>().sprite = getWaterMarkSprite(GameData.m_catagories[GameData.m_currentCatagoryIndex]["waterMark"].ToString());

        AdmobController.instance.ShowBanner();

    }
    public Sprite getWaterMarkSprite(string name)
    {
        for (int i = 0; i < sprite_data.Length; i++)
        {
            // Asset names lack the extension, so ".png" is appended before comparing; e.g. a
            // sprite named "animals" matches "animals.png". Returns null when nothing matches.
            string sprite_name = sprite_data[i].name + ".png";
            
            if (sprite_name == name)
            {
                return sprite_data[i];
            }
        }
        return null;
    }

}
