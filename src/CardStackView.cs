/*
 * Base for stack views: on Awake it caches the CardStack that the attribute makes Unity add, then
 * calls OnAwake for subclasses.
 */
using UnityEngine;

[RequireComponent(typeof(CardStack))]
public abstract class CardStackView : MonoBehaviour
{
    protected CardStack cardStack;

    void Awake()
    {
        this.cardStack = this.GetComponent<CardStack>();
        this.OnAwake();
    }

    public abstract void Refresh();

    protected virtual void OnAwake()
    {
    }
}
