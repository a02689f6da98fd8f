/*
 * Tracks the first mission. Once its enemy group has no children, or a saved pass exists, it turns
 * the floki object into a follower of the player and records the pass in ES2 and on the manager.
 */
using UnityEngine;

public class Mission1 : MonoBehaviour
{
    [SerializeField] private RuntimeAnimatorController anim;
    [SerializeField] private GameObject floki;
    [SerializeField] public GameObject enemy;
    [SerializeField] private GameObject player;
    [SerializeField] private GameObject manager;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // After the first pass saves true, every later frame takes this branch; until then false
        // is saved each frame.
        if(enemy.transform.childCount==0 || (ES2.Exists("MissionOnePass") && ES2.Load<bool>("MissionOnePass")))
        {
            missionComplete();
        }
        else
        {
            ES2.Save<bool>(false, "MissionOnePass");
        }
    }

    public void missionComplete()
    {
        floki.GetComponent<Army>().enabled=true;
        floki.GetComponent<Animator>().runtimeAnimatorController = anim;
        floki.GetComponent<Army>().target = player.transform;
        manager.GetComponent<ManagerScript>().mission1Pass = true;
        ES2.Save<bool>(true, "MissionOnePass");
    }

    
}
