/*
 * Runs a console harness for the game. The top-level statements register two scene builders, load
 * the menu scene, then read lines until input ends or running is cleared, passing each line to
 * Game.Do. Do turns commands into simulated frames, key presses, axis values, trigger entries and
 * exits, button clicks and messages. Show prints the text, images and buttons that are visible,
 * plus each player's position, health and money. BuildMenu and BuildScene assemble scenes from
 * plain GameObjects, and Add and Set write component fields by name through reflection, so each
 * name must match a field exactly.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Open must run first because it sets running to true; without it the loop condition fails at
// once.
Game.Open();
string line;
// The loop stops when ReadLine returns null at end of input, or when running has been cleared by
// the quitting handler.
while (Game.running && (line = Console.ReadLine()) != null)
{
    // A bad command, such as an unknown key, a missing object or a missing argument, prints its
    // message and the loop goes on reading.
    try
    {
        Game.Do(line);
    }
    catch (Exception e)
    {
        Console.WriteLine(e.Message);
    }
}

public static class Game
{
    public static bool running;

    public static void Open()
    {
        // Each scene name maps to the method that builds that scene; Open loads the menu scene
        // straight after.
        SceneManager.scenes["Menu_Scene"] = BuildMenu;
        SceneManager.scenes["Scene_1"] = BuildScene;
        // Clearing running lets the console loop stop after the current command finishes.
        Application.quitting += () => running = false;
        running = true;
        SceneManager.LoadScene("Menu_Scene");
    }

    public static void Do(string line)
    {
        // Splitting on spaces and dropping empty entries turns a blank line into an empty array,
        // so FirstOrDefault gives null and the line is ignored.
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (word.FirstOrDefault())
        {
            case null:
                break;
            case "frames":
                // "frames" alone runs one frame and "frames 10" runs ten; a count of zero or less
                // runs none.
                for (int i = word.Length > 1 ? int.Parse(word[1]) : 1; i > 0; i--)
                {
                    SceneManager.RunFrame();
                }
                break;
            case "key":
                // The name must match a KeyCode member exactly, or Enum.Parse throws.
                Input.keysDown.Add(Enum.Parse<KeyCode>(word[1]));
                break;
            case "axis":
                // The invariant culture makes "0.5" parse the same way on every locale.
                Input.axes[word[1]] = float.Parse(word[2], CultureInfo.InvariantCulture);
                break;
            case "enter":
                Enter(Find(word[1]));
                break;
            case "exit":
                // This simulates the player leaving a trigger without moving the player, by
                // sending the player's collider as the argument.
                Find(word[1]).SendMessage("OnTriggerExit", Find("Player").GetComponent<Collider>());
                break;
            case "click":
                Click(Find(word[1]));
                break;
            case "send":
                Find(word[1]).SendMessage(word[2]);
                break;
            case "show":
                Console.Write(Show());
                break;
            default:
                Console.WriteLine("Commands: frames N, key NAME, axis NAME VALUE, enter OBJ, exit OBJ, click OBJ, send OBJ METHOD, show");
                break;
        }
    }

    public static GameObject Find(string name)
    {
        // Passing true also searches inactive objects, so hidden panels can be found. Where names
        // repeat, as with NewGame or Enemy, the first match wins, and a name that is not found
        // throws.
        return Object.FindObjectsOfType<Transform>(true).FirstOrDefault(t => t.name == name)?.gameObject ?? throw new ArgumentException("No object named " + name);
    }

    public static string Show()
    {
        string shown = "";
        // Inactive objects are skipped here, and Shown also requires that every ancestor is active
        // and has no disabled Canvas.
        foreach (Behaviour c in Object.FindObjectsOfType<Behaviour>().Where(c => c.enabled && Shown(c.gameObject)))
        {
            // Only Text, Image and Button add lines. The fill format drops trailing zeros, so 0.5
            // prints as 0.5 and 1 prints as 1.
            shown += c switch
            {
                Text t => $"{t.name}: {t.text}\n",
                Image i => $"{i.name}: image{(i.sprite == null ? "" : " " + i.sprite.name)}, filled {i.fillAmount:0.##}\n",
                Button b => $"{b.name}: button{(b.interactable ? "" : ", cannot be pressed")}\n",
                _ => ""
            };
        }
        // Prints one line for each VikingController, reading health from the BS_Main_Health on the
        // same object.
        foreach (VikingController v in Object.FindObjectsOfType<VikingController>())
        {
            shown += $"Player at {v.transform.position}, health {v.GetComponent<BS_Main_Health>()._health}, money {v.money}\n";
        }
        return shown;
    }

    static bool Shown(GameObject o)
    {
        // A missing Canvas gives null, and null != false is true, so only a disabled Canvas hides
        // an object. The check recurses up to the root, so a button under MissionMenu shows only
        // when MissionMenu is active and MissionBoard's canvas is enabled.
        return o.activeInHierarchy && o.GetComponent<Canvas>()?.enabled != false && (o.transform.parent == null || Shown(o.transform.parent.gameObject));
    }

    static void Enter(GameObject place)
    {
        Transform player = Find("Player").transform;
        // The player takes the place's x and z but keeps its own height.
        player.position = new Vector3(place.transform.position.x, player.position.y, place.transform.position.z);
        // If the place has no collider the null check still passes, so only a disabled collider
        // stops the message.
        if (place.GetComponent<Collider>()?.enabled != false)
        {
            place.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        }
    }

    static void Click(GameObject o)
    {
        Button button = o.GetComponent<Button>();
        // Buttons that are hidden or not interactable are refused with a message instead of being
        // invoked.
        if (Shown(o) && button.interactable)
        {
            button.onClick.Invoke();
        }
        else
        {
            Console.WriteLine(o.name + " cannot be pressed");
        }
    }

    static void BuildMenu()
    {
        GameObject menu = New("Menu");
        GameObject howTo = Panel("HowToPanel");
        // Load's managerScript field receives the menu GameObject itself.
        Load load = Add<Load>(menu, "managerScript", menu);
        // The Continue button is created inside this call, wired to load.LoadGame, and stored as
        // the controller's continueBtn.
        MenuController controller = Add<MenuController>(menu, "HowTo", howTo, "continueBtn", Clickable("Continue", null, load.LoadGame));
        Clickable("NewGame", null, load.LoadNewGame);
        Clickable("HowTo", null, controller.howToButton);
        Clickable("HowToClose", howTo, controller.howToInactive);
    }

    static void BuildScene()
    {
        GameObject ground = New("Ground");
        ground.transform.position = new Vector3(0, -1.5f, 0);
        // The ground is a 400 by 400 slab whose top surface sits at y = -1.
        Add<BoxCollider>(ground, "size", new Vector3(400, 1, 400));

        GameObject player = New("Player");
        player.tag = "Player";
        string[] weapons = { "Axe", "Sword", "Spear", "Hammer" };
        GameObject[] hips = new GameObject[4], hands = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Only the axe on the hips starts active. The index order matches Prices and damages:
            // Axe costs 0 and deals 50, Sword 60 and 75, Spear 300 and 100, Hammer 600 and 150.
            hips[i] = New(weapons[i] + "Hips", player, 0, 0, i == 0);
            hands[i] = New(weapons[i] + "Hand", player, 0, 0, false);
        }
        // A damage of 50 matches the axe's entry in damages.
        BS_Marker_Manager marker = Add<BS_Marker_Manager>(New("Weapon", player), "_damage", 50);
        VikingController viking = Add<VikingController>(player, "hipsWeapon", hips[0], "handWeapon", hands[0], "marker", marker,
            "jump", Asset<AudioClip>("Jump"), "slash", Asset<AudioClip>("Slash"), "sword", Asset<AudioClip>("Sword"));
        Add<BS_Main_Health>(player);
        Add<Animator>(player);
        Add<Rigidbody>(player);
        Add<BoxCollider>(player, "size", new Vector3(1, 2, 1));
        Add<AudioSource>(player);

        GameObject manager = New("Manager");
        ManagerScript managerScript = Add<ManagerScript>(manager);
        Add<Weaponswitch>(manager, "HipsWeapons", hips, "HandWeapons", hands);
        Load load = Add<Load>(manager, "managerScript", manager);
        Save save = Add<Save>(manager, "managerScript", manager);
        PauseMenu pause = Add<PauseMenu>(manager);
        // Set is called here because the ManagerScript does not exist when VikingController is
        // added.
        Set(viking, "manager", managerScript);

        GameObject controls = New("Controls");
        Add<Image>(controls);
        Add<Canvas>(controls);
        Text money = Add<Text>(New("MoneyText"));
        GameObject howTo = New("HowToPlay");
        Image howToImage = Add<Image>(howTo);
        // Closing the how-to screen calls managerScript.HowToPlay.
        Clickable("HowToClose", howTo, managerScript.HowToPlay);
        GameObject healthBar = New("HealthBar");
        Add<Image>(healthBar);
        Add<HealthBarScript>(healthBar, "playerHealth", player);

        GameObject pauseButton = Clickable("PauseButton", null, pause.Pause);
        GameObject pauseMenu = Panel("PauseMenu");
        Clickable("Resume", pauseMenu, pause.Resume);
        Clickable("Save", pauseMenu, save.SaveGame);
        Clickable("Menu", pauseMenu, pause.LoadMenu);
        Clickable("Restart", pauseMenu, pause.Restart);
        Clickable("Quit", pauseMenu, pause.QuitGame);

        GameObject shopPanel = Panel("ShopPanel");
        GameObject weaponList = New("Weapons", shopPanel);
        for (int i = 0; i < 4; i++)
        {
            Clickable("Weapon" + i, weaponList);
        }
        // The four Weapon buttons have no listeners of their own; ShopScript gets their parent
        // through armaPanel and one sprite per weapon name.
        ShopScript shop = Add<ShopScript>(manager, "armaPanel", weaponList.transform, "arme", weapons.Select(Asset<Sprite>).ToArray(),
            "imageView", Add<Image>(New("WeaponImage", shopPanel)), "Price", Add<Text>(New("Price", shopPanel)), "Prices", new float[] { 0, 60, 300, 600 },
            "gameManager", managerScript, "weaponSwitch", manager, "player", player, "weaponsMarker", marker, "damages", new[] { 50, 75, 100, 150 });
        Clickable("Buy", shopPanel, shop.OnColorBuySet);
        // The shop trigger sits at x = 10 and gets the shop panel, the controls canvas and the
        // pause button.
        ShopOnTrigger shopTrigger = Add<ShopOnTrigger>(Trigger("Shop", 10, 0), "shop", shopPanel, "playerControlers", controls, "pauseButton", pauseButton);
        Clickable("ExitShop", shopPanel, shopTrigger.exitShop);

        GameObject board = Trigger("MissionBoard", -10, 0);
        Add<Canvas>(board);
        Add<AudioSource>(board);
        GameObject missionMenu = Panel("MissionMenu", board);
        GameObject army = New("Army");
        // The inactive Soldier is passed as a template, both here as model and later as armyModel.
        GameObject soldier = New("Soldier", null, 0, 0, false);
        Add<Army>(soldier);
        Add<NavMeshAgent>(soldier, "speed", 10f);
        Add<Animator>(soldier);
        GameObject[] enemies = new GameObject[4], kingHealth = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // The mission groups sit at z = 30, 60, 90 and 120, each with a "king" at local z 5,
            // and all start inactive.
            enemies[i] = Enemies("Enemies" + (i + 1), 30 * (i + 1), "king", 5);
            kingHealth[i] = Panel("KingHealth" + (i + 1));
        }
        string[] missionText =
        {
            "Mission 1: Floki is held by raiders. Beat them and their king to free him.",
            "Mission 2: The raiders' allies gather. Take your army and beat them.",
            "Mission 3: A rival jarl marches on the village. Stop him.",
            "Mission 4: The last king stands between you and the sea. Beat him."
        };
        MissionQuest quest = Add<MissionQuest>(board, "missionMenu", missionMenu, "missionText", missionText, "missionTextBox", Add<Text>(New("MissionText", missionMenu)),
            "player", player, "enemies", enemies, "model", soldier, "army", army, "_enemiesHealth", kingHealth, "accept", Asset<AudioClip>("Accept"),
            "decline", Asset<AudioClip>("Decline"), "king", Asset<AudioClip>("King"), "win", Asset<AudioClip>("Win"), "battle", Asset<AudioClip>("Battle"));
        // acc is set after the quest exists, since the Accept button's listener needs
        // quest.MissionAcc.
        Set(quest, "acc", Clickable("Accept", missionMenu, quest.MissionAcc).GetComponent<Button>());
        Clickable("Decline", missionMenu, quest.MissionDec);

        // Floki starts at x = 5, z = 30, the same z as the first enemy group.
        GameObject floki = New("Floki", null, 5, 30);
        Add<Army>(floki, "enabled", false);
        Add<NavMeshAgent>(floki);
        Add<Animator>(floki);
        Add<Mission1>(floki, "anim", Asset<RuntimeAnimatorController>("FlokiFollows"), "floki", floki, "enemy", enemies[0], "player", player, "manager", manager);

        GameObject popup = New("MessagePopup");
        Add<Image>(popup);
        Add<MessageOnTrigger>(Trigger("Message", 20, 0), "UiElement", popup, "anim", Add<Animator>(popup), "manager", manager);
        Add<PickableItem>(Trigger("HealthPickup", -20, 0), "pickupEffect", New("PickupEffect", null, 0, 0, false), "manager", managerScript);

        GameObject gameOver = Panel("GameOverMenu");
        Clickable("Load", gameOver, load.LoadGame);
        Clickable("NewGame", gameOver, load.LoadNewGame);
        Add<GameOver>(Trigger("DeathZone", 0, 200), "menu", gameOver);
        // The final group sits at z = -40 and its third member, named Enemy, is at local z -10.
        Add<FinalMissionTrigger>(Trigger("Boat", 0, -40), "army", army, "armyModel", soldier, "enemies", Enemies("FinalEnemies", -40, "Enemy", -10), "victoryMenu", Panel("VictoryMenu"));

        // The weapons and storedMoney fields both receive the manager GameObject.
        Set(managerScript, "player", player, "load", load, "money", money, "HowTo", howToImage, "weapons", manager, "storedMoney", manager, "mission", quest,
            "menu", gameOver, "army", army, "armyModel", soldier, "healthSound", Add<AudioSource>(manager, "clip", Asset<AudioClip>("Health")), "MissionOneHelper", floki);
        Set(pause, "pauseMenuUI", pauseMenu, "playerController", controls, "staffButton", controls, "pauseButton", pauseButton, "missionQuest", board);
    }

    /// <summary>
    /// A null parent leaves the object at the root. The local y is always 0 and only x and z are
    /// placed.
    /// </summary>
    static GameObject New(string name, GameObject parent = null, float x = 0, float z = 0, bool active = true)
    {
        GameObject o = new GameObject(name);
        o.transform.SetParent(parent?.transform);
        o.transform.localPosition = new Vector3(x, 0, z);
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// Panels start inactive with an Image, so they stay hidden until game code activates them.
    /// </summary>
    static GameObject Panel(string name, GameObject parent = null)
    {
        GameObject o = New(name, parent, 0, 0, false);
        Add<Image>(o);
        return o;
    }

    /// <summary>
    /// Clickables start active; a null click leaves the button with no listener.
    /// </summary>
    static GameObject Clickable(string name, GameObject parent, Action click = null)
    {
        GameObject o = New(name, parent);
        Button button = Add<Button>(o);
        if (click != null)
        {
            button.onClick.AddListener(click);
        }
        return o;
    }

    /// <summary>
    /// Each trigger is a root object with a 2×2×2 BoxCollider at the given x and z.
    /// </summary>
    static GameObject Trigger(string name, float x, float z)
    {
        GameObject o = New(name, null, x, z);
        Add<BoxCollider>(o, "size", new Vector3(2, 2, 2));
        return o;
    }

    /// <summary>
    /// The inactive group at z holds two Enemy objects at local z 0 and 4 and a third, named last,
    /// at local z lastZ, each with its own BS_Main_Health.
    /// </summary>
    static GameObject Enemies(string name, float z, string last, float lastZ)
    {
        GameObject group = New(name, null, 0, z, false);
        Add<BS_Main_Health>(New("Enemy", group));
        Add<BS_Main_Health>(New("Enemy", group, 0, 4));
        Add<BS_Main_Health>(New(last, group, 0, lastZ));
        return group;
    }

    static T Asset<T>(string name) where T : Object, new()
    {
        // Assets are just empty objects carrying a name.
        return new T { name = name };
    }

    static T Add<T>(GameObject o, params object[] fields) where T : Component, new()
    {
        return Set(o.AddComponent<T>(), fields);
    }

    /// <summary>
    /// fields alternates names and values. Each name is looked up on T, including non-public
    /// fields; an unknown name makes GetField return null and the call throw, and a value of the
    /// wrong type makes SetValue throw.
    /// </summary>
    static T Set<T>(T component, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        }
        return component;
    }
}
