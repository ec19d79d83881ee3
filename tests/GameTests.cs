/*
 * Drives scene 1 (the menu, exploring, dialogue and card battle) and scene 0 (the boxes demo)
 * through Commands: the same text commands a player's actions map to, such as select, click, key,
 * axis, mouse, set, send and wait. Commands.Open starts a scene by build index, and Run feeds
 * commands in order while wait lets game time pass. Find reads objects back by name, where a #n
 * suffix picks among same-named clones. Battle and Play chain these steps so that every battle
 * test starts from the same seeded hand and acts on cards and goblins by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StarterAssets;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Random = UnityEngine.Random;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test opens a scene with the example's code and drives it with the example's commands.
/// </summary>
public class GameTests
{
    // Deals FireBlast, Cleave, Strike and FireBlast.
    const int Seed = 2;

    /// <summary>
    /// Lines run in the given order, so each sees the effects of the earlier ones, e.g. an axis set
    /// before a wait moves the player during that wait.
    /// </summary>
    static void Run(params string[] lines)
    {
        foreach (string line in lines) Commands.Run(line);
    }

    static GameObject Find(string name) => Commands.Find(name);
    static T Find<T>(string name) => Commands.Find(name).GetComponent<T>();
    /// <summary>
    /// With no argument this is the first goblin clone; a bare Goblin(Clone) in a command names the
    /// same goblin, as tests that set one and read the other rely on.
    /// </summary>
    static EncounterEnemy Enemy(int n = 1) => Find<EncounterEnemy>("Goblin(Clone)#" + n);
    static ThirdPersonController Player() => Find<ThirdPersonController>("Player");
    static IsometricCameraHandler Rig() => Find<IsometricCameraHandler>("CameraRig");
    /// <summary>
    /// The names of all clips sent through the shared SFX source, in the order sent, so tests can
    /// check both the sequence and the last sound.
    /// </summary>
    static List<string> Sounds() => AudioHandler.instance.SFXSource.played.Select(c => c.name).ToList();
    static string Music() => AudioHandler.instance.MusicSource.clip.name;
    static List<GameObject> Boxes() => Host.objects.Where(g => g.name == "Box(Clone)").ToList();

    /// <summary>
    /// From the menu, walks the player past the totem into the encounter.
    /// </summary>
    static void Battle(Action before = null)
    {
        Commands.Open(1);
        // Seeding after the scene opens makes the hand dealt later, when the walk reaches the
        // encounter, the same on every run.
        Random.InitState(Seed);
        // Runs after seeding and before play begins, so it can change the goblin template, the
        // area or the player's tag before the encounter starts.
        before?.Invoke();
        // Four seconds of forward input at move speed 2 carry the player up to about 8 units along
        // z, past the totem and into the encounter area; releasing the axis then leaves the player
        // standing.
        Run("send Menu ChangePage Play", "axis 0 1", "wait 4", "axis 0 0");
    }

    // Selects the card, then clicks each goblin in turn.
    static void Play(string card, params int[] goblins)
    {
        Run("select " + card);
        // The 0.2 s after each click gives the game frames to resolve that click before the next
        // one.
        foreach (int n in goblins) Run("click Goblin(Clone)#" + n, "wait 0.2");
    }

    [Fact]
    public void MenuPagesSwitchWithTheirSoundsAndTheGameplayCursor()
    {
        Commands.Open(1);
        Run("send Menu ChangePage Credits");
        Assert.True(Find("CreditsPage").activeSelf);
        Assert.False(Find("MainPage").activeSelf);
        Run("send Menu ChangePage Main");
        Assert.True(Find("MainPage").activeSelf);
        Assert.False(Find("CreditsPage").activeSelf);
        Assert.Null(Cursor.current);
        Run("send Menu ChangePage Play");
        Assert.True(Find("HUD").activeSelf);
        Assert.False(Find("MainPage").activeSelf);
        Assert.Equal("Reticle", Cursor.current.name);
        // Credits and Play each make a Click, and the return to Main makes a Back, in that order.
        Assert.Equal(new[] { "Click", "Back", "Click" }, Sounds());
        Run("send Menu ChangePage Win");
        Assert.True(Find("WinPage").activeSelf);
        Assert.False(Find("HUD").activeSelf);
        // Leaving gameplay for the win page restores the default cursor, as on the menu.
        Assert.Null(Cursor.current);
        Run("send Menu ChangePage Quit");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void EscapeInGameplaySwapsThePausePageAndTheHud()
    {
        Commands.Open(1);
        Run("send Menu ChangePage Play", "key Escape");
        Assert.True(Find("PausePage").activeSelf);
        Assert.False(Find("HUD").activeSelf);
        Run("key Escape");
        Assert.False(Find("PausePage").activeSelf);
        Assert.True(Find("HUD").activeSelf);
        // Escape pauses; after leaving the pause page for Main, a further Escape must not reopen
        // it outside gameplay.
        Run("key Escape", "send Menu ChangePage Main", "key Escape");
        Assert.False(Find("PausePage").activeSelf);
        Assert.Null(Cursor.current);
    }

    [Fact]
    public void HealthBarFillsFollowHealthWhilePlaying()
    {
        Commands.Open(1);
        Run("send Menu ChangePage Play", "set Player ThirdPersonController health 40");
        // Health 40 out of a starting 100 gives a fill of 0.4, checked to three decimals on both
        // bars.
        Assert.Equal(0.4f, Find<Image>("HealthFill").fillAmount, 3);
        Assert.Equal(0.4f, Find<Image>("TextureFill").fillAmount, 3);
    }

    [Fact]
    public void MenuKeepsAnUnknownPageTheLastFillAtZeroHealthAndIgnoresEscapeOutsideGameplay()
    {
        Commands.Open(1);
        Run("key Escape");
        Assert.False(Find("PausePage").activeSelf);
        // Shop is no known page: its name is still stored, yet the HUD opened by Play stays shown.
        Run("send Menu ChangePage Play", "send Menu ChangePage Shop");
        Assert.Equal("Shop", Find<MainMenuHandler>("Menu").currentPage);
        Assert.True(Find("HUD").activeSelf);
        Assert.False(Find("MainPage").activeSelf);
        // After 30 the fill is 0.3; the later set to 0 leaves it there, so the bar keeps its last
        // value at zero health.
        Run("send Menu ChangePage Play", "set Player ThirdPersonController health 30", "set Player ThirdPersonController health 0");
        Assert.Equal(0.3f, Find<Image>("HealthFill").fillAmount, 3);
    }

    [Fact]
    public void MenuButtonHoverTweensFillAndTextColourAndBack()
    {
        Commands.Open(1);
        // 0.4 s is enough for the hover tween to finish: the fill reaches 1 and the label turns
        // black, and leaving reverses both.
        Run("send PlayButton OnPointerEnter", "wait 0.4");
        Assert.Equal(1, Find<Image>("PlayButton").fillAmount);
        Assert.Equal(Color.black, Find<TMP_Text>("PlayButton").color);
        Run("send PlayButton OnPointerExit", "wait 0.4");
        Assert.Equal(0, Find<Image>("PlayButton").fillAmount);
        Assert.Equal(Color.white, Find<TMP_Text>("PlayButton").color);
    }

    [Fact]
    public void MusicFollowsTheBattleAndTheFirstSingletonsOutliveASceneReload()
    {
        Commands.Open(1);
        Assert.Equal("Exploring", Music());
        Battle();
        Assert.Equal("Battle", Music());
        AudioHandler audio = AudioHandler.instance;
        EncounterHandler encounter = EncounterHandler.instance;
        // Reloading scene 1 must keep the instances taken before as the singletons and leave no
        // second Audio or Encounter object.
        Run("scene 1", "wait 0.1");
        Assert.Same(audio, AudioHandler.instance);
        Assert.Same(encounter, EncounterHandler.instance);
        Assert.Null(Find("Audio#2"));
        Assert.Null(Find("Encounter#2"));
        Assert.Equal("Exploring", Music());
    }

    [Fact]
    public void PlayerWalksAndTheCameraRigFollowsLeaningToTheMouseOrAheadWithAGamepad()
    {
        Commands.Open(1);
        // One second at speed 2 leaves the player near z = 2; the two extra seconds let the rig
        // settle on it.
        Run("axis 0 1", "wait 1", "axis 0 0", "wait 2");
        Transform player = Find("Player").transform, rig = Rig().transform;
        Assert.Equal(2, player.position.z, 1);
        Assert.Equal(player.position.z, rig.position.z, 1);
        // x 1920 at height 540 is the middle of the right edge of the 1920 by 1080 screen, so the
        // rig leans more than one unit to the player's right.
        Run("mouse 1920 540", "wait 2");
        Assert.True(rig.position.x > player.position.x + 1);
        // With a gamepad connected the rig leans ahead along the walking direction instead, with
        // no sideways lean toward the mouse.
        Run("gamepad on", "axis 0 1", "wait 2");
        Assert.True(rig.position.z > player.position.z + 0.5f);
        Assert.Equal(player.position.x, rig.position.x, 1);
    }

    [Fact]
    public void CameraLeansAtMostTwoPointOneUnitsAndHoldsStillWhileShaken()
    {
        Commands.Open(1);
        // The mouse in the bottom-left corner pulls the rig to its full lean; with the player
        // still at the origin, the rig's distance from the origin is that lean, 2.1.
        Run("mouse 0 0", "wait 5");
        Transform rig = Rig().transform;
        Assert.Equal(2.1f, rig.position.magnitude, 2);
        // While shaken, neither centring the mouse nor a second of walking may move the rig off
        // its 2.1 lean.
        Run("set CameraRig IsometricCameraHandler isBeingShaked true", "mouse 960 540", "axis 0 1", "wait 1");
        Assert.Equal(2.1f, rig.position.magnitude, 2);
    }

    [Fact]
    public void TotemSpinsAndItsDialogueRunsOnceThroughToTheMask()
    {
        Commands.Open(1);
        // 1.6 s at speed 2 walks about 3.2 units, far enough to reach the totem and open its
        // dialogue.
        Run("axis 0 1", "wait 1.6", "axis 0 0");
        Assert.True(Find("Totem").transform.eulerAngles.y > 100);
        Assert.True(Find("DialogueBox").activeSelf);
        Assert.Equal("Totem", Find<TMP_Text>("Speaker").text);
        Assert.Equal("Who walks the ashen road?", Find<TMP_Text>("Line").text);
        // Each UpdateDialogue moves on one line; after the Spirit's line the next call closes the
        // box and shows the mask.
        Run("send Menu UpdateDialogue");
        Assert.Equal("Spirit", Find<TMP_Text>("Speaker").text);
        Run("send Menu UpdateDialogue");
        Assert.False(Find("DialogueBox").activeSelf);
        Assert.True(Find("Mask").activeSelf);
        // Walking out and back in must not reopen the dialogue, which plays only once.
        Run("axis 0 -1", "wait 1", "axis 0 1", "wait 1");
        Assert.False(Find("DialogueBox").activeSelf);
    }

    [Fact]
    public void EncounterStartFreezesThePlayerSpawnsEnemiesMovesTheCameraAndDealsFourCards()
    {
        Battle();
        // 1.5 s lets the banner, panel and spawns settle before they are read.
        Run("wait 1.5");
        Assert.Equal("Battle", Music());
        // A MoveSpeed of 0 is how the player is frozen; once a battle ends it is back at 2.
        Assert.Equal(0, Player().MoveSpeed);
        Assert.Equal(new Vector3(-2, 0, 13), Enemy(1).transform.position);
        Assert.Equal(new Vector3(2, 0, 13), Enemy(2).transform.position);
        Assert.Equal(2, EncounterHandler.instance.enemies.Count);
        Assert.Equal("ArenaView", Rig().camTarget.name);
        Assert.Equal(1, Find<TMP_Text>("IntruderBanner").color.a);
        // Above y 1000 on the 1080-pixel-high screen puts the fully opaque banner near the top.
        Assert.True(Find("IntruderBanner").transform.position.y > 1000);
        Assert.Equal(new Vector3(0, -400), Find("BattlePanel").transform.localPosition);
        Assert.Equal(4, EncounterHandler.instance.currentDeck.Count);
    }

    [Fact]
    public void EncounterAreaStartsOneBattleOnlyAndOnlyForThePlayer()
    {
        // With the player untagged, walking in starts nothing, so no enemies exist.
        Battle(() => Find("Player").tag = "Untagged");
        Assert.Empty(EncounterHandler.instance.enemies);
        Find("Player").tag = "Player";
        // A second back out and 1.5 s forward re-enter the area, now tagged as the Player.
        Run("axis 0 -1", "wait 1", "axis 0 1", "wait 1.5");
        Assert.Equal(2, EncounterHandler.instance.enemies.Count);
        // After stopping, a second entry must start no new battle: there are still just two goblin
        // clones, and the player moves again at speed 2.
        Run("send Encounter StopEncounter", "axis 0 -1", "wait 1", "axis 0 1", "wait 1.5");
        Assert.Equal(2, Host.objects.Count(g => g.name == "Goblin(Clone)"));
        Assert.Equal(2, Player().MoveSpeed);
    }

    [Fact]
    public void CardsRiseOnHoverAndDropOnLeaveUnlessSelected()
    {
        Battle();
        RectTransform card = Find<RectTransform>("Strike(Clone)");
        Run("send Strike(Clone) OnPointerEnter", "wait 0.3");
        // Hovering lifts the card to 150 on y within 0.3 s, and leaving drops it back to 0.
        Assert.Equal(150, card.anchoredPosition.y, 1);
        Run("send Strike(Clone) OnPointerExit", "wait 0.3");
        Assert.Equal(0, card.anchoredPosition.y, 1);
        // Once selected, the card stays raised at 150 even after the pointer leaves.
        Run("select Strike(Clone)", "send Strike(Clone) OnPointerExit", "wait 0.3");
        Assert.Equal(150, card.anchoredPosition.y, 1);
        Assert.Same(card.GetComponent<EncounterCard>(), EncounterHandler.instance.selectedCard);
    }

    [Fact]
    public void PlayedCardHitsTheEnemyWhoStrikesBackThenANewCardLandsInItsSlot()
    {
        Battle();
        EncounterHandler encounter = EncounterHandler.instance;
        EncounterCard card = Find<EncounterCard>("Strike(Clone)");
        // A success probability of 1 makes the hit certain, so the Strike takes the goblin from
        // 100 to 70 for 30 damage.
        Run("set Strike(Clone) EncounterCard successProbability 1");
        Play("Strike(Clone)", 1);
        Assert.Equal(70, Enemy().health);
        Assert.Contains("30DMG", Enemy().damagePopupText.text);
        Assert.True(Enemy().animator.GetBool("Damaged"));
        Assert.Equal("Hit", Sounds().Last());
        // The goblins strike back, so the player ends somewhere between 80 and 90 rather than at a
        // fixed value.
        Assert.InRange(Player().health, 80, 90);
        // The last slot's card is played before the first replacement lands.
        Play("FireBlast(Clone)#2", 2);
        Run("wait 1");
        // A second later the played Strike card is destroyed, and each card in the deck sits on
        // its slot's anchored position, in slot order.
        Assert.False(card);
        Assert.Equal(encounter.cardAnchoredPositions, encounter.currentDeck.Select(c => c.GetComponent<RectTransform>().anchoredPosition));
    }

    [Fact]
    public void PlayerMoveNeedsACardAndABlockHurtsNoEnemy()
    {
        Battle();
        // With no card selected, clicking a goblin only makes the Click sound and hurts nobody.
        Run("click Goblin(Clone)");
        Assert.Equal(new[] { "Click" }, Sounds());
        Assert.Equal(100, Player().health);
        // A probability of -1 can never succeed, so the Strike is blocked: the goblin keeps 100,
        // the Blocked popup shows and the camera shakes for under a second.
        Run("set Strike(Clone) EncounterCard successProbability -1");
        Play("Strike(Clone)", 1);
        Assert.Equal(100, Enemy().health);
        Assert.Equal("Blocked", Sounds().Last());
        Assert.True(Find<TMP_Text>("Blocked").color.a > 0);
        Assert.True(Rig().isBeingShaked);
        Run("wait 1");
        Assert.False(Rig().isBeingShaked);
    }

    [Fact]
    public void EachSurvivingEnemyStrikesBackAndAnEnemyAtZeroTakesNoMoreDamage()
    {
        // Setting the return damage on the Goblin template before the encounter makes both clones
        // return exactly 7.
        Battle(() => Find<EncounterEnemy>("Goblin").possibleReturnDamages = new List<int> { 7 });
        Run("set Strike(Clone) EncounterCard successProbability 1");
        Play("Strike(Clone)", 1);
        // 100 less 7 from each of the two goblins gives 86.
        Assert.Equal(86, Player().health);
        // The collider is re-enabled so the goblin at 0 can still be clicked and targeted.
        Run("set Goblin(Clone)#2 EncounterEnemy health 0", "set Goblin(Clone)#2 Collider enabled true");
        Play("FireBlast(Clone)", 2);
        Assert.Equal(0, Enemy(2).health);
        Run("set Goblin(Clone)#2 EncounterEnemy health 10", "set Goblin(Clone)#2 Collider enabled true");
        Play("FireBlast(Clone)", 2);
        Assert.Equal(72 - 7, Player().health);
    }

    [Fact]
    public void TwoTargetCardMarksTheFirstEnemyWaitsForAnotherThenHitsBoth()
    {
        Battle();
        // Clicking goblin 1 twice marks it, keeps the Cleave selected and sets no second target,
        // so no damage is dealt yet.
        Play("Cleave(Clone)", 1, 1);
        Assert.Equal(1, Enemy().arrow.color.a, 2);
        Assert.Null(EncounterHandler.instance.selectedEnemy2);
        Assert.Equal("Cleave(Clone)", EncounterHandler.instance.selectedCard.name);
        Assert.Equal(100, Enemy().health);
        // Clicking another goblin as the second target deals 20 to each, taking both from 100 to
        // 80.
        Run("click Goblin(Clone)#2");
        Assert.Equal(80, Enemy(1).health);
        Assert.Equal(80, Enemy(2).health);
    }

    [Fact]
    public void FireBlastPutsItsEffectAtTheCastPointAndSilencesHitAndDeathSounds()
    {
        Battle();
        // FireBlast deals 50: goblin 1 drops from 100 to 50, and goblin 2, set to 40, dies.
        Run("set Goblin(Clone)#2 EncounterEnemy health 40");
        Play("FireBlast(Clone)", 1);
        Play("FireBlast(Clone)#2", 2);
        Assert.Equal(50, Enemy(1).health);
        Assert.True(Enemy(2).animator.GetBool("Dead"));
        // Only the card sounds are heard; neither FireBlast is followed by Hit or Death.
        Assert.Equal(new[] { "Click", "FireBlast", "FireBlast" }, Sounds());
        Assert.Equal(Find("CastPoint").transform.position, Find("FireBlastVFX(Clone)").transform.position);
        // Key F spawns one more FireBlast effect, making three with the two cast.
        Run("key F");
        Assert.Equal(3, Host.objects.Count(g => g.name == "FireBlastVFX(Clone)"));
    }

    [Fact]
    public void LastKillEndsTheBattleAndShowsTheWinPage()
    {
        Battle();
        Run("set Goblin(Clone) EncounterEnemy health 10", "set Goblin(Clone)#2 EncounterEnemy health 10", "set Strike(Clone) EncounterCard successProbability 1");
        EncounterEnemy first = Enemy(1);
        Play("Strike(Clone)", 1);
        Assert.Equal("Death", Sounds().Last());
        // The last kill comes before the Strike's replacement, which then deals none.
        Play("FireBlast(Clone)", 2);
        // After a second the fallen goblin is disabled with its bar hidden, and the world is back
        // to exploring: speed 2, no cards, an empty Cards holder, and the camera on the player.
        Run("wait 1");
        Assert.True(first.animator.GetBool("Dead"));
        Assert.False(first.collider.enabled);
        Assert.Equal(0, first.healthbarFill.color.a);
        Assert.Equal(2, Player().MoveSpeed);
        Assert.Empty(EncounterHandler.instance.currentDeck);
        Assert.Empty(Find("Cards").transform);
        Assert.Equal("Player", Rig().camTarget.name);
        Assert.Equal("Exploring", Music());
        Assert.True(Find("WinPage").activeSelf);
    }

    [Fact]
    public void ALosingAreaShowsNoWinPage()
    {
        // The area is marked as losing before the walk starts the encounter.
        Battle(() => Run("set EncounterArea EncounterArea winningEncounter false"));
        Run("set Goblin(Clone) EncounterEnemy health 10", "set Goblin(Clone)#2 EncounterEnemy health 10");
        // FireBlast's 50 damage kills each goblin at 10 health, so the second cast ends the
        // battle.
        Play("FireBlast(Clone)", 1);
        Play("FireBlast(Clone)#2", 2);
        Assert.Equal("Exploring", Music());
        Assert.False(Find("WinPage").activeSelf);
    }

    [Fact]
    public void EnemyHealthBarsTurnToTheCameraYaw()
    {
        Battle();
        // The second health canvas faces yaw 45, with no pitch or roll.
        Assert.Equal(new Vector3(0, 45, 0), Find("HealthCanvas#2").transform.eulerAngles);
    }

    [Fact]
    public void BattlePanelSlidesInAndOutTheShadeFadesAndThePanelPops()
    {
        Battle();
        Run("wait 0.5");
        Transform panel = Find("BattlePanel").transform;
        Image shade = Find<Image>("BattleShade");
        Assert.Equal(new Vector3(0, -400), panel.localPosition);
        Assert.Equal(1, shade.color.a);
        // Stopping the encounter slides the panel down to -1000 and fades the shade to 0 within
        // 0.6 s.
        Run("send Encounter StopEncounter", "wait 0.6");
        Assert.Equal(new Vector3(0, -1000), panel.localPosition);
        Assert.Equal(0, shade.color.a);
        Run("send BattlePanel PopElement");
        // A pop grows the panel's size to more than 9 in x.
        Assert.True(((RectTransform)panel).sizeDelta.x > 9);
    }

    [Fact]
    public void MoverWithBothAnimationsOnlyMovesAndIgnoresAPopDuringAPop()
    {
        // Turning on the shade's move animation as well gives it both; it then only moves, so its
        // alpha is 0 while it counts as on screen.
        Battle(() => Run("set BattleShade MenuElementMover moveAnimation true"));
        Run("wait 0.6");
        Assert.Equal(0, Find<Image>("BattleShade").color.a);
        Assert.True(Find<MenuElementMover>("BattleShade").onScreen);
        RectTransform panel = Find<RectTransform>("BattlePanel");
        Run("send BattlePanel PopElement");
        Vector2 popped = panel.sizeDelta;
        // This second pop goes straight through SendMessage with no frame passing, and the size
        // must stay where the first pop left it.
        panel.gameObject.SendMessage("PopElement");
        Assert.Equal(popped, panel.sizeDelta);
        Run("wait 0.6");
        // Once the pop has run its 0.6 s, the size is back to zero.
        Assert.Equal(Vector2.zero, panel.sizeDelta);
    }

    [Fact]
    public void ChaserRunsToThePlayerAttacksAndIsGoneAfterItsDeathEffect()
    {
        Commands.Open(1);
        EnemyControler chaser = Find<EnemyControler>("Chaser");
        Run("wait 3.5");
        Assert.True(chaser.transform.position.x < 5);
        Assert.True(chaser.animator.GetBool("Running"));
        Assert.True(chaser.animator.GetBool("Attacking"));
        // Death stops the agent and plays Dead; the chaser still exists at 1.9 s and is destroyed
        // by 2.1 s.
        Run("set Chaser EnemyControler dead true", "wait 1.9");
        Assert.True(chaser.agent.isStopped);
        Assert.True(chaser.animator.GetBool("Dead"));
        Assert.True(chaser);
        Run("wait 0.2");
        Assert.False(chaser);
    }

    [Fact]
    public void ChaserAttacksOnceASecondWhileClose()
    {
        Commands.Open(1);
        Animator animator = Find<Animator>("Chaser");
        Run("wait 3");
        int attacks = 0;
        // 210 frames of 0.0167 s cover about 3.5 s; counting only changes of Attacking from false
        // to true counts each attack once, three at one a second.
        for (int frame = 0; frame < 210; frame++)
        {
            bool before = animator.GetBool("Attacking");
            Run("wait 0.0167");
            if (!before && animator.GetBool("Attacking")) attacks++;
        }
        Assert.Equal(3, attacks);
    }

    [Fact]
    public void WalkerMovesRelativeToTheCameraTurnsToItsWayAndStaysGrounded()
    {
        Commands.Open(1);
        Run("axis 0 1", "wait 1");
        Transform walker = Find("Walker").transform;
        // z stays x + 10: the walker moved equally in x and z, a 45° line that forward input along
        // the camera gives, not the world's z axis.
        Assert.Equal(walker.position.x + 10, walker.position.z, 2);
        Assert.True(walker.position.z > 3);
        // Grounded: the controller clamps y at 0.
        Assert.Equal(0, walker.position.y);
        Assert.Equal(45, walker.eulerAngles.y, 0);
        Assert.True(Find<Animator>("Walker").GetBool("Walking"));
    }

    [Fact]
    public void DemoSpawnsTwentyRandomBoxesAndRReloadsFreshOnes()
    {
        Commands.Open(0);
        List<GameObject> boxes = Boxes();
        Assert.Equal(20, boxes.Count);
        // Each box's colour is one of the spawner's colours, and its scale lies between 0.5 and
        // 1.5.
        Assert.All(boxes, b => Assert.Contains(b.GetComponent<SpriteRenderer>().color, Find<BoxesSpawner>("Spawner").colors));
        Assert.All(boxes, b => Assert.InRange(b.transform.localScale.x, 0.5f, 1.5f));
        Run("key R", "wait 0.05");
        Assert.Equal(20, Boxes().Count);
        // After R, 20 fresh boxes exist, and the first old box is destroyed, so it tests false.
        Assert.False(boxes[0]);
    }

    [Fact]
    public void ClickExplodesTheBoxesAwayAndShakesTheCamera()
    {
        Commands.Open(0);
        Transform box = Boxes()[0].transform;
        Run("key Mouse0", "wait 0.05");
        Vector2 velocity = box.GetComponent<Rigidbody2D>().velocity;
        // A positive dot product of velocity and position means the box is pushed away from the
        // origin.
        Assert.True(velocity.x * box.position.x + velocity.y * box.position.y > 0);
        Assert.NotEqual(new Vector3(0, 0, -10), Find("Main Camera").transform.position);
    }

    [Fact]
    public void ExplosionPushIsFullToOneAQuarterAtFourAndNoneBeyondFive()
    {
        Commands.Open(0);
        List<GameObject> boxes = Boxes();
        // Distances 0.5, 4 and 6 from the origin test the three bands of the push.
        boxes[0].transform.position = new Vector3(0.5f, 0);
        boxes[1].transform.position = new Vector3(0, 4);
        boxes[2].transform.position = new Vector3(-6, 0);
        Run("key Mouse0");
        // Within one unit the full push gives speed 10; at 4 it is a quarter, 2.5; at 6, beyond 5,
        // there is none.
        Assert.Equal(10, boxes[0].GetComponent<Rigidbody2D>().velocity.magnitude, 3);
        Assert.Equal(2.5f, boxes[1].GetComponent<Rigidbody2D>().velocity.magnitude, 3);
        Assert.Equal(0, boxes[2].GetComponent<Rigidbody2D>().velocity.magnitude);
    }

    [Fact]
    public void StompBouncesTheCameraAndSettlesBack()
    {
        Commands.Open(0);
        Transform cam = Find("Main Camera").transform;
        Run("send Stomper Stomp", "wait 0.05");
        Assert.True(cam.position.y > 0);
        Run("wait 1");
        // Vector3 == allows a tiny tolerance, so after a second the camera must be back at (0, 0,
        // -10) to within it.
        Assert.True(cam.position == new Vector3(0, 0, -10));
    }
}
