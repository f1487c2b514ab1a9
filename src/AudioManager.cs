/*
 * Plays the first AudioSource whose GameObject name equals the given name; an unknown name plays
 * nothing.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public AudioSource[] sounds;

    public void Play(string name) {
        for (int i = 0; i < sounds.Length; i++) {
            if (sounds[i].name == name) {
                sounds[i].Play();
                return;
            }
        }
    }
}
