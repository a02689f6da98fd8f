using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    [SerializeField] private GameObject HowTo;
    public GameObject continueBtn;
    // Start is called before the first frame update
    void Start()
    {
        HowTo.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Only SaveGame writes PlayerPosition, so Continue stays disabled until a save exists.
        // This is checked every frame.
        if(ES2.Exists("FirstOpen") && ES2.Exists("PlayerPosition"))
        {
            continueBtn.GetComponent<Button>().interactable = true;
        }
        else
        {
            continueBtn.GetComponent<Button>().interactable = false;
        }
    }

    public void howToButton()
    {
        HowTo.SetActive(true);
    }

    public void howToInactive()
    {
        HowTo.SetActive(false);
    }
    
}
