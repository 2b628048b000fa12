/*
 * Singleton lookup of head sprites by index; an index at or past the end of the array returns
 * null.
 */
using UnityEngine;

public class IconManager : MonoBehaviour
{
    public static IconManager inst;
    public Sprite[] girlHeads;

    private void Awake()
    {
        inst = this;
    }

    public Sprite GetHead(int index)
    {
        if(girlHeads.Length > index)
        {
            return girlHeads[index];
        }
        else
        {
            return null;
        }
    }
}
