/*
 * Fills the end-of-challenge popup with the coin count, the number of games and the best challenge
 * score.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndChallengePopup : MonoBehaviour {
    [SerializeField] private Text coinsTxt;
    [SerializeField] private Text gamesTxt;
    [SerializeField] private Text recordTxt;
    [SerializeField] private Text newRecordTxt;

	public void Init(int coins, int games, bool newRecord){
        coinsTxt.text = coins.ToString();
        gamesTxt.text = "(" + games + " games)";
        recordTxt.text = "Record: "+KoiKoiChallengeSave.BestScore();
        // Exactly one of the two is visible: the plain record line when no record was set, the
        // new-record banner otherwise.
        recordTxt.gameObject.SetActive(!newRecord);
        newRecordTxt.gameObject.SetActive(newRecord);
	}
}
