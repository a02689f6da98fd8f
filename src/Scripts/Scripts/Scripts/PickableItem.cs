/*
 * Health pickup. On player contact it spawns an effect, plays the manager's health sound, sets
 * health to 100 and removes itself; the effect is removed a second later.
 */
using UnityEngine;

public class PickableItem : MonoBehaviour
{
    [SerializeField] private GameObject pickupEffect;
    GameObject obj;
    [SerializeField] private ManagerScript manager;
    void OnTriggerEnter(Collider collision)
    {
        if (collision.transform.name == "Player")
        {
                obj = Instantiate(pickupEffect, gameObject.transform.position, gameObject.transform.rotation);
                manager.healthSound.Play();
                collision.gameObject.GetComponent<BS_Main_Health>()._health = 100;
                Destroy(gameObject, 0f);
                Destroy(obj, 1f);
        }
    }
}
