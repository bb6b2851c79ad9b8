/*
 * Plays the clip at the SoundType's index, so listSound needs one clip per type in enum order;
 * Bomb, value 1, plays the second clip.
 */
using System.Collections.Generic;
using UnityEngine;

public enum SoundType
{
    Eating_1,
    Bomb,
    FireWork
}

public class SoundManager : Singleton<SoundManager>
{
    [SerializeField] private AudioSource audioSource;

    // One clip per SoundType, in its order.
    [SerializeField] private List<AudioClip> listSound;

    public void PlaySoundOneShotButton(SoundType type)
    {
        audioSource.PlayOneShot(listSound[(int)type]);
    }
}
