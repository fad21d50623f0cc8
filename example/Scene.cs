// The game scene (index 1), built in code as the engine would load it. Art is a blank placeholder: a
// model is an empty object with a renderer of a set size and an animator.
using System;
using System.Collections.Generic;
using System.Linq;
using LANRIDOR;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Every object made by Root, in the order it was made; Build's last loop switches them on in
    /// that same order.
    /// </summary>
    static List<GameObject> roots;

    /// <summary>
    /// Every root is built switched off and switched on at the end in order: the HUD and the player
    /// first, then the world, the managers and the shops. Prefabs stay under a holder that is off.
    /// </summary>
    public static void Build(bool missionMode)
    {
        // A new list on each Build, so roots from an earlier build are not switched on again.
        roots = new List<GameObject>();

        // Each button added under the HUD is found by Host.Click as "HUD/" plus its name, for
        // example "HUD/Attack".
        var hud = Root("HUD");
        var ui = Add<UIController>(hud, "UI");
        ui.damageFader = Add<Image>(hud, "DamageFader");
        ui.screenFader = Add<Image>(hud, "ScreenFader");
        // The screen fader starts fully transparent (alpha 0).
        ui.screenFader.color = new Color(0, 0, 0, 0);
        ui.progressBar = Add<Image>(hud, "ProgressBar");
        // The children's timer starts hidden; EatAbility feeds the children only while this bar's
        // object is active.
        var childsTimer = Bar(hud, "ChildsTimer", 1);
        childsTimer.gameObject.SetActive(false);
        var enemyHealthBar = Bar(hud, "EnemyHealth", 1);
        var effectCamera = Child(hud, "EffectCamera");
        effectCamera.SetActive(false);
        var info = Add<Text>(hud, "Info");

        // The player stands at the origin, so the world positions given to its mouths match their
        // local ones.
        var playerObject = Body("Player", Vector3.zero);
        playerObject.AddComponent<AudioSource>();
        var player = playerObject.AddComponent<Player>();
        // PlayerMark is made without Root, so it is not in roots and Build never switches it.
        player.mapMark = new GameObject("PlayerMark");
        // One trigger is shared by every player ability given a triggerCollider below.
        // Host.Trigger finds it with GetComponentInChildren.
        var trigger = Add<PlayerTriggerCollider>(playerObject, "Trigger");
        var shadow = Child(playerObject, "Shadow");
        var models = new GameObject[3];
        var mouths = new Transform[3];
        // There is one model per rise stage, with a size factor of 1, 1.5 and 2. The mouths rise
        // and move forward with the model: (0, 0.5, 0.6), (0, 0.7, 0.9) and (0, 0.9, 1.2).
        for (int i = 0; i < models.Length; i++)
        {
            models[i] = Model(playerObject, "Model" + i, 1 + i * 0.5f);
            mouths[i] = Child(models[i], "Mouth").transform;
            mouths[i].position = new Vector3(0, 0.5f + i * 0.2f, 0.6f + i * 0.3f);
        }

        var health = Ability<Health>(playerObject);
        // Levels(100, 20) gives the maxima 100, 120, 140, 160, 180 and 200.
        health.perLevelMaxValues = Levels(100, 20);
        health.attackedSound = new AudioClip { name = "hurt" };
        var endurance = Ability<Endurance>(playerObject);
        endurance.perLevelMaxValues = Levels(100, 20);
        endurance.lowValue = 20;
        var sleepiness = Ability<Sleepinness>(playerObject);
        sleepiness.lowValue = 10;
        sleepiness.fallRate = 0.5f;
        var move = Ability<MoveAbility>(playerObject);
        move.moveSpeed = 2;
        move.rotateToGround = true;
        var sprint = Ability<SprintAbility>(playerObject);
        sprint.button = Add<Button>(hud, "Sprint");
        // Speed multipliers of 1.5 to 2.0, in steps of 0.1.
        sprint.perLevelSpeedMultipliers = Levels(1.5f, 0.1f);
        // The roots stay off until the end of Build, so Awake runs only after fields such as
        // button are set. ActiveAbility.Awake hooks the click only when button is not null.
        var attack = Active<AttackAbility>(playerObject, hud, "Attack");
        attack.triggerCollider = trigger;
        attack.enemyHealthBar = enemyHealthBar;
        Active<SuperAttackAbility>(playerObject, hud, "SuperAttack").triggerCollider = trigger;
        Ability<PredatorAbility>(playerObject).triggerCollider = trigger;
        Active<EatAbility>(playerObject, hud, "Eat").triggerCollider = trigger;
        Active<GrabAbility>(playerObject, hud, "Grab").triggerCollider = trigger;
        // DrinkAbility adds no members, so it gets no trigger.
        Active<DrinkAbility>(playerObject, hud, "Drink");
        // The howl is kept so that the abilities shop can offer it.
        var howl = Active<HowlAbility>(playerObject, hud, "Howl");
        var sleep = Active<SleepAbility>(playerObject, hud, "Sleep");
        sleep.triggerCollider = trigger;
        sleep.sleepSprite = new Sprite { name = "sleep" };
        var makeChild = Active<MakeChildAbility>(playerObject, hud, "MakeChild");
        makeChild.triggerCollider = trigger;
        makeChild.effectCamera = effectCamera;
        makeChild.childsTimerBar = childsTimer;
        makeChild.buttonSprite = new Sprite { name = "child" };
        Active<GetAllysAbility>(playerObject, hud, "GetAllys").triggerCollider = trigger;
        var rise = Ability<RiseAbillity>(playerObject);
        rise.startModel = models[0];
        rise.ghostDeactiveteAbility = new[] { shadow };
        // There are three stages, i = 0 to 2. The prices are 0, 150 and 300, and
        // persentWorkStatOfBase is 1, 2 and 4. canHowl is false, true and true, and canMakeChild
        // is true, true and false.
        rise.riseizable = Enumerable.Range(0, 3).Select(i => new Riseizable
        {
            changeByInstantiating = false,
            changeModel = true,
            model = models[i],
            mouthPositionRise = mouths[i],
            price = i * 150,
            persentWorkStatOfBase = 1 << i,
            canHowl = i > 0,
            canMakeChild = i < 2
        }).ToArray();
        // CustomizeAbillity always marks skin 0 as bought, so brown costs nothing; grey costs 150.
        var customize = Ability<CustomizeAbillity>(playerObject);
        customize.startModel = models[0];
        customize.customizable = new[]
        {
            new Customizable { price = 0, material = new Material { name = "brown" } },
            new Customizable { price = 150, material = new Material { name = "grey" } }
        };

        // The enemy has its own trigger. Since it is not the player, its AttackAbility attacks by
        // itself whenever a target is in reach.
        var enemyObject = Body("Enemy", new Vector3(0, 0, 5));
        var enemy = enemyObject.AddComponent<Animal>();
        enemy.side = Animal.Side.Enemie;
        enemy.calorific = 25;
        Model(enemyObject, "Model", 1);
        Ability<Health>(enemyObject).maxValue = 30;
        var enemyAttack = Ability<AttackAbility>(enemyObject);
        enemyAttack.triggerCollider = Add<PlayerTriggerCollider>(enemyObject, "Trigger");

        // The female is a Bot, so it carries an AllyAbility; GetAllysAbility.CheckItem looks for
        // that to accept her.
        var femaleObject = Body("Female", new Vector3(3, 0, 0));
        femaleObject.tag = "neutral";
        femaleObject.AddComponent<Animal>().side = Animal.Side.Neutral;
        Bot(femaleObject, 50);

        var home = Root("Home");
        home.tag = "Home";
        home.AddComponent<Collider>();
        home.transform.position = new Vector3(10, 0, 0);
        // Meat1 to Meat5 lie at x = -1 to -5. Each is tagged "food" for EatAbility and GrabAbility
        // and gives 20 calorific.
        for (int i = 1; i <= 5; i++)
        {
            var meat = Root("Meat" + i);
            meat.tag = "food";
            meat.AddComponent<Collider>();
            meat.AddComponent<Food>().calorific = 20;
            meat.transform.position = new Vector3(-i, 0, 0);
        }
        Root("GhostAlly").AddComponent<GhostAlly>();

        var gameManager = Root("GameManager").AddComponent<GameManager>();
        // This is only the fallback: GameManager.Awake replaces it with the saved "money" when
        // there is one.
        gameManager.money = 500;
        gameManager.infoText = info;
        var missionManager = Root("MissionManager").AddComponent<MissionManager>();
        missionManager.missionMode = missionMode;
        // One mission for each TaskType value, in the enum's order.
        missionManager.missions = Enum.GetValues(typeof(TaskType)).Cast<TaskType>().Select(t => new Mission { task = t }).ToArray();
        Root("AdsControl").AddComponent<AdsControl>();
        var prefabs = Root("GamePrefabs").AddComponent<GamePrefabs>();
        // The holder is not in roots and stays off, so the prefabs under it do not run; they are
        // only copied.
        var holder = new GameObject("Prefabs");
        holder.SetActive(false);
        // The child bot is half size, and ChildAbility.GrowUp scales it back to one.
        var childBot = Child(holder, "ChildBot");
        childBot.transform.localScale = Vector3.one * 0.5f;
        childBot.AddComponent<Rigidbody>();
        childBot.AddComponent<Collider>();
        childBot.AddComponent<Animal>().calorific = 10;
        Bot(childBot, 30);
        Ability<ChildAbility>(childBot);
        prefabs.childBot = childBot;
        prefabs.makeChildParticles = Child(holder, "Particles");

        var riseShopObject = Root("RiseShop");
        var riseShop = riseShopObject.AddComponent<RiseShop>();
        riseShop.skinsItems = new[] { RiseItem(riseShopObject, "Current"), RiseItem(riseShopObject, "Next") };
        // Both rise items are built first, so the first one can serve as the template.
        riseShop.templateSkin = riseShop.skinsItems[0];
        riseShop.ButtonWithText = Add<Text>(riseShopObject, "Price").gameObject;
        riseShop.ResetButton = Child(riseShopObject, "ResetButton");
        riseShop.ResetButton.SetActive(false);
        riseShop.ResetPanel = Child(riseShopObject, "ResetPanel");
        riseShop.ResetPanel.SetActive(false);
        // Three rise entries, one for each riseizable stage.
        riseShop.skinsRise = new[] { "Cub", "Wolf", "Ghost" }.Select(n => new RiseShop.Rise { name = n, sprite = new Sprite { name = n } }).ToArray();

        var skinsShopObject = Root("SkinsShop");
        var skinsShop = skinsShopObject.AddComponent<SkinsShop>();
        var template = Add<SkinShopItem>(Child(skinsShopObject, "Skins"), "Skin");
        template.priceText = Add<Text>(template.gameObject, "Price");
        template.stateText = Add<Text>(template.gameObject, "State");
        skinsShop.templateSkin = template;
        skinsShop.pushSelectedSkinImages = new[] { Add<Image>(skinsShopObject, "Selected") };

        var abilitiesShopObject = Root("AbilitiesShop");
        var abilitiesShop = abilitiesShopObject.AddComponent<AbilitiesShop>();
        abilitiesShop.maxCountAbility = 4;
        abilitiesShop.buyableAbilities = new[] { new BuyableAbility { ability = howl } };
        // Each name is the class name of one of the player's abilities, which Ability<T> also uses
        // as the name of that ability's object. The four prices match the four levels that can be
        // bought, and the bar fills up to 4.
        var upgradables = new[] { "Health", "Endurance", "SprintAbility", "SuperAttackAbility" }.Select(name =>
        {
            var upgradable = Add<UpgradableAbility>(abilitiesShopObject, name);
            upgradable.abilityType = name;
            upgradable.levelsPrices = new[] { 50, 60, 70, 80 };
            upgradable.bar = Bar(upgradable.gameObject, "Bar", 4);
            upgradable.buyButton = Child(upgradable.gameObject, "Buy");
            upgradable.priceText = Add<Text>(upgradable.gameObject, "Price");
            return upgradable;
        }).ToArray();
        // The grey skin gives a free level of health.
        skinsShop.skins = new[]
        {
            new SkinsShop.Skin { name = "Brown", sprite = new Sprite { name = "brown" }, upgradableAbility = new UpgradableAbility[0] },
            new SkinsShop.Skin { name = "Grey", sprite = new Sprite { name = "grey" }, upgradableAbility = new[] { upgradables[0] } }
        };

        // The roots come on in this order: HUD, Player, Enemy, Female, Home, Meat1 to Meat5,
        // GhostAlly, GameManager, MissionManager, AdsControl, GamePrefabs, RiseShop, SkinsShop and
        // AbilitiesShop.
        foreach (var root in roots)
        {
            root.SetActive(true);
        }
    }

    static GameObject Root(string name)
    {
        var root = new GameObject(name);
        root.SetActive(false);
        roots.Add(root);
        return root;
    }

    static GameObject Child(GameObject parent, string name)
    {
        // A child goes under its parent's transform, so it is off while its root is off.
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    static T Add<T>(GameObject parent, string name) where T : Component
    {
        // Each component gets its own child object, named as given.
        return Child(parent, name).AddComponent<T>();
    }

    static T Ability<T>(GameObject animal) where T : Ability
    {
        // The ability's object takes the type's name, for example "Health".
        return Add<T>(animal, typeof(T).Name);
    }

    static T Active<T>(GameObject animal, GameObject hud, string button) where T : ActiveAbility
    {
        // The ability sits under the animal, and its button sits under the HUD.
        var ability = Ability<T>(animal);
        ability.button = Add<Button>(hud, button);
        return ability;
    }

    /// <summary>
    /// An animal's root: a body that can die has a rigidbody, and a collider to be touched.
    /// </summary>
    static GameObject Body(string name, Vector3 position)
    {
        var body = Root(name);
        body.transform.position = position;
        body.AddComponent<Rigidbody>();
        body.AddComponent<Collider>();
        return body;
    }

    /// <summary>
    /// A model, a health and what an animal needs to follow a leader.
    /// </summary>
    static void Bot(GameObject body, float maxHealth)
    {
        Model(body, "Model", 1);
        Ability<Health>(body).maxValue = maxHealth;
        Ability<AllyAbility>(body);
        Ability<PathFindAbility>(body);
        // The bots get the same move speed as the player.
        Ability<MoveAbility>(body).moveSpeed = 2;
    }

    static GameObject Model(GameObject parent, string name, float size)
    {
        var model = Child(parent, name);
        model.AddComponent<Animator>();
        // The bounds scale with size; for example, a size of 2 gives a box of (1, 2, 3).
        model.AddComponent<Renderer>().bounds = new Bounds { size = new Vector3(0.5f, 1, 1.5f) * size };
        return model;
    }

    static StatBar Bar(GameObject parent, string name, float maxFill)
    {
        var bar = Add<StatBar>(parent, name);
        // The StatBar's image sits on the bar's own object. The HUD bars fill to 1 and the upgrade
        // bars fill to 4.
        bar.image = bar.gameObject.AddComponent<Image>();
        bar.maxFill = maxFill;
        return bar;
    }

    static RiseShopItem RiseItem(GameObject parent, string name)
    {
        var item = Add<RiseShopItem>(parent, name);
        item.nameText = Add<Text>(item.gameObject, "Name");
        item.priceText = Add<Text>(item.gameObject, "Price");
        return item;
    }

    /// <summary>
    /// Six levels: the four that can be bought, and a skin's free one on top.
    /// </summary>
    static float[] Levels(float first, float step)
    {
        // For example, Levels(1.5, 0.1) gives 1.5, 1.6, 1.7, 1.8, 1.9 and 2.0.
        return Enumerable.Range(0, 6).Select(i => first + i * step).ToArray();
    }
}
