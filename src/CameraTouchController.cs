/*
 * Pans and zooms the camera rig from touch, mouse drag and scroll wheel using DOTween moves. Other
 * code starts and ends a drag through OnDragStart and OnDragEnd. While a drag lasts, Update
 * measures the pointer's offset from its start, and MoveView turns that into a clamped x/z target.
 * A two-finger pinch or the scroll wheel goes through ScaleView, which steps along the main
 * camera's forward direction inside scaleHeightRange.
 */
using DG.Tweening;
using UnityEngine;

public class CameraTouchController : MonoBehaviour
{
    //移动系数
    public float dragSpeed = 0.01f;
    /// <summary>
    /// Tween durations are this many frames at the current frame time: at 60 fps, 30 gives 0.5
    /// seconds.
    /// </summary>
    int dragFrame = 30;
    int scaleFrame = 10;
    public float scaleForce = 3f;
    [SerializeField] Vector2 dragXRange = new Vector2(-10f, 10f);
    [SerializeField] Vector2 dragZRange = new Vector2(-50, 0f);
    [SerializeField] Vector2 scaleHeightRange = new Vector2(0f, 10f);
    public static CameraTouchController inst;

    private void Awake()
    {
        inst = this;
    }

    bool isDraging;
    Vector3 startDragMousePos;
    Vector3 startDragCamPos;
    // Update is called once per frame
    void Update()
    {
        //拖拉滑动
        if (isDraging && (Input.touchCount == 1 || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor))
        {
            //目标自己的鼠标位置
            Vector3 deltaMousePos = Input.mousePosition - startDragMousePos;
            MoveView(deltaMousePos);

            if (Input.GetMouseButtonUp(0))
            {
                OnDragEnd();
            }
        }
        //缩放
        else if (!isScaling && Input.touchCount > 1)
        {
            isScaling = true;
            // The pinch's starting finger distance; each later frame scales by the change since the
            // frame before.
            startScaleDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
        }
        else if (isScaling && Input.touchCount > 1)
        {
            // Ratio minus one, so fingers spread to twice the last distance give 1 and pinching
            // to half gives -0.5.
            float scaleDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
            float deltaScale = scaleDistance / startScaleDistance - 1;
            ScaleView(deltaScale);
            startScaleDistance = scaleDistance;
        }
        else
        {
            isScaling = false;
        }

        // Runs every frame after the branches above; a zero scroll delta does nothing because
        // ScaleView ignores zero.
        ScaleView(Input.mouseScrollDelta.y);
    }

    public void MoveView(Vector3 deltaMouse)
    {
        // Screen x maps to world x and screen y to world z: a drag of (100, 50) pixels at 0.01
        // gives (1, 0, 0.5), which is subtracted from the start position.
        Vector3 deltaPos = new Vector3(deltaMouse.x, 0, deltaMouse.y) * dragSpeed;

        //双指滑动后的摄像机坐标
        Vector3 tPos = startDragCamPos - deltaPos;

        //约束范围之后的位置
        MoveToPos(tPos);
    }

    bool isScaling;
    float startScaleDistance;
    public void ScaleView(float deltaScale)
    {
        if (deltaScale != 0)
        {
            //距离是摄像机面向方向（forward）发生变化的距离长度
            float dis = Mathf.Clamp(deltaScale * scaleForce, scaleHeightRange.x - scaleHeightRange.y, scaleHeightRange.y - scaleHeightRange.x);
            //摄像机方向 * y向量变化长度 = 位置变化量
            Vector3 disPos = Camera.main.transform.forward * dis;
            //比较变化前后的y轴，却别相机靠近还是原理一边
            Vector3 tPos = transform.position + disPos;

            // A step that would land at or outside the height range is dropped whole rather than
            // shortened.
            if (tPos.y > scaleHeightRange.x && tPos.y < scaleHeightRange.y)
            {
                transform.DOKill();
                transform.DOMove(new Vector3(tPos.x, Mathf.Clamp(tPos.y, scaleHeightRange.x, scaleHeightRange.y), tPos.z), Time.deltaTime * dragFrame).SetEase(Ease.OutQuad);
            }
        }

    }

    //坐标范围换算成缩放系数
    public float GetViewScale()
    {
        // With range (0, 10), a height of 5 gives 0.5.
        return Mathf.InverseLerp(scaleHeightRange.x, scaleHeightRange.y, transform.position.y);
    }

    public void OnDragStart()
    {
        isDraging = true;
        isScaling = false;
        // Offsets are measured from these fixed start values, so a drag is one move from its start
        // rather than a sum of per-frame steps.
        startDragCamPos = transform.position;
        startDragMousePos = Input.mousePosition;
    }

    public void OnDragEnd()
    {
        isDraging = false;
        startDragCamPos = transform.position;
        startDragMousePos = Vector3.zero;
    }

    public void MoveToPos(Vector3 pos, System.Action onMoveEnd = null)
    {
        Vector3 tPos = new Vector3(Mathf.Clamp(pos.x, dragXRange.x, dragXRange.y), pos.y, Mathf.Clamp(pos.z, dragZRange.x, dragZRange.y));
        // Completing the running tween jumps to its end and runs its OnComplete; this happens on
        // every drag frame.
        transform.DOKill(true);
        //坐标转换
        transform.DOMove(tPos, Time.deltaTime * dragFrame).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            onMoveEnd?.Invoke();
        });
    }

    public void MoveToObj(Transform obj, Vector3 offset = default, System.Action onMoveEnd = null)
    {
        Vector3 pos = new Vector3(obj.position.x, transform.position.y, obj.position.z);
        MoveToPos(pos + offset, onMoveEnd);
    }
}
