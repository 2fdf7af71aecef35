/*
 * Sets the rewarded-ad popup's title to its localized string once, on start.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.UI;

public class RewardedAdsPopup : MonoBehaviour
{

	[SerializeField]
	private Text titleTxt;
	
	void Start () {

		titleTxt.text = Lang.Str ("rewarded_ad_popup_title");
		
	}
}
