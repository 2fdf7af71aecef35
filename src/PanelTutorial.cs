/*
 * Turns any pointer press on this object into the static OnClick event, which KoiKoiTutorial's
 * Wait loop uses to leave a popup.
 */
using UnityEngine;

public class PanelTutorial : MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler {
    public delegate void PanelAction();
    public static event PanelAction OnClick;    

    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData) {
        if (OnClick != null)
		    OnClick();	
	}
}
