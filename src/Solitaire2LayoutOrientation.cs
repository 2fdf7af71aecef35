/*
 * Polls the screen every frame and raises OnOrientationChange only when the shape flips. A
 * wider-than-tall screen counts as landscape, and a square screen counts as portrait.
 */
using UnityEngine;

public class Solitaire2LayoutOrientation : MonoBehaviour {

	public delegate void Solitaire2LayoutAction(Orientation o);
	public static event Solitaire2LayoutAction OnOrientationChange;

	Orientation orientation;

	void Update() {
		if(orientation!=Orientation.Landscape && Screen.width > Screen.height) {
			orientation = Orientation.Landscape;
			if(OnOrientationChange!=null) OnOrientationChange(orientation);
		}

		else if(orientation!=Orientation.Portrait && Screen.width <= Screen.height) {
			orientation = Orientation.Portrait;
			if(OnOrientationChange!=null) OnOrientationChange(orientation);
		}
	}
}
