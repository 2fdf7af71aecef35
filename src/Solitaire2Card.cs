/*
 * Holds the solitaire state of one card: whether it is revealed, whether it is on top, and whether
 * it lies in the waste or in a column. Drag input asks CanBeDragged and then calls OnDrag, and a
 * column drag carries the cards above along by reparenting them. Each frame the card tints its
 * face while hovered. While enabled, it rescales itself on orientation events.
 */
using System.Collections.Generic;
using UnityEngine;

public class Solitaire2Card : MonoBehaviour {
    public static event Solitaire2CardAction OnCardDragged;
    public static event Solitaire2CardAction OnCardRevealed;
    public delegate void Solitaire2CardAction(Card card);

    private bool isRevealed;
    private bool isTop;
    private Solitaire2CardPlace place;
    private Solitaire2Column column;
    private bool mouseOver;

    void OnEnable() {
        Solitaire2LayoutOrientation.OnOrientationChange += OnOrientationChange;
    }

    void OnDisable() {
        Solitaire2LayoutOrientation.OnOrientationChange -= OnOrientationChange;
    }

    public Solitaire2CardPlace Place {
        get {
            return place;
        }
        set {
            place = value;
        }
    }

    public Solitaire2Column Column {
        get {
            return column;
        }
        set {
            column = value;
        }
    }

    public bool IsTop {
        get {
            return isTop; 
            }
        set {
            isTop = value; 
            }
    }

    public bool MouseOver {
        get {
            return mouseOver; 
            }
    }

    public bool IsReveal {
        get {
            return isRevealed;
        }
        set {
            isRevealed = value;
        }
    }

    /// <summary>
    /// Flips the card and raises OnCardRevealed only on the first call; later calls do nothing.
    /// </summary>
    public void Reveal() {
        if (!isRevealed) {
            isRevealed = true;
            GetComponent<Card>().FlipUp();
            if (OnCardRevealed != null) { OnCardRevealed(GetComponent<Card>()); }
        }
    }

    public bool CanBeDragged() {
        // A card is draggable when revealed and either on top of the waste or anywhere in a
        // column; a face-down card never is.
        if (isRevealed) {
            if ((place == Solitaire2CardPlace.Waste && isTop) || place == Solitaire2CardPlace.Column) { return true; }
        }
        return false;
    }
    private void Update() {
        // The hover tint applies only to top or revealed cards; other cards keep their last colour
        // and MouseOver value.
        if (isTop || isRevealed) {
            Vector3 pos = Input.mousePosition;
            Rect rect = BoundsToScreenRect(this.transform.Find("Front").GetComponent<SpriteRenderer>().bounds);
            if (rect.xMin < pos.x && rect.xMax > pos.x && rect.yMax > pos.y && rect.yMin < pos.y) {
                this.transform.Find("Front").GetComponent<SpriteRenderer>().color = new Color(0.8f, 0.5f, 0.5f);
                mouseOver = true;
            } else {
                this.transform.Find("Front").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f);
                mouseOver = false;
            }
        }
    }

    /// <summary>
    /// Same corner projection as EmptyColumn: the top-left and bottom-right corners of the sprite
    /// bounds.
    /// </summary>
    private Rect BoundsToScreenRect(Bounds bounds) {
        var extentPoints = new Vector3[] { Camera.main.WorldToScreenPoint (new Vector3 (bounds.min.x, bounds.max.y, bounds.min.z)),
									   Camera.main.WorldToScreenPoint (new Vector3 (bounds.max.x, bounds.min.y, bounds.max.z))
        };
		Vector3 min = extentPoints[0];
        Vector3 max = extentPoints[1];
		return new Rect (min.x, min.y, max.x - min.x, -(min.y - max.y));
    }

    public void OnDrag(Vector3 newPosition) {
        if (OnCardDragged != null) { OnCardDragged(GetComponent<Card>()); }
        if (place == Solitaire2CardPlace.Column) {
            // Reparenting the cards above to this card makes them move with it when its position
            // is set below.
            List<Card> cards = column.CardsOnTop(GetComponent<Card>());
            foreach (var c in cards) {
                c.transform.parent = this.transform;
            }
        }
        this.transform.position = newPosition;
    } 

    private void OnOrientationChange(Orientation o) {
        // Portrait uses scale 1.3; every other orientation uses scale 2.
        if (o == Orientation.Portrait) {
            this.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        } else {
            this.transform.localScale = new Vector3(2, 2, 2);
        }
    }
}
