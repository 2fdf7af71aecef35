/*
 * Sets the attached Text to the localized challenge info string at Start.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class ChallengeInfoText : MonoBehaviour {

    // Use this for initialization
    void Start () {
        GetComponent<Text>().text = Lang.Str("challenge_info");
	}
}
