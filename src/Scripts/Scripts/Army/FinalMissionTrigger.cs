/*
 * Runs the final battle. When the player enters, it spawns four soldiers as its own children,
 * wakes the enemy group and hides the following army. Each frame it then keeps those soldiers
 * aimed at random enemies, and opens the victory menu once a single enemy child remains.
 */
using UnityEngine;

public class FinalMissionTrigger : MonoBehaviour
{
    [SerializeField] private GameObject army;
    [SerializeField] private GameObject armyModel;
    [SerializeField] private GameObject enemies;
    [SerializeField] private GameObject victoryMenu;

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "Player")
        {
            // Turning the collider off means the spawn happens only once.
            GetComponent<BoxCollider>().enabled = false;
            for (int i = 0; i < 4; i++)
            {
                GameObject soldier = Instantiate(armyModel, gameObject.transform);
                soldier.SetActive(true);
                soldier.transform.localPosition = new Vector3(0, 0, 0);
            }
            enemies.SetActive(true);
            army.SetActive(false);
        }
    }

    private void Update()
    {
        // This runs every frame while the count stays at one, so the menu is re-activated each
        // frame.
        if(enemies.transform.childCount == 1)
        {
            MissionComplete();
        }
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            // Every child of this object needs an Army component, since it is read without a
            // check.
            if (gameObject.transform.GetChild(i).GetComponent<Army>().target == null || gameObject.transform.GetChild(i).GetComponent<Army>().target.name == "Player")
            {
                gameObject.transform.GetChild(i).GetComponent<Army>().target = enemies.transform.GetChild(Random.Range(0, enemies.transform.childCount));
            }
        }
    }

    private void MissionComplete()
    {
        victoryMenu.SetActive(true);
    }
}
