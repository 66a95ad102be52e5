/*
 * Runs the matchmaking dialog. OnEnable picks a guest level once per match, slides the panel in
 * from the right and starts Delayt. Delayt plays a looping sound, fills in localized labels,
 * slides the You card in and starts PlayFindOpponentAnim. Update types the finding text letter by
 * letter while isAnimContinue is set. After ten seconds, wait either returns to the main scene if
 * close was clicked, or slides the Guest card in and loads the multiplayer scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class FindOppDlgController : MonoBehaviour {
	
	GameObject text_finding;
	int		n_letter;
	string	finding_str;
	int		letter_index;
	float	prev_time;
	bool	isMaintain;
	bool    isClickCloseBtn;
	bool	isAnimContinue;
	GameObject mainCamera;

	/// <summary>
	/// Sets the level bar and number for both cards; the guest level is 6 or 12, so its fill is 0
	/// and its label reads "1" or "2".
	/// </summary>
	private void start()
	{

		Transform you = transform.Find("panel").Find("You");
		Transform guest = transform.Find("panel").Find("Guest");
		you.gameObject.SetActive(false);

		you.GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().fillAmount = GameData.multiLevel % 6 / 6f;
		you.GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>().text = (GameData.multiLevel / 6).ToString();

		GameData.multiLevel2 = UnityEngine.Random.Range(1, 3) * 6;
		guest.GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().fillAmount = GameData.multiLevel2 % 6 / 6f;
		guest.GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>().text = (GameData.multiLevel2 / 6).ToString();
	}

	void OnEnable()
	{
		// hasMatched makes the guest level be rolled only once, so re-enabling the dialog keeps
		// the same opponent.
		if (!GameData.hasMatched)
		{
			GameData.multiLevel2 = UnityEngine.Random.Range(1, 3) * 6;
			GameData.guestNum = GameData.multiLevel2;
			GameData.hasMatched = true;
		}

		Transform you = transform.Find("panel").Find("You");
		you.gameObject.SetActive(false);
		// Starts 920 units to the right and tweens to the centre in 0.15 s; the lambdas fetch the
		// RectTransform again on each tween step.
		GetComponent<RectTransform>().localPosition = new Vector3(920, 0, 0);

		DOTween.To(() => GetComponent<RectTransform>().localPosition, pos => GetComponent<RectTransform>().localPosition = pos, new Vector3(0, 0, 0), 0.15f);

		GameObject only_text_finding = transform.Find("panel").Find("Text").gameObject;
		only_text_finding.SetActive(false);

		StartCoroutine(Delayt());
	}
	
	IEnumerator PlayFindOpponentAnim()
	{
		// Update returns early once isAnimContinue is false, which stops the typing; wait then
		// takes over.
		yield return new WaitForSeconds(10);
		isAnimContinue = false;
		StartCoroutine(wait());
		GetComponent<Animator>().enabled = false; 
	}

	IEnumerator wait()
	{
		yield return new WaitForSeconds(4);

		// The close flag is read only after the four-second wait, so a click during that time
		// still counts and skips the guest animation.
		if (!isClickCloseBtn)
		{
			GetComponent<Animator>().enabled = true;
			GameObject guest = transform.GetChild(0).Find("Guest").gameObject;
			guest.SetActive(true);
			AnimationClip anim2 = new AnimationClip();
			anim2.legacy = true;
			Keyframe[] key2 = new Keyframe[2];
			// Mirrors the You clip: x goes from 500 to 200 over 0.8 s while y holds at 250.
			key2[0] = new Keyframe(0.0f, 500.0f);
			key2[1] = new Keyframe(0.8f, 200.0f);

			Keyframe[] key2_y = new Keyframe[2];
			key2_y[0] = new Keyframe(0.0f, 250.0f);
			key2_y[1] = new Keyframe(0.8f, 250.0f);

			AnimationCurve curv2 = new AnimationCurve(key2);
			anim2.SetCurve("", typeof(Transform), "localPosition.x", curv2);

			AnimationCurve curv2_y = new AnimationCurve(key2_y);
			anim2.SetCurve("", typeof(Transform), "localPosition.y", curv2_y);

			guest.GetComponent<Animation>().AddClip(anim2, "guest");
			guest.GetComponent<Animation>().Play("guest");

			isAnimContinue = true;
			// Clearing isMaintain lets Update resume typing at once for the last 1.5 s.
			isMaintain = false;
			
			yield return new WaitForSeconds(1.5f);
		}

		if (isClickCloseBtn)//quit button
		{
			Application.LoadLevel("MainScene");
		}
		else
		{
			// Resets the win and loss counts before the multiplayer scene loads.
			GameData.winNum = GameData.loseNum = 0;
			Application.LoadLevel("MultiGameScene");
		}
	}

	IEnumerator delay(int i)
	{
		// Waits half a second per index, so i = 3 appends its letter after 1.5 s.
		yield return new WaitForSeconds(0.5f * i);
		text_finding.GetComponent<Text>().text += finding_str[i];

		if (i >= n_letter)
		{
			text_finding.GetComponent<Text>().text = "";
		}
	}

	IEnumerator maintain()
	{
		yield return new WaitForSeconds(1.5f);
	}

	void Update()
	{
		if (!isAnimContinue) return;

		// After the last letter, isMaintain keeps the full text on screen for one second before it
		// is cleared and retyped.
		if (isMaintain == true && Time.time - prev_time < 1) return;

		if(isMaintain == true)
		{
			text_finding.GetComponent<Text>().text = "";
			isMaintain = false;
		}

		// One letter about every 0.1 s; finding_str and n_letter must be set by Delayt first, and an
		// empty string would index past its end.
		if (Time.time - prev_time > 0.1f)
		{
			prev_time = Time.time;
			text_finding.GetComponent<Text>().text += finding_str[letter_index];
			letter_index++;
			isMaintain = false;
			// Wraps letter_index to 0 so the text retypes in a loop.
			if (letter_index == n_letter)
			{
				letter_index = 0;
				isMaintain = true;
			}
		}
	}

	IEnumerator Delayt()
	{
		// The 0.2 s wait outlasts the 0.15 s slide-in tween, so the cards appear after the panel
		// is in place.
		yield return new WaitForSeconds(0.2f);

		mainCamera = GameObject.Find("Main Camera");
		mainCamera.GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_FindingOpponentLoop") as AudioClip;
		mainCamera.GetComponent<AudioSource>().Play();
		text_finding = transform.Find("panel").Find("Find").gameObject;

		finding_str = LanguageHandler.language.finding_opponent;
        // Update indexes finding_str up to n_letter, so both values must be set before
        // isAnimContinue turns on.
        n_letter = finding_str.Length;

        text_finding.GetComponent<Text>().text = "";

		prev_time = Time.time;

		transform.GetChild(0).Find("Guest").GetChild(2).GetComponent<Text>().text = LanguageHandler.language.guest;
		transform.GetChild(0).Find("You").GetChild(2).GetComponent<Text>().text = LanguageHandler.language.you;

		transform.GetChild(0).Find("Guest").gameObject.SetActive(false);

		isAnimContinue = true;

		GameObject you = transform.GetChild(0).Find("You").gameObject;
		you.SetActive(true);
		GameObject text = transform.Find("panel").Find("Text").gameObject;
		text.SetActive(true);


		AnimationClip anim1 = new AnimationClip();
		anim1.legacy = true;
		Keyframe[] key1 = new Keyframe[2];
		key1[0] = new Keyframe(0.0f, -500.0f);
		key1[1] = new Keyframe(0.8f, -200.0f);

		Keyframe[] key1_y = new Keyframe[2];
		key1_y[0] = new Keyframe(0.0f, 250.0f);
		key1_y[1] = new Keyframe(0.8f, 250.0f);

		AnimationCurve curv1 = new AnimationCurve(key1);
		anim1.SetCurve("", typeof(Transform), "localPosition.x", curv1);

		AnimationCurve curv1_y = new AnimationCurve(key1_y);
		anim1.SetCurve("", typeof(Transform), "localPosition.y", curv1_y);

		you.GetComponent<Animation>().AddClip(anim1, "you");
		you.GetComponent<Animation>().Play("you");

		// Started by name; its ten-second wait sets how long the search appears to take.
		StartCoroutine("PlayFindOpponentAnim");
	}


	public void OnClickCloseBtn()
	{
		// Only sets a flag: the scene changes when wait finishes its delay, not at the moment of
		// the click.
		isClickCloseBtn = true;
	}


}
