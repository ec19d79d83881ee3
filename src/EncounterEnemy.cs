/*
 * Battle-side state for one enemy. It holds the enemy's health, the pool of damage values it can
 * deal back, and its health bar, target arrow and damage popup. Update keeps the fill in step with
 * health. Once health reaches zero it fades the bar and arrow and disables the collider, so the
 * enemy can no longer be clicked.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;


public class EncounterEnemy : MonoBehaviour
{
    public int health;
    public List<int> possibleReturnDamages = new List<int>();
    public Animator animator;
    public Image healthbarBKG;
    public Image healthbarFill;
    public RectTransform damagePopupRect;
    public TMP_Text damagePopupText;
    public Image arrow;
    public Collider collider;

    Vector2 finalSize = new Vector2(5, 1.3f);
    Vector2 finalPos = new Vector2(0, 4.75f);

    private Vector2 startSize;
    private Vector2 startPos;

    bool healthbarRemovedDebounce;

    // Start is called before the first frame update
    void Start()
    {
        startSize = damagePopupRect.sizeDelta;
        startPos = damagePopupRect.position;
        damagePopupText.DOFade(0f, 0.1f);
    }

    // Update is called once per frame
    void Update()
    {
        // Health is read on a 0–100 scale, so health 40 fills the bar to 0.4.
        healthbarFill.fillAmount = health / 100f;
        // The debounce makes the fades and collider shutdown happen once, even though health stays
        // at or below zero on every later frame.
        if(health <= 0 && !healthbarRemovedDebounce)
        {
            healthbarRemovedDebounce = true;
            healthbarBKG.DOFade(0f, 1f);
            healthbarFill.DOFade(0f, 1f);
            arrow.DOFade(0f, 1f);
            collider.enabled = false;
        }
    }

    public void DamagePopup(int damage)
    {
        damagePopupText.text = "<wiggle>" + damage.ToString() + "DMG</wiggle>";
        // The popup snaps invisible in 0.1s, fades in from 0.1s to 0.6s, then fades out from 0.75s
        // to 1.25s.
        damagePopupText.DOFade(0f, 0.1f);
        damagePopupText.DOFade(1, 0.5f).SetDelay(0.1f);
        damagePopupText.DOFade(0, 0.5f).SetDelay(0.75f);
    }
}
