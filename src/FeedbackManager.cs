/*
 * Swaps the options panel for a feedback panel and back. ShowFeedbackPanel writes every localized
 * label and shows the question with its two answer buttons. ShowLikeButtons replaces those answers
 * with the review and sharing buttons. ReturnToOptions hides everything again. Labels are set only
 * in ShowFeedbackPanel, so ShowLikeButtons relies on it having run first for its button texts.
 */
using UnityEngine;

public class FeedbackManager : MonoBehaviour {

	[SerializeField] GameObject optionsPanel;

	[SerializeField] GameObject titleTxt;
	[SerializeField] GameObject likeBtn;
	[SerializeField] GameObject problemBtn;
	[SerializeField] GameObject reviewGPBtn;
	[SerializeField] GameObject fbBtn;
	[SerializeField] GameObject twitterBtn;
	[SerializeField] GameObject returnBtn;

	public void ShowFeedbackPanel ()
	{
		titleTxt.GetComponent<UnityEngine.UI.Text> ().text = Lang.Str ("do_you_like_this_app");
		// Each button's label is read from a child named Text; without that child Find returns
		// null and the lookup throws.
		likeBtn.transform.Find ("Text").GetComponent<UnityEngine.UI.Text> ().text = Lang.Str ("i_like_this_app");
		problemBtn.transform.Find ("Text").GetComponent<UnityEngine.UI.Text> ().text = Lang.Str ("there_is_a_problem");
		reviewGPBtn.transform.Find ("Text").GetComponent<UnityEngine.UI.Text> ().text = Lang.Str ("leave_a_review_on_GP");
		fbBtn.transform.Find ("Text").GetComponent<UnityEngine.UI.Text>().text = Lang.Str("share_with_facebook");
		twitterBtn.transform.Find ("Text").GetComponent<UnityEngine.UI.Text>().text = Lang.Str("share_with_twitter");

		// Review and sharing buttons stay hidden here; only ShowLikeButtons turns them on.
		optionsPanel.SetActive (false);
		titleTxt.SetActive (true);
		likeBtn.SetActive (true);
		problemBtn.SetActive (true);
		returnBtn.SetActive (true);
	}

	public void ShowLikeButtons ()
	{
		titleTxt.GetComponent<UnityEngine.UI.Text>().text = Lang.Str ("feedback_thank_you");
		likeBtn.SetActive (false);
		problemBtn.SetActive (false);
		// Each button starts at x = 1500 and eases back to its place; delays of 0, 0.3 and 0.6
		// seconds make the three arrive one after another.
		iTween.MoveFrom (reviewGPBtn, iTween.Hash ("x", 1500, "easeType", "easeOutElastic", "time", 0.6f));
		iTween.MoveFrom (fbBtn, iTween.Hash ("x", 1500, "easeType", "easeOutElastic", "time", 0.6f, "delay", 0.3f));
		iTween.MoveFrom (twitterBtn, iTween.Hash ("x", 1500, "easeType", "easeOutElastic", "time", 0.6f, "delay", 0.6f));
		reviewGPBtn.SetActive (true);
		fbBtn.SetActive (true);
		twitterBtn.SetActive (true);
	}

	public void ShareURL (string url)
	{
		Application.OpenURL (url);
	}

	public void ReturnToOptions ()
	{
		// Hides every feedback element, including ones not yet shown, so this works from either
		// stage.
		titleTxt.SetActive (false);
		likeBtn.SetActive (false);
		problemBtn.SetActive (false);
		reviewGPBtn.SetActive (false);
		fbBtn.SetActive (false);
		twitterBtn.SetActive (false);
		returnBtn.SetActive (false);

		optionsPanel.SetActive (true);

	}

}
