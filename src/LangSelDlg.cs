/*
 * A language picker with three toggles, en, fr and sp, mapped to the codes "eng", "fr" and "es".
 * Start turns on only the toggle for GameData.languageName. Update polls every frame; when a
 * different toggle is on, it stores that code, reinitializes the language and game data, and
 * reloads MainScene after 0.2 s. OnClose only hides the dialog with a sound.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LangSelDlg : MonoBehaviour {

    [SerializeField] GameObject en;
    [SerializeField] GameObject fr;
    [SerializeField] GameObject sp;

    int cur_sel;
    int prev_sel;
    public int num_opts;
    GameObject[] array_opt = new GameObject[3];

    string[] lang_names = new string[3];

    

    private string getCurLangName()
    {
        return GameData.languageName;
    }

    private void setCurLangName(string name)
    {
        GameData.languageName = name;
    }

    /// <summary>
    /// Any name other than "eng" or "es" maps to index 1, the fr toggle.
    /// </summary>
    private int getLangIndex(string langName)
    {
        if (langName == "eng")
            return 0;
        if (langName == "es")
            return 2;
        return 1;
    }

    // Use this for initialization
    void Start ()
    {

        cur_sel = 0;
        prev_sel = 0;

        array_opt[0] = en;
        array_opt[1] = fr;
        array_opt[2] = sp;

        num_opts = 3;

        // Indexes must match array_opt: 0 en, 1 fr, 2 sp.
        lang_names[0] = "eng";
        lang_names[2] = "es";
        lang_names[1] = "fr";

        cur_sel = getLangIndex(GameData.languageName);
        prev_sel = cur_sel;


        for (int i = 0; i < num_opts; i++)
        {
            if (i == cur_sel)
            {
                // Here i equals cur_sel and prev_sel, so this turns on toggle i.
                array_opt[prev_sel].GetComponent<Toggle>().isOn = true;
            }
            else
            {
                array_opt[i].GetComponent<Toggle>().isOn = false;
            }
        }

    }
	
	// Update is called once per frame
	void Update ()
    {
        // The current toggle is forced back on each frame, so clicking it off does nothing; only
        // turning on another toggle counts as a change.
        prev_sel = cur_sel;

        for (int i = 0 ; i < num_opts ; i ++)
        {
            if (i == prev_sel)
            {
                array_opt[prev_sel].GetComponent<Toggle>().isOn = true;
            }
            else
            {
                if (array_opt[i].GetComponent<Toggle>().isOn)
                {
                    array_opt[i].GetComponent<Toggle>().isOn = true;
                    cur_sel = i;
                    setCurLangName(lang_names[cur_sel]);
                    array_opt[prev_sel].GetComponent<Toggle>().isOn = false;
                    // prev_sel moves to the new choice and the old toggle is switched off, so the
                    // next frames find no other toggle on and do not trigger the reload again.
                    prev_sel = i;
                    LanguageHandler.InitializeLanguage();
                    GameData.InitilizeData();
                    StartCoroutine("destroyDlg");
                }
            }
        }
	}

    public void OnShowDlg()
    {
        gameObject.SetActive(true);
    }

    IEnumerator destroyDlg()
    {
        yield return new WaitForSeconds(0.2f);
        // Reloading MainScene rebuilds its texts in the newly chosen language.
        Application.LoadLevel("MainScene");
    }
    public void OnClose()
    {
        // Needs an object named "Main Camera" with an AudioSource in the open scene.
        GameObject.Find("Main Camera").GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_Popup_Disappear") as AudioClip;
        GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();
        gameObject.SetActive(false);
    }

}
