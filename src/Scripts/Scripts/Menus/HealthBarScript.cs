/*
 * Shows the player's health on a UI Image each frame; for example, 75 health gives a fillAmount of
 * 0.75.
 */
using UnityEngine.UI;
using UnityEngine;

public class HealthBarScript : MonoBehaviour
{
    Image healthBar;
    public GameObject playerHealth;
    void Start()
    {
        healthBar = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        healthBar.fillAmount = playerHealth.GetComponent<BS_Main_Health>()._health / 100f;
    }
}
