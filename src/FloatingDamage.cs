/*
 * Pop-up text, with an optional image, that drifts from where it spawns toward offset plus a
 * random horizontal shift. It fades by animation curves over time seconds, then destroys itself.
 * When sale is true, Start skips the animation, so the object neither moves nor self-destructs
 * here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class FloatingDamage : MonoBehaviour
{
    public Vector3 offset = new Vector3(0,2,0);
    Vector3 start, end;
    public AnimationCurve acMove, acAlpha;
    public GameObject text;
    public GameObject image;
    public float randomX = 0.5f;
    public float time = 2f;
    public float timer = 0f;
    public bool hasImage = false;
    public bool sale = false;
    public GameObject mood;
    public GameObject coins;

    void Start()
    {
        if(!sale) {
            start = this.transform.position;
            end = start + offset;
            // The horizontal shift is uniform within ±randomX, so pop-ups spawned at one point
            // spread apart.
            end.x += Random.Range(-randomX, randomX);
            StartCoroutine(Animate(start, end));
        }
    }

    IEnumerator Animate(Vector3 pos1, Vector3 pos2) {
        float moveVal = 0f;
        float alpha = 0f;
        TextMeshProUGUI textMesh = text.GetComponent<TextMeshProUGUI>();
        Image img = null;
        if (hasImage) {
            img = image.GetComponent<Image>();
        }

        // timer is a public field that this method never resets, so a nonzero start value shortens
        // the animation. Each pass is one frame.
        while(timer <= time) {
            // Both curves are sampled at progress timer/time. Example: time 2 and timer 1 sample
            // at 0.5. Alpha is 1 minus the curve, so a curve rising to 1 fades the text out.
            moveVal = acMove.Evaluate(timer/time); 
            alpha = 1-acAlpha.Evaluate(timer/time);

            transform.position = Vector3.Lerp(pos1, pos2, moveVal);

            Color c = textMesh.color;
            // ic defaults to white and is only written back when hasImage is set.
            Color ic = Color.white;
            if (hasImage) {
                ic = img.color;
            }
            c.a = alpha;
            if (hasImage) {
                ic.a = alpha;
            }
            textMesh.color = c;
            if (hasImage) {
                img.color = ic;
            }

            timer += Time.deltaTime;
            yield return null;
        }

        Destroy(this.gameObject);
    }
}
