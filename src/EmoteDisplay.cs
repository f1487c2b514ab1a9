/*
 * Shows a mood sprite on demand and hides the object once timer passes timeBeforeDisable; SetEmote
 * resets the timer.
 */
using UnityEngine;
using TMPro;

public class EmoteDisplay : MonoBehaviour
{
    public Sprite[] emoteImages;
    public SpriteRenderer emote;
    public float timer;
    public float timeBeforeDisable;

    public Sprite SetEmote(int mood) {
        // Mood is an offset from index 3, so mood -1 gives index 2. Mood 0 sets sprite 3 but does
        // not activate the object.
        int index = 3 + mood;
        timer = 0;
        if(index != 3) {
            this.gameObject.SetActive(true);
        }
        emote.sprite = emoteImages[index];
        return emote.sprite;
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer > timeBeforeDisable) {
            this.gameObject.SetActive(false);
        }
    }
}
