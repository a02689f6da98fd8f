// Stands in for the melee combat plug-in: health, and a weapon whose markers hit what stands within reach.
using UnityEngine;

public class BS_Main_Health : MonoBehaviour
{
    public float _health = 100;
}

public class BS_Marker_Manager : MonoBehaviour
{
    public int _damage;

    public void EnableMarkers()
    {
        foreach (BS_Main_Health target in FindObjectsOfType<BS_Main_Health>())
        {
            if (target.transform.root != transform.root && Vector3.Distance(target.transform.position, transform.position) <= 2)
            {
                target._health -= _damage;
                if (target._health <= 0)
                {
                    Destroy(target.gameObject, 0);
                }
            }
        }
    }

    public void DisableMarkers()
    {
    }
}
