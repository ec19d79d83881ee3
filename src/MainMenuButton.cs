/*
 * A menu button that tweens on hover. On enter, its background fill grows to full and its text
 * turns black over 0.3s. On exit, both go back to empty fill and white text.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

public class MainMenuButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Image backgroundImage;
    public TMP_Text text;
    private bool mouse_over;
    private bool selected;

    void Focused()
    {
        // A generic getter/setter tween is used because fillAmount is animated by its property,
        // and the tween starts from the current value, so quick hovers reverse smoothly.
        DOTween.To(() => backgroundImage.fillAmount, x => backgroundImage.fillAmount = x, 1, 0.3f);
        text.DOColor(Color.black,0.3f);
    }

    void UnFocused()
    {
        DOTween.To(() => backgroundImage.fillAmount, x => backgroundImage.fillAmount = x, 0, 0.3f);
        text.DOColor(Color.white, 0.3f);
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
}
