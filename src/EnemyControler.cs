/*
 * A NavMesh chaser that drives animator flags. While alive and given a goal, it follows the goal
 * until it is within minAttackDistance. It then starts an attack and clears the attack after one
 * second, so it can attack again while still close. When dead is set, it stops the agent, plays
 * Dead once and destroys itself.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class EnemyControler : MonoBehaviour
{
    public NavMeshAgent agent;
    public Transform goal;
    public Animator animator;
    public float minAttackDistance = 5f;
    public bool dead;
    public bool deadDebounce;
    public bool running;
    public bool attacking;
 
    void Update()
    {
        if(!dead)
        {
            if(goal)
            {
                // With the default distance of 5, the enemy keeps chasing while the goal is more
                // than 5 units away.
                if((transform.position-goal.position).magnitude>minAttackDistance) {
                    // Update the way to the goal every frame because the player moves.
                    agent.destination = goal.position;
                    if(!running)
                    {
                        running = true;
                        animator.SetBool("Running", true);
                    }
                }
                else
                {
                    // The attacking flag blocks new attacks until ResetAttack runs, which gives at
                    // most one attack per second.
                    if(!attacking)
                    {
                        attacking = true;
                        animator.SetBool("Attacking", true);
                        Invoke("ResetAttack", 1f);
                    }
                }
            }
            else if(goal==null && running)
            {
                running = false;
                animator.SetBool("Running", false);
            }
        }
        else
        {
            // The agent is stopped every frame, but the debounce lets the death animation and its
            // coroutine start only once.
            agent.isStopped = true;
            if(!deadDebounce)
            {
                deadDebounce = true;
                animator.SetBool("Dead", true);
                StartCoroutine("DeathEffect");
            }
        }
    }

    void ResetAttack()
    {
        attacking = false;
        animator.SetBool("Attacking", false);
    }

    /// <summary>
    /// Waits two seconds for the Dead animation, then removes the enemy.
    /// </summary>
    IEnumerator DeathEffect()
    {
        yield return new WaitForSeconds(2f);
        Destroy(gameObject);
    }
}
