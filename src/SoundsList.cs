/*
 * Holds Inspector-assigned audio clips that other scripts read from the GameManager object. Arrays
 * hold sets of sounds per mob, and single fields hold one-off effects.
 */
using UnityEngine;

public class SoundsList : MonoBehaviour
{
    [Header("Mobs")]
    public AudioClip[] porcupineSounds;
    public AudioClip[] slimeSounds;
    public AudioClip[] flowerSounds;
    public AudioClip[] sentinelSounds;
    public AudioClip[] pillBugSounds;
    public AudioClip[] turretSounds;
    public AudioClip[] bossSounds;
    public AudioClip grassCut;

    [Header("Others")]
    public AudioClip orbShatter;
    public AudioClip heartAppear;
    public AudioClip teleportation;

    [Header("Boss")]
    public AudioClip death;
    public AudioClip shoot;
    public AudioClip knock;
    public AudioClip celebratory;

}
