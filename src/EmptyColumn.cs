/*
 * Checks each frame whether the mouse lies inside the screen rectangle of the "Front" sprite and
 * exposes the answer through MouseOver. BoundsToScreenRect builds that rectangle by projecting two
 * opposite corners of the sprite bounds.
 */
using UnityEngine;

public class EmptyColumn : MonoBehaviour {
    private bool mouseOver;
    public bool MouseOver {
        get {
            return mouseOver;
        }
    }

    private void Update() {
        Vector3 pos = Input.mousePosition;
        Rect rect = BoundsToScreenRect(this.transform.Find("Front").GetComponent<SpriteRenderer>().bounds);
        if (rect.xMin < pos.x && rect.xMax > pos.x && rect.yMax > pos.y && rect.yMin < pos.y) {
            mouseOver = true;
        } else {
            mouseOver = false;
        }
    }

    public Rect BoundsToScreenRect(Bounds bounds) {
        // Projects the top-left and bottom-right corners of the bounds. The height is the second
        // projected y minus the first.
        var extentPoints = new Vector3[] { Camera.main.WorldToScreenPoint (new Vector3 (bounds.min.x, bounds.max.y, bounds.min.z)),
									   Camera.main.WorldToScreenPoint (new Vector3 (bounds.max.x, bounds.min.y, bounds.max.z))
        };
		Vector3 min = extentPoints[0];
        Vector3 max = extentPoints[1];
		return new Rect (min.x, min.y, max.x - min.x, -(min.y - max.y));
    }
}
