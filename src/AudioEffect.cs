/*
 * Scene-wide sound player: PlaySound starts a clip on the serialized AudioSource without stopping
 * clips already playing.
 */
using Evvezo.Utils;
using UnityEngine;

public class AudioEffect : SingletonMono<AudioEffect>
{
    public AudioClip levelUpSound;

    [SerializeField] AudioSource audioSource;

    public void PlaySound(AudioClip clip)
    {
        audioSource.PlayOneShot(clip);
    }
}
