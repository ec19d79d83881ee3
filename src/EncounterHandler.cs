/*
 * Runs the turn-based card battle as a persistent singleton. EncounterArea calls StartEncounter,
 * which switches music, shows the battle UI and deals four cards. Cards and ClickableWorldObject
 * fill the shared selectedCard, selectedEnemy and selectedEnemy2 fields, then call
 * ExecutePlayerMove. That method rolls for a hit, deals damage, clears the selections, and then
 * either lets every enemy hit back and replaces the card, or ends the battle when no enemies
 * remain. StopEncounter restores the player's cached speeds, destroys the hand and returns the
 * camera to the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using StarterAssets;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

public class EncounterHandler : MonoBehaviour
{
    public static EncounterHandler instance;
    public List<MenuElementMover> encounterElements = new List<MenuElementMover>();
    public List<Vector2> cardAnchoredPositions = new List<Vector2>();
    public ThirdPersonController player;
    public IsometricCameraHandler camHandler;
    [Header("Cards")]
    public List<EncounterCard> currentDeck = new List<EncounterCard>();
    public List<EncounterCard> availableCards = new List<EncounterCard>();
    [Header("Enemies Left")]
    public List<EncounterEnemy> enemies = new List<EncounterEnemy>();
    public MainMenuHandler handler;

    [Header("UI")]
    public Transform cardsHolder;
    public RectTransform intruderNotification;
    public TMP_Text intruderNotificationText;
    public TMP_Text blockedNotificationText;

    [Header("VFX")]
    public GameObject fireBlastVFX;
    
    /// <summary>
    /// These selection fields are shared state written by the cards and clicked objects, and they
    /// are cleared after each resolved move.
    /// </summary>
    public EncounterCard selectedCard;
    public ClickableWorldObject selectedEnemy;
    public ClickableWorldObject selectedEnemy2;

    private float defaultWalkSpeed;
    private float defaultSprintSpeed;

    bool winner;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(transform.gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
    }

    void Start()
    {
        // The walking speeds are cached here because EncounterArea sets them to zero during a
        // battle and StopEncounter restores these values.
        defaultWalkSpeed = player.MoveSpeed;
        defaultSprintSpeed = player.SprintSpeed;
    }

    void Update()
    {
        // Debug to test fire blast
        if (Input.GetKeyDown(KeyCode.F))
        {
            GameObject fb = Instantiate(fireBlastVFX);
            fb.transform.position = player.castPoint.position;
            fb.transform.rotation = player.castPoint.rotation;
        }
    }

    public void StartEncounter(bool winningEncounter)
    {
        winner = winningEncounter;
        AudioHandler.instance.PlayMusic(1);
        foreach(MenuElementMover moverElement in encounterElements)
        {
            moverElement.AnimateElement(true);
        }
        intruderNotificationText.DOFade(1f, 0.5f);
        // After one second the banner slides up 2000 units while the text fades in.
        intruderNotification.DOAnchorPos(intruderNotification.anchoredPosition + new Vector2(0, 2000), 0.5f).SetDelay(1f).SetEase(Ease.InBack);
        RefreshDeck();
    }

    public void StopEncounter()
    {
        AudioHandler.instance.PlayMusic(0);
        player.MoveSpeed = defaultWalkSpeed;
        player.SprintSpeed = defaultSprintSpeed;
        foreach (MenuElementMover moverElement in encounterElements)
        {
            moverElement.AnimateElement(false);
        }
        foreach(EncounterCard c in currentDeck)
        {
            Destroy(c.gameObject);
        }
        currentDeck.Clear();
        camHandler.camTarget = player.transform;

        // The win page opens only when the battle came from an area flagged as the winning
        // encounter.
        if(winner)
        {
            handler.ChangePage("Win");
        }
    }

    public void RefreshDeck()
    {
        if (currentDeck.Count > 0)
        {
            currentDeck.Clear();
        }
        
        // Four cards are drawn at random with replacement, so duplicates can appear.
        // cardAnchoredPositions needs at least four slots.
        for(int i = 0; i < 4; i++)
        {
            EncounterCard card = Instantiate(availableCards[Random.Range(0, availableCards.Count)], Vector3.zero, Quaternion.identity, cardsHolder);
            card.transform.GetComponent<RectTransform>().anchoredPosition = cardAnchoredPositions[i];
            card.transform.GetComponent<RectTransform>().localRotation = Quaternion.identity;
            currentDeck.Add(card);
        }
    }

    void ForceDeselctedCardToBeSelected()
    {
        EventSystem.current.SetSelectedGameObject(selectedCard.gameObject);
    }

    void StopShakingBool()
    {
        camHandler.isBeingShaked = false;
    }

    public void ExecutePlayerMove()
    {
        if(selectedCard)
        {
            // While a two-enemy card still lacks its second target, only the arrow is shown.
            // Clicking in the world clears the EventSystem selection, so the card is re-selected
            // after 0.1s to keep it active for the next click.
            if(selectedCard.preRequisite_Select2Enemies && selectedEnemy2 == null)
            {
                selectedEnemy.GetComponent<EncounterEnemy>().arrow.DOFade(1, 0.3f);
                Invoke("ForceDeselctedCardToBeSelected", 0.1f);
                return;
            }

            // Random.value lies between 0 and 1, so a successProbability of 0.7 hits about 70% of
            // the time and 1 always hits.
            if(Random.value <= selectedCard.successProbability)
            {
                EncounterEnemy targetEnemy = selectedEnemy.GetComponent<EncounterEnemy>();
                EncounterEnemy targetEnemy2 = null;
                bool vfxSoundOverride = false;

                // An enemy already at zero health takes no damage. Hit and death sounds are
                // skipped when the fire blast has already played its own sound.
                void AttackEnemy(EncounterEnemy targetEnemy)
                {
                    if (targetEnemy.health > 0)
                    {
                        targetEnemy.health -= selectedCard.cardDamage;
                        targetEnemy.DamagePopup(selectedCard.cardDamage);
                        if (targetEnemy.health <= 0)
                        {
                            targetEnemy.animator.SetBool("Dead", true);
                            if(!vfxSoundOverride) AudioHandler.instance.PlaySFX(3);
                            enemies.Remove(targetEnemy);
                        }
                        else
                        {
                            targetEnemy.animator.SetBool("Damaged", true);
                            if (!vfxSoundOverride) AudioHandler.instance.PlaySFX(2);
                            StartCoroutine(ResetAnimatorBools(targetEnemy, "Damaged"));
                        }
                    }
                }

                if (selectedCard.preRequisite_Select2Enemies && selectedEnemy2)
                {
                    targetEnemy2 = selectedEnemy2.GetComponent<EncounterEnemy>();
                }

                // This block runs before AttackEnemy because it sets vfxSoundOverride, which the
                // local function reads.
                if (selectedCard.VFX_FireBlast)
                {
                    GameObject fb = Instantiate(fireBlastVFX);
                    fb.transform.position = player.castPoint.position;
                    fb.transform.rotation = player.castPoint.rotation;
                    AudioHandler.instance.PlaySFX(4);
                    vfxSoundOverride = true;
                }

                AttackEnemy(targetEnemy);

                if(targetEnemy2 != null)
                {
                    AttackEnemy(targetEnemy2);
                }
            }
            else
            {
                blockedNotificationText.DOFade(1f, 0.5f);
                blockedNotificationText.DOFade(0f, 0.5f).SetDelay(1f);
                camHandler.isBeingShaked = true;
                camHandler.cam.DOShakePosition(0.75f, 1.5f, 7, 50f, true, ShakeRandomnessMode.Harmonic).OnComplete(StopShakingBool);
                AudioHandler.instance.PlaySFX(1);
            }

            selectedEnemy.GetComponent<EncounterEnemy>().arrow.DOFade(0, 0.3f);
            EncounterEnemy secondTargetEnemy = null;
            if(selectedCard.preRequisite_Select2Enemies && selectedEnemy2)
            {
                secondTargetEnemy = selectedEnemy2.GetComponent<EncounterEnemy>();
                if(secondTargetEnemy!=null)
                    secondTargetEnemy.arrow.DOFade(0, 0.3f);
            }

            selectedEnemy = null;
            selectedEnemy2 = null;
            // Enemies answer only while some survive. The last kill ends the battle instead, and
            // StopEncounter destroys the hand.
            if (enemies.Count > 0)
            {
                ExecuteAIMove();
                DiscardCurrentCard();
            }
            else
            {
                StopEncounter();
            }
        }
    }

    public void ExecuteAIMove()
    {
        foreach(EncounterEnemy enemy in enemies)
        {
            // Each surviving enemy picks one value from its pool, so every pool needs at least one
            // entry.
            int returnDamage = enemy.possibleReturnDamages[Random.Range(0, enemy.possibleReturnDamages.Count)];
            player.health -= returnDamage;
        }
    }

    /// <summary>
    /// The slot comes from the card's start position, as the hand is shorter while other
    /// replacements are on their way. Deselected before the discard tween, so the drop back on
    /// deselect does not override it.
    /// </summary>
    public void DiscardCurrentCard()
    {
        // The lookup uses exact Vector2 equality. It matches because each card's startPos was
        // copied from a slot value.
        int oldIndex = cardAnchoredPositions.IndexOf(selectedCard.startPos);
        currentDeck.Remove(selectedCard);
        EventSystem.current.SetSelectedGameObject(null);
        selectedCard.Discarded();
        selectedCard = null;
        StartCoroutine(SummonNewCard(oldIndex));
    }

    IEnumerator ResetAnimatorBools(EncounterEnemy targetEnemy, string relevantAnim)
    {
        yield return new WaitForSeconds(0.5f);
        targetEnemy.animator.SetBool(relevantAnim, false);
    }

    /// <summary>
    /// The one-second wait matches the discard animation; a battle that ended meanwhile deals no
    /// card.
    /// </summary>
    IEnumerator SummonNewCard(int oldIndex)
    {
        yield return new WaitForSeconds(1f);
        // This check means a card is never dealt into a battle that has already ended.
        if (enemies.Count == 0) yield break;
        EncounterCard card = Instantiate(availableCards[Random.Range(0, availableCards.Count)], Vector3.zero, Quaternion.identity, cardsHolder);
        RectTransform cardRectTransform = card.transform.GetComponent<RectTransform>();
        cardRectTransform.anchoredPosition = cardAnchoredPositions[oldIndex];
        cardRectTransform.localRotation = Quaternion.identity;
        // Min keeps the insert inside the list. For example, discarding slot 3 and then slot 1
        // within a second leaves two cards, so the first refill goes in at index 2 and the second
        // at index 1.
        currentDeck.Insert(Mathf.Min(oldIndex, currentDeck.Count), card);
    }
}
