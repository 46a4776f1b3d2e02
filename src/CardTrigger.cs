/*
 * Switches a card's main collider, child collider and highlight sprite on or off; every method
 * writes the same sprite, so the last call decides whether the highlight shows.
 */
using UnityEngine;

public class CardTrigger : MonoBehaviour {

    [SerializeField]
    SpriteRenderer _sprite;

    [SerializeField]
    Collider2D _collider;

    [SerializeField]
    Collider2D _colliderChild;

    public void SetEnableChild(bool collider, bool sprite)
    {
        _colliderChild.enabled = collider;
        _sprite.enabled = sprite;
    }

    /// <summary>
    /// Omitting sprite turns the highlight off whenever the main collider is switched.
    /// </summary>
    public void SetEnable(bool collider, bool sprite = false)
    {
        _collider.enabled = collider;
        _sprite.enabled = sprite;
    }

    public void SetEnableHightLight(bool enable)
    {
        _sprite.enabled = enable;
    }
}
