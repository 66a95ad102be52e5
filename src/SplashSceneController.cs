/*
 * Loads saved data, prepares game data and language, records the canvas size, then moves to
 * MainScene after one second.
 */
using UnityEngine;
using System.Collections;

public class SplashSceneController : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        GameData.ReadSaveData();
        GameData.InitilizeData();
        
        LanguageHandler.InitializeLanguage();
        StartCoroutine("Wait");
        // Requires a GameObject named Canvas with a RectTransform; this runs in the same frame the
        // coroutine starts, before the scene changes.
        GameData.can_Size = GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta;
        
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(1f);
        Application.LoadLevel("MainScene");
        Destroy(this);
    }
}
