/*
 * Writes the session to ES2 under the keys ManagerScript.OnEnable reads back. The army is stored
 * only as a soldier count and respawned on load.
 */
using UnityEngine;

public class Save : MonoBehaviour
{
    public GameObject managerScript;
    public void SaveGame()
    {
        // False here keeps the how-to panel from opening on the next load.
        ES2.Save<bool>(false, "FirstOpen");
        ManagerScript manager = managerScript.GetComponent<ManagerScript>();
        ES2.Save<Vector3>(manager.player.transform.position, "PlayerPosition");
        ES2.Save<float>(manager.player.GetComponent<BS_Main_Health>()._health, "PlayerHealth");
        ES2.Save<bool>(manager.weapons.GetComponent<Weaponswitch>().ReturnBoolArray(), "BuyedWeapons");
        ES2.Save<float>(manager.storedMoney.GetComponent<ShopScript>().GetMoney(), "Money");
        ES2.Save<int>(manager.storedMoney.GetComponent<ShopScript>().GetWeaponIndex(), "CurrentWeapon");
        ES2.Save<int>(manager.mission.currentMission, "CurrentMission");
        // The count includes every army child, so soldiers from completed missions are respawned.
        ES2.Save<int>(manager.army.transform.childCount, "VikingsArmy");
        ES2.Save<int>(manager.storedMoney.GetComponent<ShopScript>().weaponsMarker._damage, "Damage");
    }
}
