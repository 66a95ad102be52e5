using UnityEngine;

/// <summary>
/// Names an entry of the options panel; MenuPanelController.OnMenuBtnClick acts on btn_name.
/// </summary>
public class ButtonScript : MonoBehaviour {

	public string btn_name;
}
