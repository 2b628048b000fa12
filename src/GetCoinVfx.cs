using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The coin or star effect: it shows the amount, flies from where it starts to its target, hides,
/// then calls back.
/// </summary>
public class GetCoinVfx : MonoBehaviour
{
    public Transform target;
    public Text num;
    public float duration = 0.8f;

    public void Play(int num, Vector3 position, Action onEnd)
    {
        // A flight still running ends first, so its callback is not lost.
        transform.DOKill(true);
        gameObject.SetActive(true);
        transform.position = position;
        this.num.text = "+" + num;
        transform.DOMove(target.position, duration).OnComplete(() =>
        {
            gameObject.SetActive(false);
            onEnd?.Invoke();
        });
    }
}
