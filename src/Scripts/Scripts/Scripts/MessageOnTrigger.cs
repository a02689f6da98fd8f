/*
 * Shows a popup image while the player stands in the trigger during missions below index 3,
 * playing its animation once per visit. Leaving hides the image, clears the flag and requests an
 * ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageOnTrigger : MonoBehaviour
{
    public GameObject UiElement;
    [SerializeField] private Animator anim;
    [SerializeField] private GameObject manager;
    // Start is called before the first frame update
    void Start()
    {
      UiElement.GetComponent<Image>().enabled =false;
    }
    

    void OnTriggerEnter(Collider player)
    {
        if (player.gameObject.name == "Player" && manager.GetComponent<ManagerScript>().mission.currentMission <3)
        {
            UiElement.GetComponent<Image>().enabled = true;
            // The IsTrigger flag stops repeated enters from restarting the popup until exit clears
            // it.
            if (anim.GetBool("IsTrigger") == false)
            {
                anim.Play("popup");
                anim.SetBool("IsTrigger", true);
            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag =="Player")
        {
            UiElement.GetComponent<Image>().enabled = false;
            anim.SetBool("IsTrigger", false);
            AdManager.instance.ShowAd();
        }
    }
}
