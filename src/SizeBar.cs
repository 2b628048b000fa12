using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A progress bar: the bar's x scale is the share of its full size, from 0 to 1.
/// </summary>
public class SizeBar : MonoBehaviour
{
    public RectTransform bar;
    public float progress;

    public void SetProgress(float p)
    {
        progress = p;
        bar.localScale = new Vector3(p, bar.localScale.y, bar.localScale.z);
    }

    /// <summary>
    /// Eases the bar from where it stands to p over the given seconds, then calls onDone.
    /// </summary>
    public void CrossToProgress(float p, float seconds, Action onDone = null)
    {
        StartCoroutine(Cross(p, seconds, onDone));
    }

    IEnumerator Cross(float p, float seconds, Action onDone)
    {
        float from = progress;
        for (float time = 0; time < seconds; time += Time.deltaTime)
        {
            SetProgress(Mathf.Lerp(from, p, time / seconds));
            yield return null;
        }
        SetProgress(p);
        onDone?.Invoke();
    }
}
