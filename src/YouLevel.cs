using UnityEngine;
using UnityEngine.UI;


public class YouLevel : MonoBehaviour {

	// Use this for initialization
	void Start () {

        // Each badge level covers six multiplayer levels. For example, at 14 the bar shows 2/6
        // full and the label shows 2.
        transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().fillAmount = GameData.multiLevel % 6 / 6f;

        transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>().text = (GameData.multiLevel / 6).ToString();
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
