/*
 * Weapon shop. Each button under armaPanel selects an index into arme, Prices, damages and the
 * Weaponswitch arrays, and OnColorBuySet buys or equips that weapon, charging money only the first
 * time. The money lives on VikingController; this class shows it each frame and passes it, with
 * the equipped index, to Save and ManagerScript.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopScript : MonoBehaviour
{
    public Transform armaPanel;
    public Sprite[] arme;
    public Image imageView;
    public Text Price;
    public float[] Prices;
    public ManagerScript gameManager;
    public GameObject weaponSwitch;
    public GameObject player;
    /// <summary>
    /// Index of the last clicked button; it stays 0 until a button is clicked.
    /// </summary>
    private int armaIndex;
    /// <summary>
    /// Equipped weapon index, which Save stores as CurrentWeapon.
    /// </summary>
    private int currentWeapon;
    public BS_Marker_Manager weaponsMarker;
    [SerializeField] private int[] damages;
    
    void Start()
    {
        InitShop();
        imageView.enabled = false ;
        gameManager.money.text = "You have: " + player.GetComponent<VikingController>().money; 
    }
    
    void InitShop()
    {
        int i = 0;
        // Buttons map to indices by child order, so every array must list weapons in the same
        // order as armaPanel's children.
        foreach (Transform child in armaPanel)
        {
            // Copying i gives each lambda its own index; capturing i directly would make every
            // button use the final count.
            var currentIndex = i;
            Button but = child.GetComponent<Button>();
            but.onClick.AddListener(() =>
            {
                OnArmaSelect(currentIndex);
            });
            i++;
        }
    }

    void OnArmaSelect(int currentIndex)
    {
        Debug.Log("selecting color button" + currentIndex);
        imageView.enabled = true;
        imageView.sprite = arme[currentIndex];
        Price.text = "Price: " + Prices[currentIndex];
        armaIndex = currentIndex;
    }

    public void OnColorBuySet()
    {
        // With too little money, an owned weapon is still equipped for free, while an unowned one
        // only gets a message. For example, 150 money, price 200 and owned means it is equipped
        // and money stays 150.
        if (player.GetComponent<VikingController>().money < Prices[armaIndex])
        {
            if (!weaponSwitch.GetComponent<Weaponswitch>().getbool(armaIndex))
            {    
                Price.text = "You dont have enough money";
            }
            else
            {
                Price.text = "Weapon selected";
                player.GetComponent<VikingController>().hipsWeapon.SetActive(false);
                player.GetComponent<VikingController>().handWeapon.SetActive(false);
                player.GetComponent<VikingController>().hipsWeapon = weaponSwitch.GetComponent<Weaponswitch>().HipsWeapons[armaIndex];
                player.GetComponent<VikingController>().handWeapon = weaponSwitch.GetComponent<Weaponswitch>().HandWeapons[armaIndex];
                // Only the hip weapon is shown here; the hand weapon appears when an attack swaps
                // them.
                player.GetComponent<VikingController>().hipsWeapon.SetActive(true);
                weaponSwitch.GetComponent<Weaponswitch>().setbool(armaIndex);
                currentWeapon = armaIndex;
                weaponsMarker._damage = damages[currentWeapon];
            }
        }
        else 
        {
            currentWeapon = armaIndex;
            weaponsMarker._damage = damages[currentWeapon];
            // Money is charged only for a weapon not owned yet: 300 money and price 200 leaves
            // 100, and selecting it again later costs nothing.
            if (!weaponSwitch.GetComponent<Weaponswitch>().getbool(armaIndex))
            {
                player.GetComponent<VikingController>().money -= Prices[armaIndex];
            }
            Price.text = "Weapon selected";
            player.GetComponent<VikingController>().hipsWeapon.SetActive(false);
            player.GetComponent<VikingController>().handWeapon.SetActive(false);
            player.GetComponent<VikingController>().hipsWeapon = weaponSwitch.GetComponent<Weaponswitch>().HipsWeapons[armaIndex];
            player.GetComponent<VikingController>().handWeapon = weaponSwitch.GetComponent<Weaponswitch>().HandWeapons[armaIndex];
            player.GetComponent<VikingController>().hipsWeapon.SetActive(true);
            weaponSwitch.GetComponent<Weaponswitch>().setbool(armaIndex);
        }
        Debug.Log("Buy/Set color");
    }

    // Update is called once per frame
    void Update()
    {
        gameManager.money.text = "You have: " + player.GetComponent<VikingController>().money; 
    }

    public float GetMoney()
    {
        return player.GetComponent<VikingController>().money;
    }

    public void SetMoney(float x)
    {
        player.GetComponent<VikingController>().money = x;
    }

    public int GetWeaponIndex()
    {
        return currentWeapon;
    }
}
