/*
 * Fades the object's material from fully transparent to opaque over three seconds. Awake zeroes
 * the alpha before the first frame, and Start runs a coroutine that blends the alpha toward the
 * target once per frame.
 */
using System;
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public class FadeIn : MonoBehaviour
{
    public FadeIn()
    {
    }

    public virtual void Awake()
    {
        Color color = gameObject.renderer.material.color;
        color.a = 0f;
        gameObject.renderer.material.color = color;
    }

    public virtual void Start()
    {
        StartCoroutine(Fade(3f, 1f));
    }

    public virtual System.Collections.IEnumerator Fade(float time, float targetAlpha)
    {
        float t = 0;
        float currentAlpha = gameObject.renderer.material.color.a;
        while (t <= 1)
        {
            Color color = gameObject.renderer.material.color;
            color.a = Mathf.Lerp(currentAlpha, targetAlpha, t);
            gameObject.renderer.material.color = color;
            // With time 3 at 60 fps, t grows about 0.0056 per frame, so the fade takes roughly 180
            // frames.
            t += Time.deltaTime / time;
            yield return null;
            }

        // The loop's last blend used a t below 1, so this sets the exact target alpha.
        Color finalColor = gameObject.renderer.material.color;
        finalColor.a = targetAlpha;
        gameObject.renderer.material.color = finalColor;
    }

    public virtual void Main()
    {
    }
}
