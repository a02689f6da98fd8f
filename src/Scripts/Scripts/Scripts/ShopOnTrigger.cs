/*
 * Opens the shop when the player walks in, hiding the controls and pause button and freezing time
 * with Time.timeScale 0. exitShop restores them and requests an ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopOnTrigger : MonoBehaviour
{
    public GameObject shop;
    public GameObject playerControlers;
    public GameObject pauseButton;
    void Start()
    {
        shop.SetActive(false);
    }

    void OnTriggerEnter(Collider player)
    {
        if (player.gameObject.name == "Player")
        {
            playerControlers.GetComponent<Canvas>().enabled = false;
            shop.SetActive(true);
            pauseButton.SetActive(false);
            // UI button events still fire at timeScale 0, so the shop stays usable.
            Time.timeScale = 0;
        }
    }
    public void exitShop()
    {
        playerControlers.GetComponent<Canvas>().enabled = true;
        shop.SetActive(false);
        pauseButton.SetActive(true);
        Time.timeScale = 1;

        AdManager.instance.ShowAd();
    }
}
