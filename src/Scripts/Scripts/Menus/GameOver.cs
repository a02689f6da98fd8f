using UnityEngine;

public class GameOver : MonoBehaviour
{
    public GameObject menu;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "Player")
        {
            // Sets the dead flag that VikingController checks before it takes movement input.
            other.GetComponent<Animator>().SetBool("IsDead", true);
            menu.SetActive(true);

        }
    }
}
