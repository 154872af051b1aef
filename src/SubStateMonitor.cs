using UnityEngine;

// Attack state so that you can AirSwing and Attack on the floor
public class SubStateMonitor : StateMachineBehaviour
{
    /// <summary>
    /// Both flags are serialized on the state asset, so they are set per animator state rather than
    /// per character. stopBaseAnimations is not read here.
    /// </summary>
    public bool attack;    // Special attack isnt complete yet
    public bool stopBaseAnimations;     // Stops the rest of the animations to allow for the air attack to go through

    // Activates when animation beigns
    public override void OnStateEnter(Animator anim, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (attack)
        {
            // subAttack stays true for as long as a flagged state is active. MovementNAnimation
            // reads it to end teleports early.
            anim.SetBool("subAttack", true);
        }
    }

    // Activates when animation leaves
    public override void OnStateExit(Animator anim, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (attack)
        {
            anim.SetBool("subAttack", false);
        }
    }
}
