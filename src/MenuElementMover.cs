/*
 * Tweens a UI element between its authored layout and transitionSpot, either by moving and
 * rotating it or by fading its image, and gives it a short random size pop on request. Start
 * caches the authored position, rotation and size. AnimateElement and PopElement depend on those
 * cached values and on thisTransform, so they need Start to have run.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MenuElementMover : MonoBehaviour
{

    private RectTransform thisTransform;

    [Header("Essentials")]
    public Image thisImage;
    public RectTransform transitionSpot;
    public bool fadeAnimation;
    public bool alreadyAtTransitionSpot = true;
    public bool onScreen;

    [Header("Animation Style")]
    public bool moveAnimation = true;
    private Vector3 startPos;
    private Vector3 startRot;
    private Vector2 startSize;

    Tween popTween;
    bool popped;
    // Start is called before the first frame update
    void Start()
    {
        thisTransform = transform as RectTransform;
        startPos = thisTransform.anchoredPosition;
        startRot = thisTransform.localEulerAngles;
        startSize = thisTransform.sizeDelta;
        // The element starts at the transition spot, while startPos still holds its authored
        // place, so AnimateElement(true) brings it in.
        if (alreadyAtTransitionSpot)
        {
            thisTransform.anchoredPosition = transitionSpot.anchoredPosition;
            thisTransform.localEulerAngles = transitionSpot.localEulerAngles;
        }
    }

    public void AnimateElement(bool state)
    {
        // true moves the element to its authored pose and false moves it to the transition spot,
        // each over 0.3 seconds. SetUpdate(true) lets the tweens run while timeScale is zero.
        if (moveAnimation)
        {
            if (!state)
            {
                thisTransform.DOAnchorPos(transitionSpot.anchoredPosition, 0.3f).SetEase(Ease.InOutQuad).SetUpdate(true).Play();
                thisTransform.DOLocalRotate(transitionSpot.localEulerAngles, 0.3f).SetEase(Ease.InOutQuad).SetUpdate(true).Play();
                onScreen = false;
            }
            else
            {
                thisTransform.DOAnchorPos(startPos, 0.3f).SetEase(Ease.InOutQuad).SetUpdate(true).Play();
                thisTransform.DOLocalRotate(startRot, 0.3f).SetEase(Ease.InOutQuad).SetUpdate(true).Play();
                onScreen = true;
            }
        }
        else
        {
            // Fading happens only when moveAnimation is off and an image is set, and this path
            // leaves onScreen unchanged.
            if(fadeAnimation && thisImage != null)
            {
                if (state)
                {
                    thisImage.DOFade(1f, 0.5f).SetUpdate(true).Play();
                }
                else
                {
                    thisImage.DOFade(0f, 0.5f).SetUpdate(true).Play();
                }
            }
        }
    }

    public void PopElement()
    {
        // popped blocks a new pop until ResetPop runs. For example, with animSpeed 0.4 the size
        // grows by 10–30 in x and 25–30 in y, then shrinks back over 0.4 seconds.
        if(!popped)
        {
            popped = true;
            float animSpeed = Random.Range(0.25f, 0.5f);
            thisTransform.sizeDelta = thisTransform.sizeDelta + new Vector2(Random.Range(10f, 30f), Random.Range(25f, 30f));
            thisTransform.DOSizeDelta(startSize, animSpeed).SetEase(Ease.InOutQuad).SetUpdate(true).Play();
            // Invoke counts scaled time, unlike the tween, so with timeScale zero the reset waits
            // until time resumes.
            Invoke("ResetPop", animSpeed);
        }
    }

    private void ResetPop()
    {
        // Snaps to startSize in case the tween has not fully reached it.
        thisTransform.sizeDelta = startSize;
        popped = false;
    }
}
