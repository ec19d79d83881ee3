/*
 * Builds the two scenes in code for the host. Register replaces the scene list with ShakeDemo at
 * index 0 and Game at index 1, and the host calls the builder at the index being loaded. Each
 * builder makes objects with Make, keeps templates inactive with Hidden, gives colliders with Box,
 * and then fills every script's public fields with the objects and values it needs. Commands finds
 * objects by the names given here.
 */
using System.Collections.Generic;
using CameraShake;
using Febucci.TextAnimatorForUnity.TextMeshPro;
using StarterAssets;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes the scripts were made for, each field wired as in the Unity scenes, in build
/// order: 0 the shake demo, 1 the game. Art is a blank placeholder.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Clearing first keeps the indexes fixed when Open registers again; otherwise a second
        // call would append copies and the list would grow.
        SceneManager.scenes.Clear();
        SceneManager.scenes.Add(ShakeDemo);
        SceneManager.scenes.Add(Game);
    }

    static GameObject Make(string name, Transform parent = null, Vector3 position = default, bool ui = false)
    {
        // UI objects get a RectTransform so the later casts to RectTransform succeed.
        GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // The parent is set before localPosition, so positions are relative to the parent; a root
        // object's local position is its world position.
        go.transform.SetParent(parent);
        go.transform.localPosition = position;
        return go;
    }

    // Prefabs are hidden too: inactive, outside the frame loop, copied by Instantiate.
    static GameObject Hidden(string name, Transform parent = null, bool ui = false)
    {
        GameObject go = Make(name, parent, default, ui);
        // An inactive object gets no Awake, Start or Update from the host until it is activated,
        // and Instantiate's copy is made active.
        go.SetActive(false);
        return go;
    }

    static void Box(GameObject go, Vector3 size, bool isTrigger)
    {
        // The host tests triggers as boxes of this size centred on the object, overlapping when
        // each axis distance is at most half the summed sizes.
        Collider c = go.AddComponent<Collider>();
        c.size = size;
        c.isTrigger = isTrigger;
    }

    static void ShakeDemo()
    {
        GameObject cam = Make("Main Camera", null, new Vector3(0, 0, -10));
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraShaker>();

        // The hidden Box is the template handed to the spawner below.
        GameObject box = Hidden("Box");
        box.AddComponent<SpriteRenderer>();
        box.AddComponent<Collider2D>();
        box.AddComponent<Rigidbody2D>();
        BoxesSpawner spawner = Make("Spawner").AddComponent<BoxesSpawner>();
        spawner.num = 20;
        spawner.minSize = 0.5f;
        spawner.maxSize = 1.5f;
        spawner.boxPrefab = box;
        spawner.colors = new List<Color> { new Color(0.9f, 0.3f, 0.3f), new Color(0.3f, 0.8f, 0.4f), new Color(0.3f, 0.5f, 0.9f) };

        Explosion explosion = Make("Explosion").AddComponent<Explosion>();
        explosion.force = 10;
        explosion.particles = Hidden("Particles");
        Make("Trigger").AddComponent<ExplosionTrigger>();
        // The Stomper sits 3 units below the origin and uses a default BounceShake.Params.
        Make("Stomper", null, new Vector3(0, -3, 0)).AddComponent<ShakeTrigger>().shakeParams = new BounceShake.Params();
    }

    static void Game()
    {
        AudioHandler audio = Make("Audio").AddComponent<AudioHandler>();
        // Two separate AudioSources sit on the Audio object.
        audio.SFXSource = audio.gameObject.AddComponent<AudioSource>();
        audio.MusicSource = audio.gameObject.AddComponent<AudioSource>();
        foreach (string sound in new[] { "Unused", "Blocked", "Hit", "Death", "FireBlast", "Click", "Back" })
        {
            // Each clip is named after its sound, so printed fields show which sound a SoundFX
            // holds.
            audio.clips.Add(new SoundFX { soundName = sound, clip = new AudioClip { name = sound } });
        }
        audio.music.Add(new AudioClip { name = "Exploring" });
        audio.music.Add(new AudioClip { name = "Battle" });

        MainMenuHandler menu = Make("Menu").AddComponent<MainMenuHandler>();
        // The menu's transform serves as the UI root, and pages, HUD, cards and banners are
        // parented under it.
        Transform ui = menu.transform;
        menu.cursorReticle = new Texture2D { name = "Reticle" };
        menu.cursorNormal = new Texture2D { name = "Normal" };
        menu.dialogueBox = Hidden("DialogueBox", ui);
        // Speaker and Line are children of the hidden dialogue box, so they stay inactive with it
        // until the box is shown.
        menu.dialogueCharacter = Make("Speaker", menu.dialogueBox.transform).AddComponent<TMP_Text>();
        menu.dialogueText = Make("Line", menu.dialogueBox.transform).AddComponent<TMP_Text>();
        menu.dialogueTextAnimator = menu.dialogueText.gameObject.AddComponent<TextAnimator_TMP>();
        // MainPage is the only page that starts active; credits, HUD, pause and win pages start
        // hidden.
        menu.mainPage = Make("MainPage", ui);
        menu.creditsPage = Hidden("CreditsPage", ui);
        menu.HUD = Hidden("HUD", ui);
        menu.healthbarFill = Make("HealthFill", menu.HUD.transform).AddComponent<Image>();
        menu.textureFill = Make("TextureFill", menu.HUD.transform).AddComponent<Image>();
        menu.pausePage = Hidden("PausePage", ui);
        menu.winPage = Hidden("WinPage", ui);
        foreach (string name in new[] { "PlayButton", "CreditsButton" })
        {
            MainMenuButton button = Make(name, menu.mainPage.transform).AddComponent<MainMenuButton>();
            button.backgroundImage = button.gameObject.AddComponent<Image>();
            // Each button's background starts with a fill of zero.
            button.backgroundImage.fillAmount = 0;
            button.text = button.gameObject.AddComponent<TMP_Text>();
        }

        GameObject playerObject = Make("Player");
        playerObject.tag = "Player";
        // StarterAssetsInputs is added before the controller, so within a frame its Update reads
        // the axes before the controller's Update moves by them.
        playerObject.AddComponent<StarterAssetsInputs>();
        ThirdPersonController player = playerObject.AddComponent<ThirdPersonController>();
        // A solid 1×1×1 box lets the player set off the trigger boxes below.
        Box(playerObject, Vector3.one, false);
        // CastPoint is a child placed 1 up and 1 forward, so it moves with the player.
        player.castPoint = Make("CastPoint", player.transform, new Vector3(0, 1, 1)).transform;
        player.maskypoo = Hidden("Mask", player.transform);
        menu.player = player;

        IsometricCameraHandler rig = Make("CameraRig").AddComponent<IsometricCameraHandler>();
        rig.camTarget = player.transform;
        rig.controller = player;
        rig.cam = Make("Main Camera", rig.transform).AddComponent<Camera>();
        rig.cam.gameObject.tag = "MainCamera";
        rig.cam.gameObject.AddComponent<CameraShaker>();
        // Isometric: pitched 30 degrees down, turned 45, 20 units back from the rig's point.
        rig.cam.transform.localRotation = Quaternion.Euler(30, 45, 0);
        // forward for Euler(30, 45, 0) is about (0.61, -0.5, 0.61). Times -20 that gives about
        // (-12.2, 10, -12.2), above and behind the rig, looking down at it.
        rig.cam.transform.localPosition = rig.cam.transform.forward * -20;

        EncounterHandler encounter = Make("Encounter").AddComponent<EncounterHandler>();
        encounter.player = player;
        encounter.camHandler = rig;
        encounter.handler = menu;
        encounter.cardsHolder = Make("Cards", ui).transform;
        // The four card slots sit at x -300, -100, 100 and 300.
        for (int i = 0; i < 4; i++) encounter.cardAnchoredPositions.Add(new Vector2(-300 + 200 * i, 0));
        // The card arguments are name, damage, success probability, whether two enemies are
        // needed, and whether it uses the fire blast.
        encounter.availableCards.Add(Card("Strike", 30, 0.7f, false, false));
        encounter.availableCards.Add(Card("Cleave", 20, 1, true, false));
        encounter.availableCards.Add(Card("FireBlast", 50, 1, false, true));
        GameObject banner = Make("IntruderBanner", ui, default, true);
        encounter.intruderNotification = (RectTransform)banner.transform;
        encounter.intruderNotificationText = banner.AddComponent<TMP_Text>();
        // Both notification texts start fully transparent.
        encounter.intruderNotificationText.color = new Color(1, 1, 1, 0);
        encounter.blockedNotificationText = Make("Blocked", ui).AddComponent<TMP_Text>();
        encounter.blockedNotificationText.color = new Color(1, 1, 1, 0);
        encounter.fireBlastVFX = Hidden("FireBlastVFX");
        // The panel sits 400 units below the UI origin, and its transition spot sits 1000 below.
        MenuElementMover panel = Make("BattlePanel", ui, new Vector3(0, -400), true).AddComponent<MenuElementMover>();
        panel.transitionSpot = (RectTransform)Make("PanelSpot", ui, new Vector3(0, -1000), true).transform;
        MenuElementMover shade = Make("BattleShade", ui, default, true).AddComponent<MenuElementMover>();
        shade.thisImage = shade.gameObject.AddComponent<Image>();
        // The shade is a black image at alpha 0 that fades rather than moves.
        shade.thisImage.color = new Color(0, 0, 0, 0);
        shade.moveAnimation = false;
        shade.fadeAnimation = true;
        shade.alreadyAtTransitionSpot = false;
        encounter.encounterElements.Add(panel);
        encounter.encounterElements.Add(shade);

        GameObject areaObject = Make("EncounterArea", null, new Vector3(0, 0, 9));
        // With the player's 1-unit box, this 8×2×2 trigger at z 9 is entered once the player's
        // centre is within 4.5 in x and 1.5 in y and z, so from z 7.5.
        Box(areaObject, new Vector3(8, 2, 2), true);
        EncounterArea area = areaObject.AddComponent<EncounterArea>();
        area.controller = player;
        // The spawn points are children of the area, so their world positions are (-2, 0, 13) and
        // (2, 0, 13).
        area.spawnPoints.Add(Make("SpawnA", area.transform, new Vector3(-2, 0, 4)).transform);
        area.spawnPoints.Add(Make("SpawnB", area.transform, new Vector3(2, 0, 4)).transform);
        // The goblin is a hidden template for the area to copy.
        area.enemyPrefab = Goblin();
        area.enemies = Make("Enemies");
        area.handler = encounter;
        area.cameraHandler = rig;
        area.camSpot = Make("ArenaView", null, new Vector3(0, 0, 11)).transform;
        area.winningEncounter = true;

        GameObject totemObject = Make("Totem", null, new Vector3(0, 0, 4));
        // With the player's box, this 4×2×1 trigger at z 4 is reached from z 3 within 2.5 in x. A
        // player walking up from the origin meets it before the encounter area.
        Box(totemObject, new Vector3(4, 2, 1), true);
        RotatingObject totem = totemObject.AddComponent<RotatingObject>();
        totem.handler = menu;
        // The dialogue asset is made in memory with CreateInstance, named, and given two entries
        // in order.
        totem.targetDiaogue = ScriptableObject.CreateInstance<SO_Dialogue>();
        totem.targetDiaogue.name = "TotemDialogue";
        totem.targetDiaogue.dialogues.Add(new DialogueEntry { characterName = "Totem", dialogue = "Who walks the ashen road?" });
        totem.targetDiaogue.dialogues.Add(new DialogueEntry { characterName = "Spirit", dialogue = "Wear the mask, and pass." });

        // The chaser starts 15 units along x with a NavMeshAgent and an Animator, and its goal is
        // the player's transform.
        EnemyControler chaser = Make("Chaser", null, new Vector3(15, 0, 0)).AddComponent<EnemyControler>();
        chaser.agent = chaser.gameObject.AddComponent<NavMeshAgent>();
        chaser.animator = chaser.gameObject.AddComponent<Animator>();
        chaser.goal = player.transform;

        GameObject walker = Make("Walker", null, new Vector3(-10, 0, 0));
        // The CharacterController is added before IsometricPlayerController on the Walker.
        walker.AddComponent<CharacterController>();
        walker.AddComponent<IsometricPlayerController>().playerAnimator = walker.AddComponent<Animator>();
    }

    static EncounterCard Card(string name, int damage, float successProbability, bool twoEnemies, bool fireBlast)
    {
        // Each card is a hidden UI template, and exactly one of its two prerequisites is true.
        EncounterCard card = Hidden(name, null, true).AddComponent<EncounterCard>();
        card.preRequisite_Select1Enemy = !twoEnemies;
        card.preRequisite_Select2Enemies = twoEnemies;
        card.cardDamage = damage;
        card.successProbability = successProbability;
        card.VFX_FireBlast = fireBlast;
        return card;
    }

    static GameObject Goblin()
    {
        GameObject goblin = Hidden("Goblin");
        EncounterEnemy enemy = goblin.AddComponent<EncounterEnemy>();
        goblin.AddComponent<ClickableWorldObject>();
        enemy.health = 100;
        enemy.possibleReturnDamages = new List<int> { 5, 10 };
        enemy.animator = goblin.AddComponent<Animator>();
        Box(goblin, Vector3.one, false);
        // Box does not return the collider, so it is read back here.
        enemy.collider = goblin.GetComponent<Collider>();
        // The health canvas floats 2.5 units above the goblin on a billboard element, and the bar,
        // popup and arrow are its children.
        Transform bar = Make("HealthCanvas", goblin.transform, new Vector3(0, 2.5f, 0)).AddComponent<BillboardUIElement>().transform;
        enemy.healthbarBKG = Make("BarBackground", bar).AddComponent<Image>();
        enemy.healthbarFill = Make("BarFill", bar).AddComponent<Image>();
        GameObject popup = Make("Popup", bar, Vector3.up, true);
        enemy.damagePopupRect = (RectTransform)popup.transform;
        enemy.damagePopupText = popup.AddComponent<TMP_Text>();
        enemy.arrow = Make("Arrow", bar, Vector3.up * 2).AddComponent<Image>();
        // The arrow starts fully transparent.
        enemy.arrow.color = new Color(1, 1, 1, 0);
        return goblin;
    }
}
