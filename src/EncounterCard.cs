/*
 * A UI card in the battle hand that animates with DOTween. Hovering raises it and leaving lowers
 * it. EventSystem selection registers it as the handler's selected card. Discarded flies it upward
 * and shrinks it to nothing over one second, then destroys it. The card's settings decide target
 * count, damage, hit chance and whether the fire blast plays.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class EncounterCard : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
{
    public bool mouse_over;
    public bool selected;
    RectTransform thisTransform;

    [Header("Card Prerequesites")]
    public bool preRequisite_Select1Enemy;
    public bool preRequisite_Select2Enemies;

    [Header("Card Settings")]
    public int cardDamage;
    public float successProbability;
    public bool VFX_FireBlast;

    public BillboardUIElement activeArrrow;
    public Camera cam;
    public Vector2 startPos;
    public Vector2 targetPos;
    public Vector2 discardPos;

    void Start()
    {
        // Start runs after the spawning code has placed the card, so startPos records its hand
        // slot. DiscardCurrentCard uses that value to find which slot to refill. For example,
        // startPos (100,-50) gives targetPos (100,100) and discardPos (100,250).
        thisTransform = transform as RectTransform;
        startPos = thisTransform.anchoredPosition;
        targetPos = startPos + new Vector2(0, 150);
        discardPos = startPos + new Vector2(0, 300);
    }

    void Selected()
    {
        selected = true;
        thisTransform.DOAnchorPos(targetPos, 0.25f).SetEase(Ease.OutBack);
        EncounterHandler.instance.selectedCard = this;
    }

    public void Discarded()
    {
        // Both tweens last one second, which matches the wait in SummonNewCard before the slot is
        // refilled.
        thisTransform.DOAnchorPos(discardPos, 1f).SetEase(Ease.OutBack);
        thisTransform.DOScale(Vector2.zero, 1f).SetEase(Ease.OutBack).OnComplete(DestroyCard);
    }

    void DestroyCard()
    {
        Destroy(gameObject);
    }

    void Focused()
    {
        thisTransform.DOAnchorPos(targetPos, 0.25f).SetEase(Ease.OutBack);
    }

    void UnFocused()
    {
        // A selected card stays raised when the pointer leaves; it drops back only after
        // OnDeselect clears selected.
        if(!selected)
            thisTransform.DOAnchorPos(startPos, 0.25f).SetEase(Ease.InOutQuad);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Focused();
        mouse_over = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        UnFocused();
        mouse_over = false;
    }

    public void OnSelect(BaseEventData eventData)
    {
        Selected();
    }

    public void OnDeselect(BaseEventData eventData)
    {
        // The flag must be cleared before UnFocused runs, or the card would stay raised.
        selected = false;
        UnFocused();
    }
}
