/*
 * Shows a text message at the object's starting position, waits 0.46 s, then moves it upward over
 * 100 short steps. Before it deactivates itself, it fades out over the last ten steps.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[RequireComponent(typeof(Text))]
public class FloatingMessage : MonoBehaviour {
    
    Text text;
    Vector3 position;

	void Awake () {
	    text = GetComponent<Text>();
	    // The starting position is saved once, so every ShowMessage begins from the same place.
	    position = gameObject.transform.localPosition;
	}
	
	public void ShowMessage(string message) {
	    gameObject.SetActive(true);
        gameObject.transform.localPosition = position;
	    Color color = text.color;
        color.a = 1;
        text.color = color;
	    text.text = message;
	    StartCoroutine(AnimationCoroutine());
	}
    
    IEnumerator AnimationCoroutine() {
        Vector3 pos = gameObject.transform.localPosition;
        Color color = text.color;
	    yield return new WaitForSeconds(0.46f);
	    for (int i = 0; i < 100; i++) {
	        pos.y += i/50f;
	        gameObject.transform.localPosition = pos;
	        if (i >= 90) {
	            // Alpha goes from 0.1 at i = 90 down to 0.01 at i = 99, and then the object is
	            // deactivated.
	            color.a = (100-i)/100f;
	        }
	        text.color = color;
	        yield return new WaitForSeconds(0.01f);
	    }
	    gameObject.SetActive(false);
    }
}
