/*
 * Fills the resume popup's title and two button labels with localized strings from Lang.Str when
 * the object starts.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.UI;

public class ResumeChallengePopup : MonoBehaviour
{

	[SerializeField]
	private Text titleTxt;
	[SerializeField]
	private Text startNewGameTxt;
	[SerializeField]
	private Text continueTxt;
	
	void Start () {

		titleTxt.text = Lang.Str ("resume_challenge");
		startNewGameTxt.text = Lang.Str ("start_new_game");
		continueTxt.text = Lang.Str ("continue");
		
	}
}
