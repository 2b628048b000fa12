/*
 * Keeps this object at a fixed offset from target, easing there with SmoothDamp when smoothTime is
 * positive and snapping when it is zero or less; with no target it eases back to its Start
 * position, but only when smoothTime is positive.
 */
using DG.Tweening;
using UnityEngine;

public class Beside : MonoBehaviour
{
    public Transform target;
    public Vector3 relativePos = new Vector3(0, 5f, 5f);
    public bool isReferScale;
    Vector3 velocity = Vector3.zero;
    Vector3 originalPos = new Vector3(0, 13f, 3f);
    public float smoothTime = .3f;
    void Start()
    {
        originalPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (target != null)
        {
            Vector3 tPos;

            // With isReferScale the offset grows with the target's y scale: scale 2 turns (0, 5,
            // 5) into (0, 10, 10).
            if (isReferScale)
                tPos = target.transform.position + relativePos * target.transform.localScale.y;
            else
                tPos = target.transform.position + relativePos;

            if (smoothTime > 0)
                transform.position = Vector3.SmoothDamp(transform.position, tPos, ref velocity, smoothTime);
            else
                transform.position = tPos;
        }
        else
        {
            if (smoothTime > 0)
                transform.position = Vector3.SmoothDamp(transform.position, originalPos, ref velocity, smoothTime);
        }

    }
}
