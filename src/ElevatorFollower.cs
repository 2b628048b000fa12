/*
 * Moves this object's height with the scroll view: a position of 1 gives maxHeight, 0 gives
 * minHeight, and 0.5 gives the midpoint between them.
 */
using UnityEngine;
using UnityEngine.UI;

public class ElevatorFollower : MonoBehaviour
{
    public ScrollRect scrollor;
    public float minHeight;
    public float maxHeight = 40000;

    // Update is called once per frame
    void Update()
    {
        transform.position = new Vector3(transform.position.x, Mathf.Lerp(minHeight, maxHeight, scrollor.verticalNormalizedPosition), transform.position.z);
    }
}
