/*
 * Moves this object in local space by a fixed step per call, using only the sign of each input
 * axis.
 */
using DG.Tweening;
using UnityEngine;

public class PlayerTranslator : MonoBehaviour
{
    public float speed    = 2;
    /// <summary>
    /// Returns speed, -speed or 0 by sign: 0.3 gives 2 and -5 gives -2.
    /// </summary>
    private float GetSpeed(float x)
    {
        if(x > 0)
        {
            return speed;
        }
        else if(x < 0)
        {
            return -speed;
        }
        else
        {
            return x;
        }
    }

    public void Translate(float x,float y,float z)
    {
        transform.Translate(GetSpeed(x), GetSpeed(y), GetSpeed(z));
    }

    public void Translate(Vector2 dir)
    {
        // Input x drives local x and input y drives local z.
        transform.Translate(GetSpeed(dir.x), 0, GetSpeed(dir.y));
        Debug.Log(GetSpeed(dir.x) + " " + GetSpeed(dir.y));
    }
}
