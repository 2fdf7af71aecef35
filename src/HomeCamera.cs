/*
 * Drives the home camera's Animator through a Play bool, and on Awake sets the main camera's music
 * volume from saved settings.
 */
using UnityEngine;

public class HomeCamera : MonoBehaviour {

	private Animator animator;


	void Awake()  {
		animator = GetComponent<Animator> ();
		Camera.main.GetComponent<AudioSource>().volume = Save.MusicVolume();
	}

	public void Home () {
		// Re-enables the animator because StopAnimator may have turned it off.
		animator.enabled = true;
		animator.SetBool ("Play", false);
	}

	public void Play () {
		animator.enabled = true;
		animator.SetBool ("Play", true);
	}

	public void StartAnimator () {
		animator.enabled = true;
	}

	public void StopAnimator () {
		animator.enabled = false;
	}




}
