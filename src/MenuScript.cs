using UnityEngine;

/// <summary>
/// Opens the options panel from a button.
/// </summary>
public class MenuScript : MonoBehaviour {

	public GameObject menuPanel;
	
	// Use this for initialization
	void Start () {
		
	    	// The panel starts hidden; enabling it runs its OnEnable slide-in.
	    	menuPanel.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Enabling the panel starts its slide-in through OnEnable.
	/// </summary>
	public void OnClick1(){
		
		menuPanel.SetActive(true);
	}
}
