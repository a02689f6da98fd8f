/*
 * Restores a saved session when the scene's manager is enabled. If a mission was saved, it puts
 * back the player's position, health, money, owned and equipped weapon, army size and damage. It
 * then decides whether to show the how-to panel and replays the first mission's completion if that
 * mission was passed. It reads the keys Save.SaveGame writes, and OnEnable runs before Start, so
 * this state is set before the scene's Start methods run.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManagerScript : MonoBehaviour
{
    public GameObject player;
    public Load load;
    public Text money;
    [SerializeField] private Image HowTo;
    public GameObject weapons;
    public GameObject storedMoney;
    public MissionQuest mission;
    public GameObject menu;
    public GameObject army;
    public GameObject armyModel;
    public AudioSource healthSound;
    public bool mission1Pass;
    [SerializeField] private GameObject MissionOneHelper;
    void Start()
    {
        // An ad is shown only when a saved position exists, which means a continued game.
        if (ES2.Exists("PlayerPosition"))
        {
            AdManager.instance.ShowAd();
        }

    }
    private void OnEnable()
    {
        
        if (ES2.Exists("CurrentMission"))
        {
            // "CurrentMission" gates the block, but SaveGame writes every key read here together
            // with it.
            player.transform.position = ES2.Load<Vector3>("PlayerPosition");
            mission.currentMission = ES2.Load<int>("CurrentMission");
            player.GetComponent<BS_Main_Health>()._health = ES2.Load<float>("PlayerHealth");
            storedMoney.GetComponent<ShopScript>().SetMoney(ES2.Load<float>("Money"));
            weapons.GetComponent<Weaponswitch>().SetBoolArray(ES2.LoadArray<bool>("BuyedWeapons"));
            // The old weapon objects are hidden before their references are replaced, so they do
            // not stay visible.
            player.GetComponent<VikingController>().handWeapon.SetActive(false);
            player.GetComponent<VikingController>().hipsWeapon.SetActive(false);
            player.GetComponent<VikingController>().handWeapon = weapons.GetComponent<Weaponswitch>().HandWeapons[ES2.Load<int>("CurrentWeapon")];
            player.GetComponent<VikingController>().hipsWeapon = weapons.GetComponent<Weaponswitch>().HipsWeapons[ES2.Load<int>("CurrentWeapon")];
            player.GetComponent<VikingController>().handWeapon.SetActive(true);
            player.GetComponent<VikingController>().hipsWeapon.SetActive(true);
            // Each soldier is spawned under the player, moved into the army, and placed 5 units
            // back along world z. A player at (10, 0, 20) gets soldiers at (10, 0, 15).
            for (int i = 0; i < ES2.Load<int>("VikingsArmy"); i++)
            {
                GameObject soldier = Instantiate(armyModel,player.transform );

                soldier.transform.SetParent(army.transform);
                soldier.SetActive(true);
                soldier.transform.position = player.transform.position - new Vector3(0, 0, 5);
            }
            storedMoney.GetComponent<ShopScript>().weaponsMarker._damage = ES2.Load<int>("Damage");
        
        }
        // A missing key means first launch, so the how-to panel shows; SaveGame later stores
        // false.
        if (ES2.Exists("FirstOpen"))
        {
            if (ES2.Load<bool>("FirstOpen"))
            {
                HowTo.gameObject.SetActive(true);
            }
            else HowTo.gameObject.SetActive(false);
        }
        else HowTo.gameObject.SetActive(true);
        if(ES2.Exists("MissionOnePass"))
        {
            mission1Pass = ES2.Load<bool>("MissionOnePass");
            // A saved pass replays the first mission's completion and hides its enemy group.
            if (ES2.Load<bool>("MissionOnePass"))
            {
                MissionOneHelper.GetComponent<Mission1>().missionComplete();
                MissionOneHelper.GetComponent<Mission1>().enemy.SetActive(false);
            }
         }
    }

    public void HowToPlay()
    {
        HowTo.gameObject.SetActive(false);
    }
}
