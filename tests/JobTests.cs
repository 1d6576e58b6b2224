/*
 * Runs each script of src/ through Program's layout helpers and the stub engine, and checks what
 * is shown, what sounds, what animates and which static events fire, at timed points. The static
 * constructor subscribes once to every event, through Program.Listen, and records each name in a
 * shared list; the instance constructor empties the scene and that list before each test. After
 * plays to just short of a deadline and then past it, so each check pins a timing edge. Unheard
 * empties an event's listeners for one run and then puts them back, to show that the script still
 * works with nobody listening.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is static: the tests of this one class run one after another, each on an empty scene.
public class JobTests
{
    static readonly List<string> events = new List<string>();

    /// <summary>
    /// A static constructor runs once for the type, so each event is recorded once. Subscribing in
    /// the instance constructor would add another handler for every test and break the
    /// Assert.Single counts.
    /// </summary>
    static JobTests()
    {
        Program.Listen(events.Add);
    }

    /// <summary>
    /// xUnit makes a new instance for every test, so this runs before each one.
    /// </summary>
    public JobTests()
    {
        Engine.Clear();
        events.Clear();
    }

    // Plays until just before that much more time has passed, where the state is not reached yet, then to it.
    static void After(float seconds, Func<bool> reached)
    {
        // 0.125 s is 8 frames of 1/64 s. After(1, ...) plays 0.875 s and the state must not hold
        // yet, then 0.125 s more and it must. Both numbers are powers of two, so the summed time
        // stays exact and the edge does not drift.
        Engine.Play(seconds - 0.125f);
        Assert.False(reached());
        Engine.Play(0.125f);
        Assert.True(reached());
    }

    static string Shown(params GameObject[] objects)
    {
        // This uses activeSelf, not activeInHierarchy, and lists the names in the order given.
        // Hidden objects are skipped, so the result is "" when all are hidden.
        return string.Join(" ", objects.Where(o => o.activeSelf).Select(o => o.name));
    }

    // The player walks into a checkpoint with a virtual dad, which holds them until it lets them go on.
    static GameObject HoldsThePlayer(dynamic point, float delay, Func<bool> goneOn)
    {
        // point is dynamic, so any checkpoint type with these field names works; a missing field
        // fails only at run time.
        GameObject player = Program.WalkIn(point, "Player");
        GameObject[] seen = { point.VirtalDad, player, point.GamePlayControls, point.checkPointPartcle };
        // Right after entry only the dad is shown: the player, the controls and the checkpoint
        // particle are all hidden.
        Assert.Equal("VirtalDad", Shown(seen));
        Assert.True(point.audioSource.isPlaying);
        After(delay, goneOn);
        Assert.Equal("Player GamePlayControls", Shown(seen));
        Assert.False(point.audioSource.isPlaying);
        return player;
    }

    static void CompletesLevelOnce(GameObject succesParticle, float untilSuccess, float untilComplete)
    {
        // Both waits count from where time stands, so untilComplete runs from the moment the
        // particle appears: 3 and 3 mean the level completes 6 s after entry.
        After(untilSuccess, () => succesParticle.activeSelf);
        After(untilComplete, () => events.Contains("onLevelComplete"));
        // The event must fire once only, even though frames go on after it.
        Assert.Single(events, e => e == "onLevelComplete");
    }

    // Runs that with nothing listening to the script's static event of that name.
    static void Unheard(Type script, string name, Action run)
    {
        // A field-like event keeps its listeners in a private static field of the same name.
        // Setting that field to null silences the event for the run, and the old value is put back
        // afterwards.
        FieldInfo field = script.GetField(name, BindingFlags.NonPublic | BindingFlags.Static);
        object listeners = field.GetValue(null);
        field.SetValue(null, null);
        run();
        field.SetValue(null, listeners);
    }

    static string ModelPlays(GameObject dad)
    {
        // The model is the dad's first child, as Program.AddModel makes it.
        return dad.transform.GetChild(0).gameObject.GetComponent<Animator>().playing;
    }

    [Fact]
    public void GuideToDoorShowsTheNextPointAfterASecondThenIsArmedAgain()
    {
        GuideToDoor point = Program.LayOutGuideToDoor(false);
        Program.WalkIn(point, "Player");
        // The target named is the checkpoint's own object, which LayOut names after the type.
        Assert.Equal(new[] { "onSetTarget GuideToDoor" }, events);
        Assert.True(point.audioSource.isPlaying);
        Assert.Equal("", Shown(point.GamePlayControls, point.checkPointPartcle));
        After(1, () => Shown(point.nextPoint, point.GamePlayControls) == "nextPoint GamePlayControls" && !point.audioSource.isPlaying);
        // A second entry plays the sound again, so the point is armed once more after showing the
        // next point.
        Program.WalkIn(point, "Player");
        Assert.True(point.audioSource.isPlaying);
    }

    [Fact]
    public void GuideToDoorLastPointHidesThePlayerByTagAndSendsTheBus()
    {
        GuideToDoor point = Program.LayOutGuideToDoor(true);
        GameObject player = Program.WalkIn(point, "Player");
        // At the last point the player is found by tag and hidden along with child; only vDad is
        // shown.
        Assert.Equal("vDad", Shown(point.vDad, player, point.child));
        Assert.True(point.schollBus.GetComponent<SWS.splineMove>().moving && point.schollBus.GetComponent<AudioSource>().isPlaying);
        CompletesLevelOnce(point.succesParticle, 3, 3);
    }

    [Fact]
    public void MakingFoodCarriesThePlayerToTheDiningTableAtFifteenSeconds()
    {
        MakingFood point = Program.LayOutMakingFood(false);
        GameObject player = HoldsThePlayer(point, 15, () => point.DiningTable.activeSelf && point.panCake.activeSelf);
        Assert.Equal(new[] { "onSetTarget MakingFood" }, events);
        AnimatorOverrideController carrying = (AnimatorOverrideController)player.GetComponent<Animator>().runtimeAnimatorController;
        // Assert.Same checks reference equality: the override wraps the very controller given to
        // carryingAnimator.
        Assert.Same(point.carryingAnimator.runtimeAnimatorController, carrying.runtimeAnimatorController);
    }

    [Fact]
    public void MakingFoodLastPointBowsThenCompletesTheLevel()
    {
        MakingFood point = Program.LayOutMakingFood(true);
        GameObject player = null;
        // The last point runs with no onSetTarget listener at all.
        Unheard(typeof(MakingFood), "onSetTarget", () => player = Program.WalkIn(point, "Player"));
        Assert.IsType<AnimatorOverrideController>(player.GetComponent<Animator>().runtimeAnimatorController);
        After(2, () => ModelPlays(point.VirtalDad) == "bow_idle");
        CompletesLevelOnce(point.succesParticle, 3, 3);
    }

    [Fact]
    public void PlantTreeShowsTheNextPointAfterPlanting()
    {
        PlantTree point = Program.LayOutPlantTree(false);
        // The delay is read from the script's own field, so the test follows whatever value it
        // has.
        HoldsThePlayer(point, point.delayInPlanting, () => point.nextPoint.activeSelf);
    }

    [Fact]
    public void PlantTreeLastPointPlaysItsAnimationThenCompletesTheLevel()
    {
        PlantTree point = Program.LayOutPlantTree(true);
        Program.WalkIn(point, "Player");
        After(2, () => ModelPlays(point.VirtalDad) == point.animName);
        CompletesLevelOnce(point.succesParticle, 3, point.delayInLevelUp);
    }

    [Fact]
    public void SuperStoreShowsTheNextPointAfterPurchasing()
    {
        SuperStore point = Program.LayOutSuperStore(false);
        HoldsThePlayer(point, point.delayInPurchasing, () => point.nextPoint.activeSelf);
        Assert.Equal(new[] { "onSetTarget SuperStore" }, events);
    }

    [Fact]
    public void SuperStoreLastPointPlaysItsAnimationAtOnceThenCompletesTheLevel()
    {
        SuperStore point = Program.LayOutSuperStore(true);
        Program.WalkIn(point, "Player");
        Assert.Equal(point.animName, ModelPlays(point.VirtalDad));
        CompletesLevelOnce(point.succesParticle, 3, point.delayInLevelUp);
    }

    [Fact]
    public void ACheckpointIgnoresWhatIsNotThePlayerAndASecondEntryWhileBusy()
    {
        PlantTree point = Program.LayOutPlantTree(true);
        // An NPC is ignored: it stays shown, the dad stays hidden and no sound plays.
        Assert.Equal("NPC", Shown(Program.WalkIn(point, "NPC"), point.VirtalDad));
        Assert.False(point.audioSource.isPlaying);
        Program.WalkIn(point, "Player");
        // A second Player entry while the point is busy leaves the new walker shown. After 16 s
        // the level has still completed once only.
        Assert.True(Program.WalkIn(point, "Player").activeSelf);
        Engine.Play(16);
        Assert.Single(events, e => e == "onLevelComplete");
    }

    [Fact]
    public void GettingIntoAndOutOfTheCarSwapsTheButtonsAndControls()
    {
        GetIntoCarButtonHandler handler = Program.LayOutCar();
        GameObject[] seen = { handler.GetInBTN, handler.GetOutBTN, handler.playerControls, handler.vehicleControls };
        // Before the car is near, GetInto leaves only the player controls shown.
        Program.Press(handler, "GetInto");
        Assert.Equal("playerControls", Shown(seen));
        Program.Press(handler, "near");
        Assert.Equal("GetInBTN playerControls", Shown(seen));
        Program.Press(handler, "GetInto");
        Assert.Equal("GetOutBTN vehicleControls", Shown(seen));
        Program.Press(handler, "GetOut");
        Assert.Equal("playerControls", Shown(seen));
        // Each car event names the car object, once in and once out.
        Assert.Equal(new[] { "OnGetIntoCar car", "OnGetOutOfCar car" }, events);
        Program.Press(handler, "near");
        // A second cycle with the car events silenced still swaps the buttons and the controls.
        Unheard(typeof(GetIntoCarButtonHandler), "OnGetIntoCar", () => Program.Press(handler, "GetInto"));
        Assert.Equal("GetOutBTN vehicleControls", Shown(seen));
        Unheard(typeof(GetIntoCarButtonHandler), "OnGetOutOfCar", () => Program.Press(handler, "GetOut"));
        Assert.Equal("playerControls", Shown(seen));
    }

    [Fact]
    public void TheFollowerWalksWhenFarIdlesWhenNearAndStaysUpright()
    {
        MovementDetector follower = Program.LayOutFollower();
        Animation animation = follower.gameObject.GetComponent<Animation>();
        Program.Move(follower, 5);
        Assert.Null(animation.playing);
        // The layout's 30-degree tilt about x is gone after one frame, even before following
        // starts.
        Assert.Equal(0f, follower.transform.eulerAngles.x);
        follower.startFollowing();
        Program.Move(follower, 5);
        // At 5 away the follower walks, and at 1 away it idles.
        Assert.Equal("walkLagacy", animation.playing);
        Program.Move(follower, 1);
        Assert.Equal("IdleLagacy", animation.playing);
    }

    [Fact]
    public void EachRewardRaisesItsOwnEventAndANumberOutOfRangeNone()
    {
        RewardedVideoHelper helper = Program.LayOut<RewardedVideoHelper>();
        string[] rewards = { "onRewardCoinsEvent", "onRewardExtraTime", "onRewardHealth", "onExtraGernades", "onClearLevel",
            "onReplayCurrentLevel", "onRespawnPlayer", "onDoublePlayerHealth" };
        // Reasons 1 to 8 each raise the event at that place in rewards. Reason 9 gives
        // Skip(8).Take(1), which is empty, so no event may fire for it.
        for (int reason = 1; reason <= 9; reason++)
        {
            events.Clear();
            helper.watchVideoWithPurpose(reason);
            helper.rewardUser();
            Assert.Equal(rewards.Skip(reason - 1).Take(1), events);
        }
    }
}
