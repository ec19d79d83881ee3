/*
 * Drives the menu pages, pause toggle, cursor, health bars and a dialogue box. Buttons call
 * ChangePage with a page name, which swaps the active page objects, plays a click sound and
 * records currentPage. Update reads inGameplay and currentPage to toggle pause with Escape and to
 * fill the health bars. StartDialogue must run before UpdateDialogue, which steps through the
 * entries of cachedDialogue.
 */
using Febucci.TextAnimatorForUnity;
using Febucci.TextAnimatorForUnity.TextMeshPro;
using StarterAssets;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuHandler: MonoBehaviour
{
    public bool inGameplay;
    public ThirdPersonController player;

    [Header("Cursor Settings")]
    public Texture2D cursorReticle;
    public Texture2D cursorNormal;

    [Header("Healthbar")]
    public Image healthbarFill;
    public Image textureFill;

    [Header("Dialogue Box")]
    public TMP_Text dialogueCharacter;
    public TMP_Text dialogueText;
    public TextAnimator_TMP dialogueTextAnimator;
    public GameObject dialogueBox;
    public SO_Dialogue cachedDialogue;

    [Header("Pages")]
    public GameObject creditsPage;
    public GameObject mainPage;
    public GameObject HUD;
    public GameObject pausePage;
    public GameObject winPage;
    public string currentPage;

    public int currentDialogueIndex;

    void Start()
    {
        AudioHandler.instance.PlayMusic(0);
    }
    // Update is called once per frame
    void Update()
    {
        if (inGameplay)
        {
            // This is set every frame while playing, with the reticle hotspot at the texture's
            // top-left corner.
            Cursor.SetCursor(cursorReticle, Vector2.zero, CursorMode.Auto);
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Pause page and HUD are flipped together, so only one of them shows after each
                // Escape press.
                if (pausePage.activeSelf)
                {
                    pausePage.SetActive(false);
                    HUD.SetActive(true);
                }
                else
                {
                    pausePage.SetActive(true);
                    HUD.SetActive(false);
                }
            }
        }
        else
        {
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        }
        // The bars update only after ChangePage("Play"), and once health reaches zero they keep
        // their last fill.
        if(currentPage == "Play" && player.health > 0)
        {
            healthbarFill.fillAmount = player.health / player.maxHealth;
            textureFill.fillAmount = player.health / player.maxHealth;
        }
    }

    /// <summary>
    /// "Main" hides credits and pause but leaves the HUD and win page as they were. An unrecognised
    /// name changes no page but is still stored in currentPage.
    /// </summary>
    public void ChangePage(string targetPage)
    {
        if(targetPage == "Credits")
        {
            AudioHandler.instance.PlaySFX(5);
            mainPage.SetActive(false);
            creditsPage.SetActive(true);
        }
        else if(targetPage == "Main")
        {
            AudioHandler.instance.PlaySFX(6);
            mainPage.SetActive(true);
            creditsPage.SetActive(false);
            pausePage.SetActive(false);
            inGameplay = false;
        }
        else if (targetPage == "Play")
        {
            AudioHandler.instance.PlaySFX(5);
            mainPage.SetActive(false);
            HUD.SetActive(true);
            pausePage.SetActive(false);
            inGameplay = true;
            // Resets movement speeds to their stored originals, so an earlier change to them does
            // not carry into play.
            player.MoveSpeed = player.MoveSpeedOrig;
            player.SprintSpeed = player.SprintSpeedOrig;
        }
        else if(targetPage == "Win")
        {
            mainPage.SetActive(false);
            HUD.SetActive(false);
            pausePage.SetActive(false);
            winPage.SetActive(true);
            inGameplay = false;
        }
        else if (targetPage == "Quit")
        {
            Application.Quit();
        }
        // This runs after every branch, including "Quit" and unknown names.
        currentPage = targetPage;
    }

    /// <summary>
    /// The first entry is shown at once, so the dialogue must hold at least one entry.
    /// </summary>
    public void StartDialogue(SO_Dialogue targetDialogue)
    {
        cachedDialogue = targetDialogue;
        dialogueBox.SetActive(true);
        currentDialogueIndex = 0;
        dialogueCharacter.text = cachedDialogue.dialogues[currentDialogueIndex].characterName;
        dialogueTextAnimator.SetText(cachedDialogue.dialogues[currentDialogueIndex].dialogue);
    }

    /// <summary>
    /// The box is hidden first and shown again only if an entry remains. Past the last entry it
    /// stays hidden and the player's maskypoo object is activated. Any further call activates it
    /// again.
    /// </summary>
    public void UpdateDialogue()
    {
        currentDialogueIndex++;
        dialogueBox.SetActive(false);
        if(currentDialogueIndex < cachedDialogue.dialogues.Count)
        {
            dialogueBox.SetActive(true);
            dialogueCharacter.text = cachedDialogue.dialogues[currentDialogueIndex].characterName;
            dialogueTextAnimator.SetText(cachedDialogue.dialogues[currentDialogueIndex].dialogue);
        }
        else { player.maskypoo.SetActive(true); }
    }
 }
