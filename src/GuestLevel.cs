/*
 * At Start, fills a guest-level badge: the bar shows GameData.multiLevel2 modulo 6 as a fraction
 * of 6, the label shows multiLevel2 divided by 6, and the picture is taken from the
 * "w1600/status-assets" sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuestLevel : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
		array_sprite [0] = Resources.LoadAll<Sprite> ("w1600/status-assets");
		image_names [0] = "image1";
		image_names [1] = "image2";
		image_names [2] = "image3";

		transform.GetChild (1).GetChild (0).GetChild (0).GetComponent<Image> ().fillAmount = (GameData.multiLevel2 % 6) / 6.0f;

		transform.GetChild (1).GetChild (1).GetChild (0).GetComponent<Text> ().text = (GameData.multiLevel2 / 6).ToString();

		// guestNum / 6 - 1 indexes image_names, so guestNum must be 6 to 23: 12 gives index 1,
		// "image2".
		transform.GetChild (0).GetComponent<Image> ().sprite = getImage (image_names [(GameData.guestNum / 6) - 1]);
	}

    public Sprite [][] array_sprite = new Sprite[1][];
	string [] image_names = new string[3];
	public Sprite getImage(string name)
	{
		for (int i = 0; i < array_sprite[0].Length; i++)
		{
			if (array_sprite[0][i].name == name)
			{
				return array_sprite[0][i];
			}
		}
		return null;
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
