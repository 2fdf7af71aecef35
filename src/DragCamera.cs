/*
 * Left-button drags slide the main camera along world Z by the vertical drag distance from the
 * press point, checked every frame after other updates.
 */
using UnityEngine;

public class DragCamera : MonoBehaviour
{
	Vector3 dragOrigin;
	Vector3 oldPos;
	public float dragSpeed = 0.05f;

	void LateUpdate()
	{
		if(Input.GetMouseButtonDown(0))
		{
			dragOrigin = Input.mousePosition;
		}

		if(Input.GetMouseButton(0))
		{
			Vector3 pos = Camera.main.ScreenToViewportPoint(Input.mousePosition - dragOrigin);
			Vector3 move = new Vector3(0, 0, pos.y * dragSpeed);
			oldPos = Camera.main.transform.position;
			Camera.main.transform.Translate(move, Space.World);
			// A step past -1.9 or -1.2 is undone by restoring the pre-move position.
			if(Camera.main.transform.position.z < -1.9f || Camera.main.transform.position.z > -1.2f) {
				Camera.main.transform.position = oldPos;
			}
		}
	}
}
