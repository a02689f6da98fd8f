/*
 * Tracks which weapons are owned in a bool array parallel to HipsWeapons and HandWeapons. Only the
 * first is owned by default, and a saved array replaces that on Start.
 */
using UnityEngine;

public class Weaponswitch : MonoBehaviour
{
    public GameObject[] HipsWeapons;
    public GameObject[] HandWeapons;
    private bool[] buy = new bool[4] { true, false, false, false };
    // Start is called before the first frame update
    public void Start()
    {
        if(ES2.Exists("BuyedWeapons"))
        {
            buy = ES2.LoadArray<bool>("BuyedWeapons");
        }
    }

    public void setbool(int index)
    {
        buy[index] = true;
    }

    public bool getbool(int index)
    {
        return buy[index];
    }

    public bool[] ReturnBoolArray()
    {
        // Returns the live array, so callers share it instead of getting a copy.
        return buy;
    }

    public void SetBoolArray(bool[] bought)
    {
        buy = bought;
    }
}
