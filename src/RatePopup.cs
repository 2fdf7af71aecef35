/*
 * Localized rate-the-app popup. It clears the display flag whenever it is shown, so
 * HomeUIManager's Start will not open it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class RatePopup : MonoBehaviour {
	
	[SerializeField] private Text text;
	[SerializeField] private Text rateBtnText;
	[SerializeField] private Text noRateBtnText;

	private void OnEnable()
	{
		text.text = Lang.Str("rate_popup_text");
		rateBtnText.text = Lang.Str("rate_popup_rate_btn");
		noRateBtnText.text = Lang.Str("rate_popup_no_rate_btn");
		Save.SaveDisplayRatePopup (false);
	}

	/// <summary>
	/// Opens the URL given by the caller, then closes the popup.
	/// </summary>
	public void RateBtnClicked(string url)
	{
		Application.OpenURL(url);
		gameObject.SetActive (false);
	}

	public void NoRateBtnClicked()
	{
		gameObject.SetActive (false);
	}
}
