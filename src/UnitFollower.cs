/*
 * Copies a share of followTarget's movement since Start onto this object, on the chosen axes only.
 * Each frame the target's offset from its start position is scaled by percent and added to this
 * object's start position. For example, a target moved 4 along x with percent 0.5 moves this
 * object 2.
 */
using UnityEngine;

public class UnitFollower : MonoBehaviour
{
    public Transform followTarget;
    public bool x = true;
    public bool y;
    public bool z;
    
    [Range(0,1)]
    public float percent = 1;

    public bool isClampPos;
    public Vector3 minRange;
    public Vector3 maxRange;
    
    private Vector3 targetOriginalPos;
    private Vector3 originalPos;

    void Start()
    {
        targetOriginalPos = followTarget.transform.position;
        originalPos = transform.position;
    }

    void Update()
    {
        Vector3 deltaPos = followTarget.position - targetOriginalPos;
        Vector3 pos = originalPos + deltaPos * percent;
        if (isClampPos)
        {
            // Clamping happens before axis selection, per axis, between minRange and maxRange.
            pos = new Vector3(Mathf.Clamp(pos.x, minRange.x, maxRange.x), Mathf.Clamp(pos.y, minRange.y, maxRange.y), Mathf.Clamp(pos.z, minRange.z, maxRange.z));
        }
        // Axes left false keep this object's current coordinate.
        transform.position = new Vector3(x ? pos.x : transform.position.x, y ? pos.y : transform.position.y, z ? pos.z : transform.position.z);
    }
}
