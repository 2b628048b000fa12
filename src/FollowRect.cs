/*
 * Keeps a UI rect over a world object each frame while target is set. The target is projected to
 * screen space, then into range's local space, and offset is added.
 */
using UnityEngine;

public class FollowRect : MonoBehaviour
{
    public Transform target;
    public RectTransform range;
    public RectTransform rect;
    Camera cam;
    public Vector2 offset;
    public bool isCameraUi;

    private void Start()
    {
        cam = Camera.main;
    }

    void Follow()
    {
        Vector2 pos = RectTransformUtility.WorldToScreenPoint(cam, target.transform.position);
        Vector2 vector;
        // The camera is passed only with isCameraUi; overlay canvases take null here.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(range, pos, isCameraUi ? cam : null, out vector);
        rect.anchoredPosition = vector + offset;
    }

    // Update is called once per frame
    void Update()
    {
        if (target != null)
        {
            Follow();
        }
    }
}
