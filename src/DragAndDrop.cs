/*
 * Turns mouse input into card drags. A press raycasts for a card. While the button is held, the
 * card follows the cursor through Solitaire2Card.OnDrag. A release broadcasts OnDrop with the card
 * and the position it had at press time. target, offset and screenSpace carry the state from press
 * to release.
 */
using UnityEngine;

public class DragAndDrop : MonoBehaviour {
    public static event DragAndDropAction OnDrop;
    public delegate void DragAndDropAction(Card card, Vector3 initialPosition);
    public Vector3 screenSpace;
    public Vector3 offset;
    private bool _mouseState;
    GameObject target;
    Vector3 initialPosition;
    
    private void Update() {
        if (Input.GetMouseButtonDown(0)) {
            RaycastHit hitInfo;
            target = GetClickedObject(out hitInfo);
            // Only a card whose CanBeDragged passes starts a drag. Keeping its screen depth and
            // the cursor-to-card offset stops the card from jumping onto the pointer.
            if (target != null && target.GetComponent<Solitaire2Card>() != null && target.GetComponent<Solitaire2Card>().CanBeDragged()) {
                _mouseState = true;
                screenSpace = Camera.main.WorldToScreenPoint(target.transform.position);
                offset = target.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
            }
        }
        if (Input.GetMouseButtonUp(0)) {
            _mouseState = false;
            // Fires for any clicked object with a Solitaire2Card, whether or not it could be
            // dragged.
            if (target != null && target.GetComponent<Solitaire2Card>() != null && OnDrop != null) { OnDrop(target.GetComponent<Card>(), initialPosition); }
        }
        if (_mouseState && target != null && target.GetComponent<Solitaire2Card>() != null && target.GetComponent<Solitaire2Card>().CanBeDragged()) {
            Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
            Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenSpace) + offset;
            target.GetComponent<Solitaire2Card>().OnDrag(curPosition);
        }
    }

    private GameObject GetClickedObject(out RaycastHit hit) {
        GameObject target = null;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray.origin, ray.direction * 10, out hit)) {
            // The collider is expected on a child, so its parent object is taken as the card. The
            // position recorded here is the one OnDrop later reports.
            target = hit.collider.gameObject.transform.parent.gameObject;
            initialPosition = target.transform.position;
        }
        return target;
    }


}
