// The start: does Unity's part for the scripts in src/, as README.md tells.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// args[0] picks the script and the rest is its input. For a checkpoint, "final" anywhere in
    /// the input makes it the last point, and the first other word is the tag: "PlantTree final
    /// NPC" gives final true and tag "NPC", while "PlantTree" alone gives false and "Player". The
    /// other scripts take the input words as their steps.
    /// </summary>
    public static void Main(string[] args)
    {
        // Subscribing before anything is laid out means events from the first frame on are
        // printed. Handlers are added with +=, so a second call would print each event twice.
        Listen(Console.WriteLine);
        string[] input = args.Skip(1).ToArray();
        bool final = input.Contains("final");
        string tag = input.FirstOrDefault(i => i != "final") ?? "Player";
        switch (args.FirstOrDefault())
        {
            case "GuideToDoor":
                Visit(LayOutGuideToDoor(final), tag);
                break;
            case "MakingFood":
                Visit(LayOutMakingFood(final), tag);
                break;
            case "PlantTree":
                Visit(LayOutPlantTree(final), tag);
                break;
            case "SuperStore":
                Visit(LayOutSuperStore(final), tag);
                break;
            case "GetIntoCarButtonHandler":
                GetIntoCarButtonHandler handler = LayOutCar();
                // Each word is one step, in the order given, and the scene is printed after each:
                // "near GetInto GetOut" brings the car near, gets in, then gets out.
                foreach (string step in input)
                {
                    Press(handler, step);
                    Show(step);
                }
                break;
            case "MovementDetector":
                MovementDetector follower = LayOutFollower();
                // startFollowing is called once, before any move, wherever "follow" stands among
                // the words.
                if (input.Contains("follow"))
                {
                    follower.startFollowing();
                }
                foreach (string distance in input.Where(i => i != "follow"))
                {
                    // Each other word must be a number with a dot as decimal sign, such as 2.5;
                    // float.Parse throws on anything else.
                    Move(follower, float.Parse(distance, CultureInfo.InvariantCulture));
                    Show("distance " + distance);
                }
                break;
            case "RewardedVideoHelper":
                RewardedVideoHelper helper = LayOut<RewardedVideoHelper>();
                foreach (string reason in input)
                {
                    // Each reason is watched and rewarded at once, so its event prints before the
                    // next reason. int.Parse throws on a word that is not a whole number.
                    helper.watchVideoWithPurpose(int.Parse(reason));
                    helper.rewardUser();
                }
                break;
            default:
                // This is printed for a missing or unknown first argument, and nothing is laid out
                // then.
                Console.WriteLine("usage: dotnet run --project example -- GuideToDoor|MakingFood|PlantTree|SuperStore [final] [TAG]"
                    + " | GetIntoCarButtonHandler near|GetInto|GetOut... | MovementDetector [follow] DISTANCE... | RewardedVideoHelper REASON...");
                break;
        }
    }

    // Prints each static event of the scripts when it is raised, with the name of the object it carries.
    public static void Listen(Action<string> print)
    {
        GuideToDoor.onSetTarget += t => print("onSetTarget " + t.gameObject.name);
        GuideToDoor.onLevelComplete += () => print("onLevelComplete");
        MakingFood.onSetTarget += t => print("onSetTarget " + t.gameObject.name);
        MakingFood.onLevelComplete += () => print("onLevelComplete");
        PlantTree.onLevelComplete += () => print("onLevelComplete");
        SuperStore.onSetTarget += t => print("onSetTarget " + t.gameObject.name);
        SuperStore.onLevelComplete += () => print("onLevelComplete");
        // The car events hand over the car script, so its object's name is printed: "car" for the
        // one LayOutCar makes.
        GetIntoCarButtonHandler.OnGetIntoCar += car => print("OnGetIntoCar " + car.name);
        GetIntoCarButtonHandler.OnGetOutOfCar += car => print("OnGetOutOfCar " + car.name);
        RewardedVideoHelper.onRewardCoinsEvent += () => print("onRewardCoinsEvent");
        RewardedVideoHelper.onRewardExtraTime += () => print("onRewardExtraTime");
        RewardedVideoHelper.onRewardHealth += () => print("onRewardHealth");
        RewardedVideoHelper.onExtraGernades += () => print("onExtraGernades");
        RewardedVideoHelper.onClearLevel += () => print("onClearLevel");
        RewardedVideoHelper.onReplayCurrentLevel += () => print("onReplayCurrentLevel");
        RewardedVideoHelper.onRespawnPlayer += () => print("onRespawnPlayer");
        RewardedVideoHelper.onDoublePlayerHealth += () => print("onDoublePlayerHealth");
    }

    // Creates the script on an object of its name and, as the scene wires it, an object named after each of its
    // GameObject fields; the ones named here start hidden.
    public static T LayOut<T>(params string[] hidden) where T : MonoBehaviour, new()
    {
        // The script's object is named after the type, such as "GuideToDoor". The script is added
        // before its fields are set, so any OnEnable it has runs with them still unset. Start
        // comes later, at the first played frame, when all fields are wired.
        T script = new GameObject(typeof(T).Name).AddComponent<T>();
        // Only public fields typed exactly GameObject are matched. A field of another type, such
        // as audioSource, is left for the LayOut methods below to fill.
        foreach (FieldInfo field in typeof(T).GetFields().Where(f => f.FieldType == typeof(GameObject)))
        {
            // Each object is named after its field and sits at the root of the scene, with no
            // parent.
            GameObject obj = new GameObject(field.Name);
            // A name must match the field exactly, as in "succesParticle"; a name that matches no
            // field is ignored.
            obj.SetActive(!hidden.Contains(field.Name));
            field.SetValue(script, obj);
        }
        return script;
    }

    // Gives the virtual dad its model, with the Animator, as its first child.
    static void AddModel(GameObject dad)
    {
        // The model is the dad's first child, at index 0. It prints as hidden whenever the dad is
        // hidden, since its state follows its parent's.
        GameObject model = new GameObject(dad.name + " model");
        model.AddComponent<Animator>();
        model.transform.SetParent(dad.transform);
    }

    public static GuideToDoor LayOutGuideToDoor(bool final)
    {
        // Besides these three, every GameObject field starts shown, the bus among them.
        GuideToDoor point = LayOut<GuideToDoor>("nextPoint", "succesParticle", "vDad");
        point.audioSource = point.gameObject.AddComponent<AudioSource>();
        // The bus gets a path mover and a sound of its own, which Describe reports as moving and
        // with sound.
        point.schollBus.AddComponent<SWS.splineMove>();
        point.schollBus.AddComponent<AudioSource>();
        // isfinalPoint is set after LayOut but before any frame, so Start and the trigger already
        // see it.
        point.isfinalPoint = final;
        return point;
    }

    public static MakingFood LayOutMakingFood(bool final)
    {
        MakingFood point = LayOut<MakingFood>("VirtalDad", "succesParticle", "DiningTable", "panCake");
        point.audioSource = point.gameObject.AddComponent<AudioSource>();
        AddModel(point.VirtalDad);
        point.carryingAnimator = new GameObject("carryingAnimator").AddComponent<Animator>();
        point.carryingAnimator.runtimeAnimatorController = new RuntimeAnimatorController();
        point.isfinalPoint = final;
        return point;
    }

    public static PlantTree LayOutPlantTree(bool final)
    {
        PlantTree point = LayOut<PlantTree>("VirtalDad", "nextPoint", "succesParticle");
        point.audioSource = point.gameObject.AddComponent<AudioSource>();
        AddModel(point.VirtalDad);
        point.isfinalPoint = final;
        return point;
    }

    public static SuperStore LayOutSuperStore(bool final)
    {
        SuperStore point = LayOut<SuperStore>("VirtalDad", "nextPoint", "succesParticle");
        point.audioSource = point.gameObject.AddComponent<AudioSource>();
        AddModel(point.VirtalDad);
        point.isfinalPoint = final;
        return point;
    }

    // Plays a frame, so that Start has run, then an object with that tag walks into the checkpoint's trigger.
    public static GameObject WalkIn(MonoBehaviour point, string tag)
    {
        // Play(0) still plays one frame of 1/64 s, since Play always plays at least one.
        Engine.Play(0);
        GameObject walker = new GameObject(tag);
        // The tag is what FindGameObjectWithTag looks up. The walker is also named after it, so
        // the scene print shows it.
        walker.tag = tag;
        walker.AddComponent<Animator>();
        // The trigger is sent as a message, so a private OnTriggerEnter is reached. The Collider
        // passed belongs to the walker, whose gameObject is the walker itself.
        point.gameObject.SendMessage("OnTriggerEnter", walker.AddComponent<Collider>());
        return walker;
    }

    static void Visit(MonoBehaviour point, string tag)
    {
        WalkIn(point, tag);
        Show("0 s");
        // Sixteen steps of one second, 64 frames each, with the scene printed after each.
        for (int second = 1; second <= 16; second++)
        {
            Engine.Play(1);
            Show(second + " s");
        }
    }

    public static GetIntoCarButtonHandler LayOutCar()
    {
        GetIntoCarButtonHandler handler = LayOut<GetIntoCarButtonHandler>("GetInBTN", "GetOutBTN");
        handler.rootOfPlayer.AddComponent<RCC_EnterExitPlayer>();
        // The car is not wired to the handler: Press finds it by name and hands its Collider to
        // the sensor on rootOfPlayer.
        GameObject car = new GameObject("car");
        car.AddComponent<RCC_CarControllerV3>();
        car.AddComponent<Collider>();
        return handler;
    }

    // Plays a frame, then the step: the player's sensor meets the car ("near"), or a button is pressed.
    public static void Press(GetIntoCarButtonHandler handler, string step)
    {
        Engine.Play(0);
        if (step == "near")
        {
            // Find gives the first object named "car" in the scene; LayOutCar makes exactly one.
            handler.rootOfPlayer.SendMessage("OnTriggerEnter", Engine.scene.Find(o => o.name == "car").GetComponent<Collider>());
        }
        else
        {
            // Any other step is a method name on the handler's object, such as "GetInto" or
            // "GetOut". A name that nothing answers is only logged as having no receiver.
            handler.gameObject.SendMessage(step);
        }
    }

    public static MovementDetector LayOutFollower()
    {
        MovementDetector follower = LayOut<MovementDetector>();
        follower.gameObject.AddComponent<Animation>();
        // The follower starts tilted 30 degrees about x, so its printed rotation shows whether it
        // was set upright.
        follower.transform.eulerAngles = new Vector3(30, 45, 0);
        // The player is a separate object at the origin, where the follower also stays.
        follower.rb = new GameObject("player").AddComponent<Rigidbody>();
        return follower;
    }

    // Puts the player that far from the follower along x, and plays a frame.
    public static void Move(MovementDetector follower, float distance)
    {
        // Only x is set, and the follower is at the origin, so the distance is exactly that: 5
        // gives 5.
        follower.rb.transform.position = new Vector3(distance, 0, 0);
        Engine.Play(0);
    }

    // Prints what a player would see of each object in the scene.
    static void Show(string when)
    {
        // Objects print in the order they were made, since each joins the scene list in its
        // constructor.
        Console.WriteLine(when + ": " + string.Join(", ", Engine.scene.Select(Describe)));
    }

    static string Describe(GameObject obj)
    {
        // activeInHierarchy makes a model under a hidden dad print as hidden, even though its own
        // flag is set.
        string text = obj.name + (obj.activeInHierarchy ? " shown" : " hidden");
        AudioSource sound = obj.GetComponent<AudioSource>();
        Animator animator = obj.GetComponent<Animator>();
        Animation animation = obj.GetComponent<Animation>();
        SWS.splineMove move = obj.GetComponent<SWS.splineMove>();
        if (sound != null)
        {
            text += sound.isPlaying ? " with sound" : " silent";
        }
        // The controller is named by its type, so a swap to an AnimatorOverrideController shows
        // up.
        if (animator != null && animator.runtimeAnimatorController != null)
        {
            text += " with " + animator.runtimeAnimatorController.GetType().Name;
        }
        if (animator != null && animator.playing != null)
        {
            text += " playing " + animator.playing;
        }
        if (animation != null)
        {
            text += " playing " + (animation.playing ?? "nothing") + ", rotation " + obj.transform.eulerAngles;
        }
        if (move != null && move.moving)
        {
            text += " moving";
        }
        return text;
    }
}
