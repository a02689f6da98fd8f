/*
 * Drives the mission chain. Entering the trigger opens a menu showing missionText[currentMission],
 * and accepting activates the matching enemy group with its king hidden. Update watches that
 * group: one child left reveals the king and its health bar, and none left pays out the mission
 * and advances currentMission. Meanwhile the army's soldiers get targets, cheer, or follow the
 * player. currentMission indexes enemies, missionText and _enemiesHealth in step, and Save stores
 * it.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MissionQuest : MonoBehaviour
{
    [SerializeField] private GameObject missionMenu;
    /// <summary>
    /// Needs at least four entries, since currentMission reaches 3.
    /// </summary>
    [SerializeField] private string[] missionText;
    [SerializeField] private Text missionTextBox;
    [SerializeField] private GameObject player;
    [SerializeField] private GameObject[] enemies;
    [SerializeField] private Button acc;
    /// <summary>
    /// ManagerScript sets this from the save before Start reads it.
    /// </summary>
    public int currentMission;
    [SerializeField] private GameObject model;
    [SerializeField] private GameObject army;
    [SerializeField] private GameObject[] _enemiesHealth;
    AudioSource buttonsSound;
    [SerializeField] private AudioClip accept;
    [SerializeField] private AudioClip decline;
    [SerializeField] private AudioClip king;
    [SerializeField] private AudioClip win;
    [SerializeField] private AudioClip battle;
    void Start()
    {
        missionMenu.SetActive(false);
        missionTextBox.text = missionText[currentMission];
        buttonsSound = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
        if (enemies[currentMission].activeSelf && enemies[currentMission]!=null)
        {
            // One child left means only the king remains, because MissionAcc hides the king when
            // the group starts. Once KingFight activates it, the activeSelf check stops repeat
            // calls.
            if (enemies[currentMission].transform.childCount == 1)
            {
                if (!enemies[currentMission].transform.Find("king").gameObject.activeSelf)
                {
                    KingFight();
                }
                for (int i = 0; i < army.transform.childCount; i++)
                {
                    // A soldier that has reached its stopping distance cheers and stops attacking;
                    // the others stop cheering.
                    if (army.transform.GetChild(i).GetComponent<NavMeshAgent>().remainingDistance <= army.transform.GetChild(i).GetComponent<NavMeshAgent>().stoppingDistance)
                    {
                        army.transform.GetChild(i).GetComponent<Animator>().SetBool("Cheering", true);
                        army.transform.GetChild(i).GetComponent<Animator>().SetBool("IsAttacking", false);
                    }
                    else
                    {
                        army.transform.GetChild(i).GetComponent<Animator>().SetBool("Cheering", false);
                    }

                }
            }
            // Zero children ends the mission; MissionComplete deactivates the group, so this block
            // stops running.
            if (enemies[currentMission].transform.childCount == 0)
            {
                MissionComplete();
            }
        }
        
       
        // Any exception in these loops, such as from a missing component or child, is logged, and
        // the rest of that frame's retargeting is skipped.
        try
        {
            // Mission 0 gets no automatic enemy targeting.
            if (currentMission != 0 && enemies[currentMission].activeSelf)
            {
                for (int i = 0; i < army.transform.childCount; i++)
                {

                    if (army.transform.GetChild(i).GetComponent<Army>().target == null)
                    {
                        // The integer Random.Range excludes its upper bound, so with childCount -
                        // 1 as the bound the last child is never picked.
                        army.transform.GetChild(i).GetComponent<Army>().target = enemies[currentMission].transform.GetChild(Random.Range(0, enemies[currentMission].transform.childCount-1));
                    }
                    // Soldiers aimed at the king are sent back to the player and stop 10 units
                    // away.
                    if (army.transform.GetChild(i).GetComponent<Army>().target.name == "king")
                    {
                        army.transform.GetChild(i).GetComponent<Army>().target = player.transform;
                        army.transform.GetChild(i).GetComponent<NavMeshAgent>().stoppingDistance = 10;
                    }
                }
            }
            // With no active fight, soldiers without a target follow the player and stop 2 units
            // away.
            if (!enemies[currentMission].activeSelf)
            {
                for (int i = 0; i < army.transform.childCount; i++)
                {
                    if (army.transform.GetChild(i).GetComponent<Army>().target == null)
                    {
                        army.transform.GetChild(i).GetComponent<Army>().target = player.transform;
                    }
                    if (army.transform.GetChild(i).GetComponent<Army>().target.name == "Player")
                    {
                        army.transform.GetChild(i).GetComponent<NavMeshAgent>().stoppingDistance = 2;
                    }
                    army.transform.GetChild(i).GetComponent<Animator>().SetBool("Cheering", false);

                }
            }
        }
        catch
        {
            Debug.Log("_null?Error");
        }
        
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "Player") 
        {
            missionMenu.SetActive(true);
            // Stores the entering object as the player, which MissionComplete later uses to spawn
            // soldiers and pay money.
            player = other.gameObject;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "Player")
        {
            missionMenu.SetActive(false);
        }


    }
    public void MissionAcc()
    {
        buttonsSound.PlayOneShot(accept);
        buttonsSound.PlayOneShot(battle);
        missionMenu.SetActive(false);
        enemies[currentMission].SetActive(true);
        // The king stays hidden until the rest of the group is cleared.
        enemies[currentMission].transform.Find("king").gameObject.SetActive(false);
        if (currentMission > 0)
        {
            
            for (int i = 0; i < army.transform.childCount; i++)
            {
                army.transform.GetChild(i).GetComponent<Army>().target = enemies[currentMission].transform.GetChild(Random.Range(0, enemies[currentMission].transform.childCount-1));
            }
        }
    }
    public void MissionDec()
    {
        buttonsSound.PlayOneShot(decline);
        missionMenu.SetActive(false);
    }
    public void MissionComplete()
    {
        // Four new soldiers join the army per completed mission.
        for (int i = 0; i < 4; i++)
        {
            GameObject soldier = Instantiate(model, player.transform);

            soldier.transform.SetParent(army.transform);
            soldier.SetActive(true);
        }
        AdManager.instance.ShowAd();
        // The reward grows with the mission index: completing index 2 pays (2 + 1) * 200 = 600.
        player.GetComponent<VikingController>().money += ((currentMission + 1) * 200);
        enemies[currentMission].SetActive(false);
        _enemiesHealth[currentMission].SetActive(false);

        // Index 3 is the last mission. After it, the final text replaces the mission text and the
        // accept button is hidden, so no further group is started.
        if (currentMission < 3)
        {
            currentMission += 1;
            missionTextBox.text = missionText[currentMission];

        }
        else
        {
            missionTextBox.text = "Congrats, now you are the King of the King and even the Gods are on your side. Go to boat and save your family. Be careful the enemy wait for your, but don't worry your army is ready for this. ";
            acc.gameObject.SetActive(false);
        }
        // Health is refilled after each mission.
        player.GetComponent<BS_Main_Health>()._health = 100f;
    }

    public void KingFight()
    {
        buttonsSound.PlayOneShot(king);
        enemies[currentMission].transform.Find("king").gameObject.SetActive(true);
        // This group's health bar appears together with its king.
        _enemiesHealth[currentMission].SetActive(true);
    }
}
