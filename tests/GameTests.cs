/*
 * Drives the whole game through text commands given to Game.Do and then checks scene objects,
 * their components and the keys ES2 has saved. Each test starts from its own temporary save folder
 * and a fresh Game.Open followed by one frames command. Standard and error output are captured, so
 * log lines and caught exceptions can be asserted on. Helpers build the common sequences: starting
 * a new game, playing one numbered mission, and buying a weapon, playing the first mission and
 * saving with lowered health.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : IDisposable
{
    /// <summary>
    /// Part of an attack: the walking test sends onClick, then this, then PlaySword, and expects
    /// IsAttacking afterwards, while the mission sequences send it on its own in pairs.
    /// </summary>
    const string Hit = "send Player onClickDelay";
    /// <summary>
    /// Collects both standard and error output, so the ad's log line and any exception printed by a
    /// caught message call can be found in it.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // A new folder for every test. ES2 builds its folder from this path on each call, so saves
        // never carry over between tests, and Dispose deletes the folder.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Console.SetOut(output);
        Console.SetError(output);
        // A static flag outlives a single test, so it is reset here in case an earlier test ended
        // while paused.
        PauseMenu.GameIsPaused = false;
        Game.Open();
        Do("frames");
    }

    public void Dispose()
    {
        Directory.Delete(Application.persistentDataPath, true);
    }

    static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Game.Do(line);
        }
    }

    static GameObject Find(string name) => Game.Find(name);

    static T Get<T>(string name) => Find(name).GetComponent<T>();

    static VikingController Player => Get<VikingController>("Player");

    static void NewGame() => Do("click NewGame", "frames 2");

    static void PlayMission(int number)
    {
        // Sixty frames make one second, because deltaTime is timeScale divided by 60. At the 5
        // units a second that the load test expects, the 48 forward frames move the player 4 units
        // between the two pairs of hits.
        Do("enter MissionBoard", "click Accept", "enter Enemies" + number, Hit, Hit, "axis Vertical 1", "frames 48", "axis Vertical 0", Hit, Hit, "frames", Hit, Hit, "frames");
    }

    static void PlayAndSave()
    {
        Do("enter Shop", "click Weapon1", "click Buy", "click ExitShop");
        PlayMission(1);
        // Lowered from 100 so the save can be seen to keep a health value other than the starting
        // one.
        Get<BS_Main_Health>("Player")._health = 70;
        Do("key Escape", "frames", "click Save");
    }

    [Fact]
    public void MainMenuContinueNeedsASaveAndHowToOpensAndCloses()
    {
        Do("click Continue", "click HowTo");
        Assert.Contains("Continue cannot be pressed", output.ToString());
        Assert.True(Find("HowToPanel").activeSelf);
        Do("click HowToClose");
        Assert.False(Find("HowToPanel").activeSelf);
        NewGame();
        Do("key Escape", "frames", "click Save", "click Menu", "frames");
        Assert.True(Get<Button>("Continue").interactable);
    }

    [Fact]
    public void NewGameAndLoadFromTheGameOverPanel()
    {
        NewGame();
        Assert.Equal(100, Player.money);
        Do("axis Vertical 1", "frames 60", "axis Vertical 0", "key Escape", "frames", "click Save", "key Escape", "frames", "enter DeathZone", "click Load", "frames");
        // Sixty frames of walking is one second and is expected to reach z = 5. Precision 2
        // compares the values after rounding them to two decimals.
        Assert.Equal(5, Player.transform.position.z, 2);
        Do("enter DeathZone", "click NewGame", "frames");
        Assert.Equal(0, Player.transform.position.z);
        // Starting a new game must also remove the old save, not just reset the scene.
        Assert.False(ES2.Exists("PlayerPosition"));
    }

    [Fact]
    public void SaveStoresTheGame()
    {
        NewGame();
        PlayAndSave();
        Assert.False(ES2.Load<bool>("FirstOpen"));
        Assert.Equal(34, ES2.Load<Vector3>("PlayerPosition").z, 2);
        Assert.Equal(70, ES2.Load<float>("PlayerHealth"));
        // Weapon 0 is owned from the start, and weapon 1 has just been bought.
        Assert.Equal(new[] { true, true, false, false }, ES2.LoadArray<bool>("BuyedWeapons"));
        // 100 starting money, minus the 60 price of Weapon1, plus the 200 a first mission pays
        // (100 becomes 300 in the mission test), gives 240.
        Assert.Equal(240, ES2.Load<float>("Money"));
        Assert.Equal(1, ES2.Load<int>("CurrentWeapon"));
        Assert.Equal(1, ES2.Load<int>("CurrentMission"));
        // Four soldiers after one mission, matching the Army child count checked in the mission
        // test.
        Assert.Equal(4, ES2.Load<int>("VikingsArmy"));
        Assert.Equal(75, ES2.Load<int>("Damage"));
    }

    [Fact]
    public void ContinueRestoresTheSaveWithAnAd()
    {
        NewGame();
        Assert.True(Find("HowToPlay").activeSelf);
        Do("click HowToClose");
        Assert.False(Find("HowToPlay").activeSelf);
        PlayAndSave();
        Do("click Menu", "frames");
        // Cleared so that the ad line can only come from the Continue click and not from earlier
        // output.
        output.GetStringBuilder().Clear();
        Do("click Continue", "frames");
        Assert.Contains("An ad would show here.", output.ToString());
        Assert.False(Find("HowToPlay").activeSelf);
        Assert.Equal(34, Player.transform.position.z, 2);
        Assert.Equal(70, Get<BS_Main_Health>("Player")._health);
        Assert.Equal(240, Player.money);
        Assert.Same(Find("SwordHips"), Player.hipsWeapon);
        Assert.True(Player.hipsWeapon.activeSelf);
        Assert.Equal(75, Get<BS_Marker_Manager>("Weapon")._damage);
        Assert.StartsWith("Mission 2", Get<Text>("MissionText").text);
        Assert.Equal(4, Find("Army").transform.childCount);
        Assert.True(Get<Army>("Floki").enabled);
        Assert.False(Find("Enemies1").activeSelf);
    }

    [Fact]
    public void PlayerWalksTurnsAttacksJumpsAndDies()
    {
        NewGame();
        Do("axis Horizontal 1", "frames 72", "axis Horizontal 0", "axis Vertical 1", "frames 60", "axis Vertical 0");
        // The 72 Horizontal frames are expected to leave the player turned 90 degrees. Through the
        // Quaternion here, angle 90 maps forward (0,0,1) to (0·cos 90 + 1·sin 90, 0, 1·cos 90 −
        // 0·sin 90) = (1,0,0), so 60 walking frames end at x = 5, z = 0.
        Assert.Equal(5, Player.transform.position.x, 2);
        Assert.Equal(0, Player.transform.position.z, 2);
        Animator anim = Get<Animator>("Player");
        Do("send Player onClick", Hit, "send Player PlaySword");
        Assert.True(anim.GetBool("IsAttacking"));
        Assert.True(Find("AxeHand").activeSelf);
        Assert.False(Find("AxeHips").activeSelf);
        Do("send Player onReleaseDelay", "send Player onRelease", "send Player onClickJump");
        Assert.False(anim.GetBool("IsAttacking"));
        Assert.False(Find("AxeHand").activeSelf);
        Assert.True(Find("AxeHips").activeSelf);
        Assert.Equal(100, Get<Rigidbody>("Player").velocity.y);
        // Lifted off the ground before the second jump. AddForce adds straight into velocity, so
        // if velocity is still 100, no second push was given.
        Player.transform.position = new Vector3(0, 5, 0);
        Do("send Player onClickJump");
        Assert.Equal(100, Get<Rigidbody>("Player").velocity.y);
        // The failed second jump must not play its sound either, so only one Jump clip is
        // recorded.
        Assert.Equal(new[] { "Sword", "Jump" }, Get<AudioSource>("Player").played.Select(c => c.name));
        Get<BS_Main_Health>("Player")._health = 0;
        Do("frames");
        Assert.True(anim.GetBool("IsDead"));
        Assert.True(Find("GameOverMenu").activeSelf);
    }

    [Fact]
    public void HealthBarFollowsTheHealth()
    {
        NewGame();
        Get<BS_Main_Health>("Player")._health = 40;
        Do("frames");
        // 40 of 100 health gives a fill of 0.4, compared to three decimals.
        Assert.Equal(0.4f, Get<Image>("HealthBar").fillAmount, 3);
    }

    [Fact]
    public void DeathZoneEndsTheGame()
    {
        NewGame();
        Do("enter DeathZone");
        Assert.True(Get<Animator>("Player").GetBool("IsDead"));
        Assert.True(Find("GameOverMenu").activeSelf);
    }

    [Fact]
    public void PauseResumeRestartQuitAndMenu()
    {
        NewGame();
        Do("key Escape", "frames");
        // Pausing is expected to set timeScale to 0, which also makes deltaTime 0, so frames run
        // while paused move nothing.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Find("PauseMenu").activeSelf);
        Assert.False(Find("PauseButton").activeSelf);
        Assert.False(Get<Canvas>("MissionBoard").enabled);
        Do("key Escape", "frames");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Find("PauseMenu").activeSelf);
        Do("click PauseButton", "click Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Get<Image>("Controls").enabled);
        Do("axis Vertical 1", "frames 30", "axis Vertical 0", "click PauseButton", "click Restart", "frames");
        // Restart must undo the 30 frames of walking and leave time running.
        Assert.Equal(0, Player.transform.position.z);
        Assert.Equal(1, Time.timeScale);
        Do("click PauseButton", "click Quit");
        Assert.False(Game.running);
        Do("click Menu");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Find("Continue").activeSelf);
    }

    [Fact]
    public void HealthPickupHeals()
    {
        NewGame();
        Get<BS_Main_Health>("Player")._health = 30;
        Do("enter HealthPickup");
        Assert.Equal(100, Get<BS_Main_Health>("Player")._health);
        Assert.Equal("Health", Get<AudioSource>("Manager").played.Single().name);
        // Once the pickup is used up its object is expected to be gone, so Game.Find throws for
        // its name.
        Assert.Throws<ArgumentException>(() => Find("HealthPickup"));
    }

    [Fact]
    public void MessagePopsUpAndHides()
    {
        NewGame();
        Do("enter Message");
        Assert.True(Get<Image>("MessagePopup").enabled);
        Assert.Equal("popup", Get<Animator>("MessagePopup").state);
        Do("exit Message");
        Assert.False(Get<Image>("MessagePopup").enabled);
        Assert.False(Get<Animator>("MessagePopup").GetBool("IsTrigger"));
    }

    [Fact]
    public void ShopOpensPausedAndCloses()
    {
        NewGame();
        Do("enter Shop");
        Assert.True(Find("ShopPanel").activeSelf);
        Assert.False(Find("PauseButton").activeSelf);
        Assert.False(Get<Canvas>("Controls").enabled);
        Assert.Equal(0, Time.timeScale);
        Do("click ExitShop");
        Assert.False(Find("ShopPanel").activeSelf);
        Assert.True(Find("PauseButton").activeSelf);
        Assert.True(Get<Canvas>("Controls").enabled);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ShopSellsAndEquipsWeapons()
    {
        NewGame();
        Do("enter Shop", "click Weapon1");
        Assert.Equal("Price: 60", Get<Text>("Price").text);
        Do("click Buy", "frames");
        Assert.Equal("You have: 40", Get<Text>("MoneyText").text);
        Assert.Same(Find("SwordHips"), Player.hipsWeapon);
        Assert.True(Find("SwordHips").activeSelf);
        Assert.False(Find("AxeHips").activeSelf);
        Assert.Equal(75, Get<BS_Marker_Manager>("Weapon")._damage);
        Do("click Weapon2", "click Buy");
        Assert.Equal("You dont have enough money", Get<Text>("Price").text);
        Assert.Same(Find("SwordHips"), Player.hipsWeapon);
        Do("click Weapon0", "click Buy", "click Weapon1", "click Buy");
        Assert.Equal("Weapon selected", Get<Text>("Price").text);
        Assert.Same(Find("SwordHips"), Player.hipsWeapon);
        Assert.Equal(40, Player.money);
    }

    [Fact]
    public void DecliningWaitsAndCompletingAMissionRewards()
    {
        NewGame();
        Do("enter MissionBoard", "click Decline");
        Assert.False(Find("MissionMenu").activeSelf);
        Assert.False(Find("Enemies1").activeSelf);
        Get<BS_Main_Health>("Player")._health = 50;
        PlayMission(1);
        Assert.Equal(4, Find("Army").transform.childCount);
        // 100 starting money plus a 200 reward for the first mission.
        Assert.Equal(300, Player.money);
        // Completing the mission is expected to heal the player from 50 back to full health.
        Assert.Equal(100, Get<BS_Main_Health>("Player")._health);
        Assert.False(Find("Enemies1").activeSelf);
        Assert.False(Find("KingHealth1").activeSelf);
        Assert.StartsWith("Mission 2", Get<Text>("MissionText").text);
    }

    [Fact]
    public void AfterTheLastMissionTheBoardShowsTheClosingText()
    {
        NewGame();
        for (int number = 1; number <= 4; number++)
        {
            PlayMission(number);
        }
        Assert.StartsWith("Congrats", Get<Text>("MissionText").text);
        Assert.False(Find("Accept").activeSelf);
        // Four missions at four soldiers each.
        Assert.Equal(16, Find("Army").transform.childCount);
        Do("enter Message");
        Assert.False(Get<Image>("MessagePopup").enabled);
    }

    [Fact]
    public void FlokiJoinsOnceMissionOneIsDone()
    {
        NewGame();
        Assert.False(Get<Army>("Floki").enabled);
        Assert.False(ES2.Load<bool>("MissionOnePass"));
        PlayMission(1);
        Assert.True(Get<Army>("Floki").enabled);
        Assert.Equal("FlokiFollows", Get<Animator>("Floki").runtimeAnimatorController.name);
        Assert.True(ES2.Load<bool>("MissionOnePass"));
        Do("frames 120");
        // 120 frames are two seconds of following, and the distance must round to 0.00.
        Assert.Equal(0, Vector3.Distance(Find("Floki").transform.position, Find("Player").transform.position), 2);
    }

    [Fact]
    public void FinalMissionAtTheBoatEndsInVictory()
    {
        NewGame();
        Do("enter Boat", "frames");
        Transform enemies = Find("FinalEnemies").transform;
        Assert.True(enemies.gameObject.activeSelf);
        Assert.False(Find("Army").activeSelf);
        Assert.Equal(4, Find("Boat").transform.childCount);
        // Every soldier on the boat is expected to target a child of FinalEnemies.
        Assert.All(Find("Boat").transform.Cast<Transform>(), s => Assert.Same(enemies, s.GetComponent<Army>().target.parent));
        Do(Hit, Hit, "axis Vertical 1", "frames 48", "axis Vertical 0", Hit, Hit, "frames");
        Assert.True(Find("VictoryMenu").activeSelf);
        // Exceptions thrown inside message calls are printed rather than rethrown, so scanning the
        // captured output is how this test sees them.
        Assert.DoesNotContain("Exception", output.ToString());
    }

    [Fact]
    public void SoldiersFightTheirTargetsAndCheerAtTheKing()
    {
        NewGame();
        PlayMission(1);
        // 400 frames give the soldiers time to walk to their targets before the checks below.
        Do("enter MissionBoard", "click Accept", "frames 400");
        Transform enemies = Find("Enemies2").transform;
        Transform[] soldiers = Find("Army").transform.Cast<Transform>().ToArray();
        Assert.All(soldiers, s => Assert.Same(enemies, s.GetComponent<Army>().target.parent));
        // The extra 0.01 above 2 allows for float rounding at the end of the walk.
        Assert.All(soldiers, s => Assert.InRange(Vector3.Distance(s.position, s.GetComponent<Army>().target.position), 0, 2.01f));
        Assert.All(soldiers, s => Assert.True(s.GetComponent<Animator>().GetBool("IsAttacking")));
        Do("enter Enemies2", Hit, Hit, "frames");
        Assert.All(soldiers, s => Assert.Same(enemies.GetChild(0), s.GetComponent<Army>().target));
        Do("axis Vertical 1", "frames 48", "axis Vertical 0", Hit, Hit, "frames 2");
        Assert.All(soldiers, s => Assert.True(s.GetComponent<Animator>().GetBool("Cheering")));
        Assert.Equal(2, Get<AudioSource>("MissionBoard").played.Count(c => c.name == "King"));
    }
}
