/*
 * Each frame, drives this object's NavMeshAgent toward target and animates attacking once it
 * reaches any non-player target.
 */
using UnityEngine;
using UnityEngine.AI;

public class Army : MonoBehaviour
{
    public Transform target;

    void Update()
    {
        if (target == null)
        {
            return;
        }
        NavMeshAgent agent = GetComponent<NavMeshAgent>();
        agent.SetDestination(target.position);
        GetComponent<Animator>().SetBool("IsAttacking", target.name != "Player" && agent.remainingDistance <= agent.stoppingDistance);
    }
}
