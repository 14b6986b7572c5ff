// The four scenes the scripts name and the prefabs Resources.Load asks for, built in code with just
// the objects and field values the scripts read: what Unity's scene files would hold. Art is blank.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The ads manager's base address when --sheet is not given.
    /// </summary>
    public const string DefaultSheet = "http://127.0.0.1:8000/marketing/pub";

    /// <summary>The scene's Buttons the scripts gate, with the handler each one calls.</summary>
    public static readonly List<(Button button, MonoBehaviour target, string method, object argument)> Buttons = new List<(Button, MonoBehaviour, string, object)>();

    /// <summary>The handler each input field, slider and dropdown calls when its value changes.</summary>
    public static readonly Dictionary<string, string> OnChange = new Dictionary<string, string>
    {
        ["Feedback_Panel.feedbackInput"] = "checkIsSubmitted",
        ["Feedback_Panel.chooseGender"] = "checkIsSubmitted",
        ["Feedback_Panel.chooseAgeGroup"] = "checkIsSubmitted",
        ["Suspension_Panel.SSF_Slider"] = "SSF",
        ["Suspension_Panel.SSR_Slider"] = "SSR",
        ["Suspension_Panel.FC_Slider"] = "FC",
        ["Suspension_Panel.RC_Slider"] = "RC",
        ["Brake_Panel.normalFrontBrake_Slider"] = "NormalFrontBrake",
        ["Brake_Panel.normalRearBrake_Slider"] = "NormalRearBrake",
        ["Brake_Panel.frontHandBrake_Slider"] = "FrontHandBrake",
        ["Brake_Panel.rearHandBrake_Slider"] = "RearHandBrake",
    };

    // Price, fuel tank, top speed (km/h) and torque of each taxi.
    static readonly (int price, float fuel, int speed, int power)[] Cars = { (0, 40, 100, 300), (5000, 50, 120, 350), (12000, 60, 140, 400), (25000, 70, 160, 450), (50000, 80, 180, 500) };
    /// <summary>
    /// Index order is shared: Missions' character numbers, Passenger, Dancers and the character
    /// textures all pick by this position.
    /// </summary>
    static readonly string[] Characters = { "Grandma", "Businessman", "Student", "Tourist", "Doctor" };
    /// <summary>
    /// Each entry's number indexes Characters. Managers turns these into Level_Manager missions
    /// named Level_1 to Level_8.
    /// </summary>
    static readonly (string message, int character)[] Missions =
    {
        ("Grandma needs a ride to the market before it closes.", 0),
        ("A businessman is late for his meeting downtown.", 1),
        ("Take the student to the library, the exam starts soon.", 2),
        ("A tourist wants to see the city sights.", 3),
        ("The doctor is needed at the hospital right away.", 4),
        ("Grandma forgot her glasses at the station.", 0),
        ("The businessman has a train to catch.", 1),
        ("The tourist is heading for the old harbour.", 3),
    };
    /// <summary>
    /// Used both as texture names and as links, so the two lists line up index for index.
    /// </summary>
    static readonly string[] MoreGames = { "com.example.citybus", "com.example.parking", "com.example.truck", "com.example.racing" };
    /// <summary>
    /// Count of pick-up sites and passenger spots, placed 50 m apart at z = 50, 100, …, 300.
    /// </summary>
    const int Sites = 6;

    /// <summary>
    /// Set by Register and read each time Managers builds the ads manager.
    /// </summary>
    static string sheet;
    /// <summary>
    /// One paint material per car, created once in Register, so every build of taxi k, in the
    /// garage or as a prefab, shares the same material object.
    /// </summary>
    static Material[] bodyMaterials;

    /// <summary>
    /// Must run before any scene is loaded. It stores the sheet address, then registers the four
    /// scene builders and one prefab factory per taxi plus the player.
    /// </summary>
    public static void Register(string sheetUrl)
    {
        sheet = sheetUrl;
        bodyMaterials = Cars.Select((c, k) => new Material { name = "Taxi " + k + " Paint" }).ToArray();
        Engine.RegisterScene("Loading_Start", LoadingStart);
        Engine.RegisterScene("Splash", Splash);
        Engine.RegisterScene("Loading", Loading);
        Engine.RegisterScene("PlayArea", PlayArea);
        for (int k = 0; k < Cars.Length; k++)
        {
            // The loop variable is copied so that each factory keeps its own index. A lambda
            // capturing k itself would see its final value, 5, and index past the end of Cars.
            int car = k;
            Engine.RegisterPrefab("Taxi/Taxi_" + k, () => Taxi(car, true));
        }
        Engine.RegisterPrefab("Player", PlayerPrefab);
        // The IAP buttons call the ads manager back, as the shop's buttons are set up in Unity.
        CodelessIAPStoreListener.Instance.onPurchaseComplete = product => GoogleMobileAdsDemoScript.Instance.OnPurchaseSuccessfull(product);
        // Like the completion callback above, this looks up GoogleMobileAdsDemoScript.Instance
        // when the callback runs, not when it is registered.
        CodelessIAPStoreListener.Instance.onPurchaseFailed = (product, reason) => GoogleMobileAdsDemoScript.Instance.OnPurchaseFailed(product, reason);
    }

    /// <summary>
    /// SetParent with false keeps local values, so the position given is local to the parent. The
    /// active flag is applied last.
    /// </summary>
    static GameObject Child(GameObject parent, string name, Vector3 position = default(Vector3), bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = position;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Creates a named child with the given activity and puts a new component of type T on it.
    /// </summary>
    static T Add<T>(GameObject parent, string name, bool active = true) where T : Component { return Child(parent, name, default(Vector3), active).AddComponent<T>(); }

    static Text Label(GameObject parent, string name, string text = "", bool active = true)
    {
        var label = Add<Text>(parent, name, active);
        label.text = text;
        return label;
    }

    /// <summary>
    /// The clips are empty; only their names matter, since ClosedPanel and Screen look for "Open".
    /// </summary>
    static Animation Anim(GameObject go, params string[] clips)
    {
        var animation = go.AddComponent<Animation>();
        foreach (var clip in clips) animation.AddClip(new AnimationClip(), clip);
        return animation;
    }

    /// <summary>A panel shown and hidden by its "Open" and "Close" clips.</summary>
    static T Panel<T>(GameObject parent, string name, bool open = false) where T : MonoBehaviour
    {
        // A panel built with open = true starts with "Open" playing, so it counts as open for
        // refusals and the screen listing. Every other panel counts as closed until a script plays
        // its Open clip.
        var go = Child(parent, name);
        Anim(go, "Open", "Close");
        if (open) go.GetComponent<Animation>().Play("Open");
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Registers the button with its handler for Click's gating. A null argument matches any
    /// argument given to the handler.
    /// </summary>
    static Button Wire(GameObject parent, string name, MonoBehaviour target, string method, object argument = null, bool active = true)
    {
        var button = Add<Button>(parent, name, active);
        Buttons.Add((button, target, method, argument));
        return button;
    }

    static Slider Slide(GameObject parent, string name, float min, float max)
    {
        var slider = Add<Slider>(parent, name);
        slider.minValue = min;
        slider.maxValue = max;
        return slider;
    }

    /// <summary>
    /// Textures carry only a name, which is what Describe shows for them.
    /// </summary>
    static Texture Art(string name) { return new Texture { name = name }; }

    static Texture[] Art(params string[] names) { return names.Select(Art).ToArray(); }

    /// <summary>
    /// Builds count items by calling make with each index from 0 to count − 1, in order.
    /// </summary>
    static T[] Many<T>(int count, System.Func<int, T> make) { return Enumerable.Range(0, count).Select(make).ToArray(); }

    static AudioSource Audio(GameObject parent, string name, bool loop)
    {
        var source = Add<AudioSource>(parent, name);
        source.clip = new AudioClip { name = name };
        source.loop = loop;
        return source;
    }

    /// <summary>
    /// A root-level marker with a world position, a tag and a yaw about the y axis only.
    /// </summary>
    static GameObject Point(string name, Vector3 position, float yaw, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = position;
        go.transform.rotation = Quaternion.Euler(0, yaw, 0);
        return go;
    }

    /// <summary>
    /// Adds a box collider of the given size and centre, solid or a trigger.
    /// </summary>
    static BoxCollider Box(GameObject go, Vector3 size, bool trigger, Vector3 center = default(Vector3))
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.center = center;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// The sphere is centred height metres above the object's origin.
    /// </summary>
    static SphereCollider Sphere(GameObject go, float radius, bool trigger, float height = 0f)
    {
        var sphere = go.AddComponent<SphereCollider>();
        sphere.radius = radius;
        sphere.center = new Vector3(0, height, 0);
        sphere.isTrigger = trigger;
        return sphere;
    }

    /// <summary>The persistent managers; duplicates remove themselves in Awake. The intro's
    /// scripts don't use the ads manager, so it starts with the menu.</summary>
    static void Managers(bool ads = true)
    {
        // Buttons is cleared first, so Click sees only the buttons wired while this scene is
        // built.
        Buttons.Clear();
        // The music and click sources live on one object, which also carries the AudioListener.
        var sound = new GameObject("BGSound").AddComponent<BGSound>();
        sound.gameObject.AddComponent<AudioListener>();
        sound.BackGroundSound = Audio(sound.gameObject, "Menu Music", true);
        sound.BTSound = Audio(sound.gameObject, "Click", false);
        sound.Playarea = Audio(sound.gameObject, "Play Area Music", true);
        // Only scenes that build the ads manager pass it the sheet address.
        if (ads) new GameObject("Ads").AddComponent<GoogleMobileAdsDemoScript>().base_urlget = sheet;
        new GameObject("Leaderboard").AddComponent<Leaderboard>();
        var levels = new GameObject("Level_Manager").AddComponent<Level_Manager>();
        // The Level_Manager's missionNo gets five entries.
        levels.missionNo = new int[5];
        // Mission i gets the message and character number of entry i, and the name "Level_"
        // followed by i + 1.
        levels.missions = Missions.Select((m, i) => new Level_Manager.Missions { mission_Msg = m.message, character_No = m.character, name = "Level_" + (i + 1) }).ToArray();
    }

    static void Fade()
    {
        // The fade texture is sized to the screen when the scene is built.
        new GameObject("Fading").AddComponent<Fading>().fadeOutTexture = new Texture2D(Screen.width, Screen.height) { name = "Fade" };
    }

    /// <summary>
    /// The loading group starts inactive, with the bar at 0 and the text "0%", while the play
    /// button pulses.
    /// </summary>
    static void LoadingStart()
    {
        Managers(false);
        var canvas = new GameObject("Canvas");
        var start = canvas.AddComponent<Loading_Start>();
        start.playAnim = Anim(Child(canvas, "Play Button"), "Pulse");
        start.loadingObj = Child(canvas, "Loading", default(Vector3), false);
        start.loadingImage = Add<Image>(start.loadingObj, "Loading Bar");
        start.loadingImage.fillAmount = 0f;
        start.loadingText = Label(start.loadingObj, "Loading Percent", "0%");
    }

    static void Loading()
    {
        // Unlike the first loading scene, this one gets the ads manager.
        Managers();
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<Loading>().loadingText = Label(canvas, "Loading Text", "Loading");
    }

    /// <summary>A taxi: the garage's model, or with its driving parts the prefab the drive spawns.</summary>
    static GameObject Taxi(int k, bool driving)
    {
        // Reads the car's entry from Cars; k must be a valid index (0 to 4).
        var (price, fuel, speed, power) = Cars[k];
        var car = new GameObject("Taxi_" + k) { tag = "Player" };
        var body = car.AddComponent<Rigidbody>();
        body.mass = 1200f;
        Box(car, new Vector3(2f, 1.5f, 4.5f), false, new Vector3(0, 0.75f, 0));
        var rcc = car.AddComponent<RCC_CarControllerV3>();
        // Fuel and capacity both start at the full tank size, for example 40 for taxi 0.
        rcc.fuelTank = rcc.fuelTankCapacity = fuel;
        rcc.maxspeed = speed;
        rcc.engineTorque = power;
        // Only the spawned driving taxi can be controlled; the garage models can't.
        rcc.canControl = driving;
        var wheels = Child(car, "Wheel Colliders");
        // Only the front-left and rear-left wheels get wheel colliders.
        rcc.FrontLeftWheelCollider = Add<WheelCollider>(wheels, "Front Left").gameObject.AddComponent<RCC_WheelCollider>();
        rcc.RearLeftWheelCollider = Add<WheelCollider>(wheels, "Rear Left").gameObject.AddComponent<RCC_WheelCollider>();
        var custom = car.AddComponent<CarCustomization>();
        custom.fuel = fuel;
        custom.fuelConsumptionRate = 0.2f;
        custom.bodyColorMaterial = bodyMaterials[k];
        // Engine upgrade levels add 20 km/h each. Taxi 0 (speed 100) gets 120, 140, 160 and 180,
        // and taxi 4 (speed 180) tops out at 260, under engineMaxSpeed.
        custom.engineSpeed = Many(4, i => speed + 20 * (i + 1));
        // Power rises by 50 per level: taxi 0 (torque 300) gets 350 to 500, and taxi 4 reaches
        // 700, under engineMaxPower.
        custom.enginePower = Many(4, i => power + 50 * (i + 1));
        custom.engineCost = new[] { 500, 1000, 2000, 4000 };
        custom.engineMaxSpeed = 300;
        custom.engineMaxPower = 1000;
        custom.transmissionCost = new[] { 0, 1500, 3000 };
        custom.suspensionsCost = new[] { 800, 1200 };
        custom.brakeCost = new[] { 600, 900 };
        custom.soundSource = car.AddComponent<AudioSource>();
        // Garage models stop here, without the driving parts and triggers.
        if (!driving) return car;
        var parts = car.AddComponent<PlayerCarComponents>();
        parts.carRigidbody = body;
        // The driver's handle trigger and door are on the left side (x < 0); the passenger's
        // trigger and door are on the right.
        parts.handleTrigger = Trigger(car, "HandleTrigger", new Vector3(-1.5f, 0, 0.5f));
        parts.door = Child(car, "Door", new Vector3(-1f, 0.5f, 0.5f)).transform;
        parts.sitPoint = Child(car, "Sit Point", new Vector3(-0.4f, 0.4f, 0.2f)).transform;
        parts.passengerTrigger = Trigger(car, "PassengerTrigger", new Vector3(1.5f, 0, -0.5f));
        parts.passengerDoor = Child(car, "Passenger Door", new Vector3(1f, 0.5f, -0.5f)).transform;
        parts.passengerSitPoint = Child(car, "Passenger Sit Point", new Vector3(0.4f, 0.4f, -0.6f)).transform;
        parts.lightsGameobject = Child(car, "Lights");
        parts.wheelCollidersGameobject = wheels;
        car.AddComponent<CarTriggers>();
        return car;
    }

    /// <summary>
    /// The child's name and tag are both set to the given string.
    /// </summary>
    static Transform Trigger(GameObject car, string tag, Vector3 position)
    {
        var go = Child(car, tag, position);
        go.tag = tag;
        Box(go, new Vector3(1f, 2f, 1f), true, new Vector3(0, 1f, 0));
        return go.transform;
    }

    /// <summary>The player, who walks to the taxi; the location finder's sphere goes with them.</summary>
    static GameObject PlayerPrefab()
    {
        // The player's prefab: an Animator, a 70 kg rigidbody, a solid 0.4 m sphere raised 1 m,
        // and the Player and DriveVehicle scripts.
        var player = new GameObject("Player");
        player.AddComponent<Animator>();
        player.AddComponent<Rigidbody>().mass = 70f;
        Sphere(player, 0.4f, false, 1f);
        player.AddComponent<Player>();
        player.AddComponent<DriveVehicle>();
        var finder = Child(player, "Location Finder").AddComponent<LocationFinder>();
        // The finder's 60 m trigger sphere starts disabled.
        finder.sphereCol = Sphere(finder.gameObject, 60f, true);
        finder.sphereCol.enabled = false;
        return player;
    }

    /// <summary>
    /// The character index picks the name. The navigation agent, AI control and self-destroy parts
    /// start disabled.
    /// </summary>
    static GameObject Passenger(int character)
    {
        var passenger = new GameObject(Characters[character]) { tag = "Passenger" };
        passenger.AddComponent<Animator>();
        var parts = new PassengerAI.CharacterComponents();
        parts.myRigidbody = passenger.AddComponent<Rigidbody>();
        parts.myRigidbody.mass = 70f;
        parts.myCollider = Sphere(passenger, 0.3f, false, 1f);
        // Besides the solid body sphere, a 6 m trigger sphere is added.
        parts.mySphereCollider = Sphere(passenger, 6f, true, 1f);
        parts.myNavMeshObstacle = passenger.AddComponent<NavMeshObstacle>();
        parts.navMeshAgent = passenger.AddComponent<NavMeshAgent>();
        parts.navMeshAgent.enabled = false;
        parts.aiCharacterControl = passenger.AddComponent<AICharacterControl>();
        parts.aiCharacterControl.enabled = false;
        parts.destroyGameObject = passenger.AddComponent<DestroyGameObject>();
        parts.destroyGameObject.enabled = false;
        passenger.AddComponent<PassengerAI>().characterComponents = parts;
        return passenger;
    }

    /// <summary>A pick-up or drop zone: a box trigger turned so a taxi driving +z lines up.</summary>
    static GameObject Zone(string name, string tag)
    {
        // The zone root carries the minimap item; the tagged trigger box sits on a child turned
        // 180° about y.
        var zone = new GameObject(name);
        zone.AddComponent<bl_MiniMapItem>();
        var area = Child(zone, "Area");
        area.tag = tag;
        area.transform.localRotation = Quaternion.Euler(0, 180, 0);
        Box(area, new Vector3(5f, 3f, 8f), true, new Vector3(0, 1.5f, 0));
        return zone;
    }

    /// <summary>
    /// One inactive figure per character, in Characters order, each with the given material.
    /// </summary>
    static Animator[] Dancers(string root, Material look)
    {
        var group = new GameObject(root);
        return Characters.Select(name =>
        {
            var go = Child(group, name, default(Vector3), false);
            go.AddComponent<SkinnedMeshRenderer>().material = look;
            return go.AddComponent<Animator>();
        }).ToArray();
    }

    /// <summary>
    /// Builds the menu: the managers, a fader, the garage's taxi models and every menu panel under
    /// one UI manager. Only the splash panel starts open.
    /// </summary>
    static void Splash()
    {
        Managers();
        Fade();
        var garage = new GameObject("Garage");
        Child(garage, "Garage Camera").AddComponent<RotateCamera>().enabled = false;
        // One inactive garage model per Cars entry, so index k lines up with carCoins below.
        var cars = Many(Cars.Length, k =>
        {
            var car = Taxi(k, false);
            car.transform.SetParent(garage.transform, false);
            car.SetActive(false);
            return car;
        });
        var original = new Material { name = "Character" };
        var transparent = new Material { name = "Character Fade" };

        var canvas = new GameObject("Canvas");
        var ui = canvas.AddComponent<UI_Manager>();

        var header = ui.header = Child(canvas, "Header").AddComponent<Header>();
        header.totalXp = Label(header.gameObject, "XP", "0");
        header.totalMoney = Label(header.gameObject, "Cash", "0");
        header.fuelText = Label(header.gameObject, "Fuel");
        header.fuelEmpty = Anim(Child(header.gameObject, "Fuel Warning"), "Blink");

        var splash = ui.splash_Panel = Panel<Splash_Panel>(canvas, "Splash Panel", true);
        splash.bg = Anim(Child(splash.gameObject, "Marketing"), "MarketingOpen", "MarketingClose");
        splash.posterImage = Add<RawImage>(splash.bg.gameObject, "Poster");

        var choose = ui.choose_Car_Panel = Panel<Choose_Car_Panel>(canvas, "Garage Panel");
        var go = choose.gameObject;
        choose.car = cars;
        // The car prices, index for index with the garage models: 0 for taxi 0 up to 50000 for
        // taxi 4.
        choose.carCoins = Cars.Select(c => c.price).ToArray();
        choose.buyCash = Label(go, "Price");
        choose.buyCarButton = Wire(go, "Buy", choose, "CarBuyClick").gameObject;
        choose.selectButton = Wire(go, "Select", choose, "CarSelectClick").gameObject;
        choose.upgradeButton = Wire(go, "Upgrade", choose, "UpgradeButton").gameObject;
        choose.removeAds = Child(go, "Remove Ads Offer");
        choose.removeAdPriceText = Label(choose.removeAds, "Remove Ads Price");
        choose.unlockAllCars = Child(go, "Unlock All Offer");
        choose.unlockAllTaxiText = Label(choose.unlockAllCars, "Unlock All Price");

        var mode = ui.select_Mode_Panel = Panel<Select_Mode_Panel>(canvas, "Mode Panel");
        mode.freeModeLock = Add<RawImage>(mode.gameObject, "Free Mode Lock");
        mode.moreGamesTex = Art(MoreGames).ToList();
        mode.moreGamesLink = MoreGames.ToList();
        mode.moreGamesImage = Many(2, i => Add<RawImage>(mode.gameObject, "More Games " + (i + 1)));

        var select = ui.missionSelect_Panel = Panel<MissionSelect_Panel>(canvas, "Mission Select Panel");
        // Five inactive mission buttons, wired with argument i. "click
        // MissionSelect_Panel.SelectButton 2" is therefore gated by "Mission 3", so it is refused
        // until a script activates that button.
        select.gameObjects = Many(5, i => Wire(select.gameObject, "Mission " + (i + 1), select, "SelectButton", i, false).gameObject);
        select.missionCharacters = select.gameObjects.Select(b => b.AddComponent<RawImage>()).ToArray();
        select.missionCharactersTex = Art(Characters);

        var info = ui.missionInfo_Panel = Panel<MissionInfo_Panel>(canvas, "Mission Info Panel");
        info.msgText = Label(info.gameObject, "Message");
        info.animators = Dancers("Mission Characters", transparent);
        info.originalMaterial = original;
        info.transparentMaterial = transparent;

        var settings = ui.settings_Panel = Panel<Settings_Panel>(canvas, "Settings Panel");
        settings.controller = Add<RawImage>(settings.gameObject, "Controller");
        settings.controllerTexture = Art("Arrows", "Steering Wheel", "Tilt");
        settings.sound = Add<RawImage>(settings.gameObject, "Sound");
        settings.soundTexture = Art("Sound On", "Sound Off");
        settings.graphic = Add<RawImage>(settings.gameObject, "Quality");
        settings.graphicTexture = Art("Low", "Medium", "High");

        var stats = ui.stats_Panel = Panel<Stats_Panel>(canvas, "Stats Panel");
        stats.totalCustomer = Label(stats.gameObject, "Customers");
        stats.totalDrivingDistance = Label(stats.gameObject, "Distance");
        stats.totalPlayTime = Label(stats.gameObject, "Play Time");

        var free = ui.free_Cash_Panel = Panel<Free_Cash_Panel>(canvas, "Free Cash Panel");
        // Each name serves as both the button's name and the handler it calls.
        free.socialButton = new[] { "RateUs", "FacebookLike", "InstagramFollow", "TwitterFollow", "YoutubeSubscribe" }
            .Select(handler => Wire(free.gameObject, handler, free, handler)).ToArray();

        // The menu's fuel panel keeps its "20 Fuel" button hidden.
        ui.fuel_Panel = FuelPanel(canvas, false);

        var shop = ui.shop_Panel = Panel<Shop_Panel>(canvas, "Shop Panel");
        shop.inAppTexts = Many(6, i => Label(shop.gameObject, "Price " + (i + 1)));

        var custom = ui.taxi_Customization_Panel = Panel<Taxi_Customization_Panel>(canvas, "Customization Panel");
        Child(custom.gameObject, "Footer").AddComponent<Footer>();
        custom.engine_Panel = EnginePanel(custom.gameObject);
        custom.transmission_Panel = TransmissionPanel(custom.gameObject);
        custom.suspension_Panel = SuspensionPanel(custom.gameObject);
        custom.brake_Panel = BrakePanel(custom.gameObject);
        var color = custom.color_Panel = Panel<Color_Panel>(custom.gameObject, "Color");
        // Ten colours; the price, owned and tick objects below are built per entry, so each list
        // lines up with these by index.
        color.hexColor = new[] { "FFFFFF", "111111", "C0392B", "2980B9", "27AE60", "8E44AD", "F39C12", "7F8C8D", "765E07", "D35400" };
        color.priceObj = Many(color.hexColor.Length, i => Child(color.gameObject, "Price " + i));
        // Owned and tick markers start inactive.
        color.selectObj = Many(color.hexColor.Length, i => Child(color.gameObject, "Owned " + i, default(Vector3), false));
        color.tickObj = Many(color.hexColor.Length, i => Child(color.gameObject, "Tick " + i, default(Vector3), false));

        var need = ui.need_Cash_Panel = Panel<Need_Cash_Panel>(canvas, "Need Cash Panel");
        need.haveText = Label(need.gameObject, "Have");
        need.needText = Label(need.gameObject, "Need");
        var needMode = ui.need_Cash_Mode_Panel = Panel<Need_Cash_Mode_Panel>(canvas, "Need Cash Mode Panel");
        needMode.haveText = Label(needMode.gameObject, "Have");
        needMode.needText = Label(needMode.gameObject, "Need");
        needMode.freeModePrice = Label(needMode.gameObject, "Free Mode Price");
        ui.no_Internet_Panel = Panel<No_Internet_Panel>(canvas, "No Internet Panel");
        ui.rateUs_Panel = Panel<RateUs_Panel>(canvas, "Rate Us Panel");
        ui.try_Again_Panel = Panel<Try_Again_Panel>(canvas, "Try Again Panel");
        ui.exit_Panel = Panel<Exit_Panel>(canvas, "Exit Panel");

        var daily = ui.daily_Reward_Panel = Panel<Daily_Reward_Panel>(canvas, "Daily Reward Panel");
        // Seven rewards for seven day labels. Each label also carries the claim image.
        daily.dailyRewards = new[] { 100, 200, 300, 400, 500, 750, 1000 };
        daily.rewardText = Many(7, i => Label(daily.gameObject, "Day " + (i + 1)));
        daily.claimImage = Many(7, i => daily.rewardText[i].gameObject.AddComponent<RawImage>());
        daily.claimTexture = Art("Not Claimable", "Claim", "Claim By Video");
    }

    /// <summary>The fuel panel; its "20 Fuel" button is the driving scene's only (hidden in the menu).</summary>
    static Fuel_Panel FuelPanel(GameObject canvas, bool driving)
    {
        var fuel = Panel<Fuel_Panel>(canvas, "Fuel Panel");
        var go = fuel.gameObject;
        fuel.purchaseBt = Child(go, "Purchase");
        Wire(fuel.purchaseBt, "10 Fuel", fuel, "Fuel10L");
        // Active only in the driving scene, so a click on Fuel20L in the menu is refused as
        // hidden.
        Wire(fuel.purchaseBt, "20 Fuel", fuel, "Fuel20L", null, driving);
        // WatchAd is wired to two buttons, so a click on it goes through if either one is usable.
        Wire(fuel.purchaseBt, "Full Tank Video", fuel, "WatchAd");
        fuel.videoBt = Wire(go, "Video", fuel, "WatchAd").gameObject;
        // Restart and Home start inactive.
        fuel.restartBt = Wire(go, "Restart", fuel, "RestartButton", null, false).gameObject;
        fuel.homeBt = Wire(go, "Home", fuel, "MainMenuButton", null, false).gameObject;
        fuel.cancleBt = Wire(go, "Close", fuel, "CloseButton").gameObject;
        return fuel;
    }

    /// <summary>
    /// Four upgrade levels, matching the four engine speed, power and cost entries each taxi gets.
    /// Each level's button text starts inactive.
    /// </summary>
    static Engine_Panel EnginePanel(GameObject parent)
    {
        var engine = Panel<Engine_Panel>(parent, "Engine");
        var levels = Many(4, i => Child(engine.gameObject, "Level " + (i + 1)));
        engine.lockImage = levels.Select(l => Add<RawImage>(l, "Lock")).ToArray();
        engine.buttonText = levels.Select(l => Label(l, "Button", "Upgrade", false)).ToArray();
        engine.EngineSpeed = levels.Select(l => Label(l, "Speed")).ToArray();
        engine.EnginePower = levels.Select(l => Label(l, "Power")).ToArray();
        engine.EngineSpeedSlider = levels.Select(l => Add<Image>(l, "Speed Bar")).ToArray();
        engine.EnginePowerSlider = levels.Select(l => Add<Image>(l, "Power Bar")).ToArray();
        engine.EngineCost = levels.Select(l => Label(l, "Cost")).ToArray();
        return engine;
    }

    /// <summary>
    /// Three tiers, matching the three transmission costs a taxi gets. Each tier's tick starts
    /// inactive.
    /// </summary>
    static Transmission_Panel TransmissionPanel(GameObject parent)
    {
        var transmission = Panel<Transmission_Panel>(parent, "Transmission");
        var tiers = new[] { "FWD", "RWD", "AWD" }.Select(n => Child(transmission.gameObject, n)).ToArray();
        transmission.lockImage = tiers.Select(t => Child(t, "Lock")).ToArray();
        transmission.tickImage = tiers.Select(t => Child(t, "Tick", default(Vector3), false)).ToArray();
        transmission.costText = tiers.Select(t => Label(t, "Cost")).ToArray();
        return transmission;
    }

    /// <summary>
    /// The suspension sliders run from 0 to 1 and the camber sliders from −10 to 10. Set commands
    /// reach them through the OnChange keys, such as "Suspension_Panel.FC_Slider".
    /// </summary>
    static Suspension_Panel SuspensionPanel(GameObject parent)
    {
        var suspension = Panel<Suspension_Panel>(parent, "Suspension");
        var parts = new[] { "Suspension Part", "Camber Part" }.Select(n => Child(suspension.gameObject, n)).ToArray();
        suspension.costText = parts.Select(p => Label(p, "Cost")).ToArray();
        suspension.rightImages = parts.Select(p => Child(p, "Affordable", default(Vector3), false)).ToArray();
        suspension.ownedObj = parts.Select(p => Child(p, "Owned", default(Vector3), false)).ToArray();
        suspension.SSF_Slider = Slide(parts[0], "Front Suspension", 0f, 1f);
        suspension.SSR_Slider = Slide(parts[0], "Rear Suspension", 0f, 1f);
        suspension.FC_Slider = Slide(parts[1], "Front Camber", -10f, 10f);
        suspension.RC_Slider = Slide(parts[1], "Rear Camber", -10f, 10f);
        return suspension;
    }

    /// <summary>
    /// The four brake sliders all run from 0 to 1. Each part's affordable and owned markers start
    /// inactive.
    /// </summary>
    static Brake_Panel BrakePanel(GameObject parent)
    {
        var brake = Panel<Brake_Panel>(parent, "Brakes");
        var parts = new[] { "Normal Brakes", "Hand Brakes" }.Select(n => Child(brake.gameObject, n)).ToArray();
        brake.costText = parts.Select(p => Label(p, "Cost")).ToArray();
        brake.rightImages = parts.Select(p => Child(p, "Affordable", default(Vector3), false)).ToArray();
        brake.ownedObj = parts.Select(p => Child(p, "Owned", default(Vector3), false)).ToArray();
        brake.normalFrontBrake_Slider = Slide(parts[0], "Front Brake", 0f, 1f);
        brake.normalRearBrake_Slider = Slide(parts[0], "Rear Brake", 0f, 1f);
        brake.frontHandBrake_Slider = Slide(parts[1], "Front Hand Brake", 0f, 1f);
        brake.rearHandBrake_Slider = Slide(parts[1], "Rear Hand Brake", 0f, 1f);
        return brake;
    }

    /// <summary>A straight road along +z: the starts at z = 0, pick-up sites every 50 m ahead,
    /// the traffic light between the first two, the gas station, an obstacle and a person behind.</summary>
    static void PlayArea()
    {
        // Builds the driving scene: the managers, traffic and camera control, the game manager
        // with its road layout and pick-up sites, the passenger handler, and every in-game panel.
        GameObject go;
        Managers();
        Fade();
        new GameObject("FPS").AddComponent<FPSDisplay>();
        var traffic = new GameObject("Traffic Manager");
        traffic.AddComponent<AIContoller>();
        // Traffic starts in simple control mode.
        traffic.AddComponent<GameControl>().controlMode = ControlMode.simple;
        new GameObject("RCCCamera").AddComponent<RCC_Camera>();
        new GameObject("Mobile Buttons").AddComponent<RCC_MobileButtons>();

        var gm = new GameObject("Game Manager").AddComponent<Game_Manager>();
        gm.player_Camera = new GameObject("Player Camera");
        gm.player_Camera.AddComponent<PlayerCamera>();
        gm.minimap_Camera = new GameObject("Minimap Camera");
        // Ten car starts, all at the origin facing +z.
        gm.carSpawningLocations = Many(10, i => Point("Car Start " + (i + 1), Vector3.zero, 0));
        // The player starts 4 m to the left, on the side of the taxi's handle trigger.
        gm.playerSpawningLocations = Many(10, i => Point("Player Start " + (i + 1), new Vector3(-4f, 0, 1f), 0));
        gm.pickUpLocations = Many(Sites, i =>
        {
            // Site i sits at z = 50·i + 50, for example site 1 at 50 m and site 6 at 300 m, with a
            // 6 m trigger box tagged "Locations".
            var site = Point("Site " + (i + 1), new Vector3(0, 0, 50 * i + 50), 0, "Locations");
            Box(site, new Vector3(6f, 3f, 6f), true);
            return site;
        });
        // Passenger spots are 3.5 m to the right of each site with a yaw of 270°, facing −x toward
        // the road.
        gm.passengerLocations = Many(Sites, i => Point("Passenger Spot " + (i + 1), new Vector3(3.5f, 0, 50 * i + 50), 270));
        // The zones are made through Engine.Asset from these factories, not placed as scene
        // objects.
        gm.dropZone = Engine.Asset(() => Zone("DropZone", "dropZone"));
        gm.pickUpZone = Engine.Asset(() => Zone("PickUpZone", "PickUpZone"));

        // The gas station is 30 m behind the start.
        var station = Point("Gas Station", new Vector3(0, 0, -30f), 0, "FuelStation");
        Box(station, new Vector3(6f, 3f, 8f), true);
        gm.gasStationIcons = new[] { Child(station, "Gas Station Icon") };
        // The station's minimap item starts disabled.
        gm.gasStationIcons[0].AddComponent<bl_MiniMapItem>().enabled = false;

        // The light stands 6 m beside the road at z = 75, between site 1 (50 m) and site 2 (100
        // m). Its trigger spans the road at the same z.
        var light = Point("Traffic Light", new Vector3(6f, 0, 75f), 180);
        light.AddComponent<TrafficLight>().nodeComponent = light.AddComponent<Node>();
        var crossing = Point("Light Trigger", new Vector3(0, 0, 75f), 180);
        Box(crossing, new Vector3(8f, 4f, 2f), true);
        crossing.AddComponent<TrafficRules>().trafficLight = light.GetComponent<TrafficLight>();
        // A solid barrier 70 m behind the start, tagged Obstacle, and a pedestrian 100 m behind,
        // tagged Human.
        Box(Point("Barrier", new Vector3(0, 0, -70f), 0, "Obstacle"), new Vector3(3f, 1f, 0.5f), false);
        Sphere(Point("Pedestrian", new Vector3(0, 0, -100f), 0, "Human"), 0.4f, false, 1f);

        gm.doorClips = new[] { new AudioClip { name = "Door Open" }, new AudioClip { name = "Door Close" } };
        // The horn clip is given a length of 0.5 s.
        gm.hornClip = new AudioClip { name = "Horn", length = 0.5f };
        gm.dome = new GameObject("Sky Dome").transform;
        gm.clouds = new GameObject("Clouds").transform;
        gm.domeYPos = -50;
        gm.cloudsYPos = 120;
        gm.admixBillboards = new GameObject("Billboards");
        // Ten billboards, each with an inactive ad child at the same index.
        gm.admixAdsBoards = Many(10, i => Child(gm.admixBillboards, "Board " + (i + 1)));
        gm.admixAds = gm.admixAdsBoards.Select(b => Child(b, "Ad", default(Vector3), false)).ToArray();

        // One passenger prefab per character, in Characters order.
        new GameObject("Passenger Handler").AddComponent<PassengerHandler>().passangersPrefabs = Many(Characters.Length, c => Engine.Asset(() => Passenger(c)));

        var canvas = new GameObject("Canvas");
        gm.blackImageAnimation = Anim(Child(canvas, "Black Image"), "Fade");
        gm.control_Panel = ControlPanel(canvas);

        var pause = gm.pause_Panel = Panel<Pause_Panel>(canvas, "Pause Panel");
        pause.controller = Add<RawImage>(pause.gameObject, "Controller");
        pause.controllerTexture = Art("Arrows", "Steering Wheel", "Tilt");
        pause.sound = Add<RawImage>(pause.gameObject, "Sound");
        pause.soundTexture = Art("Sound On", "Sound Off");

        // The driving scene's fuel panel shows the "20 Fuel" button.
        gm.fuel_Panel = FuelPanel(canvas, true);
        gm.repair_Car_Panel = Panel<Repair_Car_Panel>(canvas, "Repair Panel");
        // The repair timer label starts at "00:10".
        gm.repair_Car_Panel.timerTxt = Label(gm.repair_Car_Panel.gameObject, "Timer", "00:10");

        var success = gm.missionSuccess_Panel = Panel<MissionSuccess_Panel>(canvas, "Mission Success Panel");
        success.msg = new[] { "Great driving!", "Happy customer!", "Smooth ride!" };
        success.msgText = Label(success.gameObject, "Message");
        success.originalMaterial = new Material { name = "Character" };
        success.transparentMaterial = new Material { name = "Character Fade" };
        success.animators = Dancers("Success Characters", success.transparentMaterial);
        success.stars = Many(3, i => Anim(Child(success.gameObject, "Star " + (i + 1)), "Shine"));
        // The fireworks object is made through Engine.Asset, not placed in the scene.
        success.fireWorks = Engine.Asset(() => new GameObject("Fireworks"));

        gm.howtoPlay_Panel = Panel<HowtoPlay_Panel>(canvas, "How To Play Panel");

        var complete = gm.levelCompletePanel = Panel<LevelCompletePanel>(canvas, "Level Complete Panel");
        go = complete.gameObject;
        complete.moneyText = Label(go, "Reward");
        complete.moneyTotalText = Label(go, "Cash");
        complete.xpText = Label(go, "XP Reward");
        complete.xpTotalText = Label(go, "XP");
        complete.taxiPriceText = Label(go, "Unlock All Price");
        complete.removeAdsPriceText = Label(go, "Remove Ads Price");
        complete.missionCompleteTitle = Label(go, "Title");
        complete.moreGamesImage = Add<RawImage>(go, "More Games");
        complete.moreGameTextures = Art(MoreGames);
        complete.moreGamesBundleID = MoreGames;
        complete.moneyAnimation = Anim(complete.moneyText.gameObject, "Count");

        var failed = gm.levelFailedPanel = Panel<LevelFailedPanel>(canvas, "Level Failed Panel");
        go = failed.gameObject;
        failed.moneyTotalText = Label(go, "Cash");
        failed.xpTotalText = Label(go, "XP");
        failed.taxiPriceText = Label(go, "Unlock All Price");
        failed.removeAdsPriceText = Label(go, "Remove Ads Price");
        failed.moreGamesImage = Add<RawImage>(go, "More Games");
        failed.moreGameTextures = Art(MoreGames);
        failed.moreGamesBundleID = MoreGames;

        var feedback = gm.feedback_Panel = Panel<Feedback_Panel>(canvas, "Feedback Panel");
        feedback.chooseGender = Add<Dropdown>(feedback.gameObject, "Gender");
        feedback.chooseAgeGroup = Add<Dropdown>(feedback.gameObject, "Age Group");
        // The age group dropdown starts at option 4.
        feedback.chooseAgeGroup.value = 4;
        feedback.feedbackInput = Add<InputField>(feedback.gameObject, "Feedback");
        feedback.submit = Wire(feedback.gameObject, "Submit", feedback, "SubmitClick");

        gm.no_Internet_Panel = Panel<No_Internet_Panel>(canvas, "No Internet Panel");
        gm.try_Again_Panel = Panel<Try_Again_Panel>(canvas, "Try Again Panel");
        gm.need_Cash_Panel = Panel<Need_Cash_Panel>(canvas, "Need Cash Panel");
        gm.need_Cash_Panel.haveText = Label(gm.need_Cash_Panel.gameObject, "Have");
        gm.need_Cash_Panel.needText = Label(gm.need_Cash_Panel.gameObject, "Need");
        gm.rateUs_Panel = Panel<RateUs_Panel>(canvas, "Rate Us Panel");
    }

    /// <summary>
    /// Builds the driving HUD. The minimap starts inactive, and each indicator, drive and reverse
    /// image has an off and an on texture.
    /// </summary>
    static Control_Panel ControlPanel(GameObject canvas)
    {
        var control = Child(canvas, "Control Panel").AddComponent<Control_Panel>();
        var go = control.gameObject;
        control.minimap = Child(go, "Minimap", default(Vector3), false);
        control.playerIcon = Add<Image>(control.minimap, "Player Icon");
        control.playerTaxiMinimapIcon = Add<Image>(control.minimap, "Taxi Icon");
        // One 64×64 sprite per taxi, indexed like Cars.
        control.taxiTex = Many(Cars.Length, k => Sprite.Create(new Texture2D(64, 64) { name = "Taxi " + k }, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f)));
        control.trafficText = Label(go, "Traffic Message");
        control.trafficTextAnimation = Anim(control.trafficText.gameObject, "Show");
        control.uTurnSign = Child(go, "U-Turn Sign", default(Vector3), false);
        control.aiDeadAnimation = Anim(Child(go, "Pedestrian Hit"), "Flash");
        control.kmhText = Label(go, "Speed", "0 KMH");
        // Four health images.
        control.healthBar = Many(4, i => Add<RawImage>(go, "Health " + (i + 1)));
        control.crashedTxt = Label(go, "Crash Message");
        control.crashedBG = Add<RawImage>(go, "Crash Background");
        control.crashedTex = Art("Crash 1", "Crash 2", "Crash 3");
        control.crashedStrings = new[] { "Watch the road!", "That will cost you!", "The passenger is holding on!", "Drive safely!", "Another scratch on the taxi!" };
        control.crashedAnimation = Anim(control.crashedTxt.gameObject, "Show");
        control.characterIcon = Add<RawImage>(go, "Character Icon");
        control.characterTex = Art(Characters);
        control.leftIndicatorRawImage = Add<RawImage>(go, "Left Indicator");
        control.rightIndicatorRawImage = Add<RawImage>(go, "Right Indicator");
        control.driveRawImage = Add<RawImage>(go, "Drive");
        control.reverseRawImage = Add<RawImage>(go, "Reverse");
        control.leftIndicator = Art("Left Off", "Left On");
        control.rightIndicator = Art("Right Off", "Right On");
        control.drive = Art("Drive Off", "Drive On");
        control.reverse = Art("Reverse Off", "Reverse On");
        control.leftIndicatorAnimation = Anim(control.leftIndicatorRawImage.gameObject, "Blink");
        control.rightIndicatorAnimation = Anim(control.rightIndicatorRawImage.gameObject, "Blink");
        // The gas and brake pedals are raw images carrying the RCC UI controller and the scaling
        // script.
        foreach (var pedal in new[] { "Gas", "Brake" })
        {
            var button = Add<RawImage>(go, pedal).gameObject;
            button.AddComponent<RCC_UIController>();
            button.AddComponent<ScaleRawimage>();
        }
        return control;
    }
}
