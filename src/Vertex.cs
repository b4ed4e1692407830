/*
 * Handles one touch point for shape drawing: a press on it starts a shape at mVertexPos. After
 * onDrawContinue, Update polls each frame and reports this vertex to VertexConnector once the
 * pointer is inside it. A touch counts only while the left mouse button is held and the pointer
 * lies within the distance from this point's centre to rightBorderPos. Both paths stop when
 * LevelManager blocks the draw area or RingMngr's dark area is shown. mIsSelected is only stored
 * and returned for other code.
 */
using UnityEngine;
using UnityEngine.UI;

public class Vertex : MonoBehaviour {

    private Image mImage;
    /// <summary>
    /// Index of this point, passed to VertexConnector when a draw starts or reaches it.
    /// </summary>
    public int mVertexPos;
    private bool mIsSelected = false;

    /// <summary>
    /// Set by onDrawContinue and cleared either by cancelEnterEvent or by checkDrag once a valid
    /// touch is seen.
    /// </summary>
    private bool mEnterEventActivated = false;
    private Vector3 mTouchPos;
    private RectTransform mRectTrans;
    /// <summary>
    /// Its distance from this point's centre sets the touch radius used by isValidTouch.
    /// </summary>
    public RectTransform rightBorderPos;
    public Canvas canvas;
    void Awake()
    {
        mImage = GetComponent<Image>();
        mRectTrans = GetComponent<RectTransform>();
    }

    void Update()
    {
        if (mEnterEventActivated)
        {
            checkDrag();
        }
    }

    public void onStartDraw()
    {
        // The guards run in order: touch inside the circle, draw area not blocked, dark area not
        // shown. Only then do the tutorial check and the draw start.
        // Invalid touch
        if (!isValidTouch()) return;
        if (LevelManager.Ins.blockDrawArea)
            return;
        if (RingMngr.Ins.darkArea.activeInHierarchy)
            return;
        TutorialManager.Ins.checkTutoEnd();
        VertexConnector.Ins.startShapeDraw(mVertexPos);
    }

    public void onDrawContinue()
    {
        mEnterEventActivated = true;
    }

    public void checkDrag()
    {
        // Invalid touch
        if (!isValidTouch()) return;
        // The flag is cleared only after the touch lands inside the radius, so polling continues
        // until then. Once cleared, the vertex is reported at most once per onDrawContinue.
        mEnterEventActivated = false;
        if (LevelManager.Ins.blockDrawArea)
            return;  
        // A vertex is only added while VertexConnector reports a drag in progress.
        if (!VertexConnector.Ins.isDragging)
            return;
        if (RingMngr.Ins.darkArea.activeInHierarchy)
            return;
        VertexConnector.Ins.onVertexTouch(mVertexPos);
    }

    public void cancelEnterEvent()
    {
        mEnterEventActivated = false;
    }

    public void setSelected(bool _sel)
    {
        mIsSelected = _sel;
    }

    public bool isSelected()
    {
        return mIsSelected;
    }
    /// <summary>
    /// Builds a Rect whose origin is the first corner GetWorldCorners returns and whose size is the
    /// rect size multiplied by scale.
    /// </summary>
    public static Rect GetWorldRect(RectTransform rt, Vector2 scale)
    {
        // Convert the rectangle to world corners
        Vector3[] corners = new Vector3[4];
        rt.GetWorldCorners(corners);
        Vector3 topLeft = corners[0];
        Vector3 topRight = corners[1];
        Vector3 bottomRight = corners[2];
        Vector3 bottomLeft = corners[3];
        // Rescale the size appropriately based on the current Canvas scale
        Vector2 scaledSize = new Vector2(scale.x * rt.rect.size.x, scale.y * rt.rect.size.y);

        return new Rect(topLeft, scaledSize);
    }
    public bool isValidTouch()
    {
        // Touched precisely!

        if (Input.GetMouseButton(0))
        {
            mTouchPos = Input.mousePosition;
            Vector3 worldPosition;
            Camera cam;
            // A screen-space overlay canvas needs a null camera for the conversion; camera-space
            // and world-space canvases use the canvas's worldCamera.
            switch (canvas.renderMode)
            {
                case RenderMode.ScreenSpaceOverlay:
                    cam=null;
                    break;
                case RenderMode.ScreenSpaceCamera:
                case RenderMode.WorldSpace:
                    cam = canvas.worldCamera;
                    break;
                default:
                    cam = null;
                    break;
            }
            RectTransformUtility.ScreenPointToWorldPointInRectangle(mRectTrans, Input.mousePosition, cam, out worldPosition);
            // Distances are taken in x and y only. With the centre at (0,0) and the border at
            // (1,0), a touch at (0.8,0.5) is about 0.94 away and counts, while (1,0.5) is about
            // 1.12 away and does not.
            float dist = Vector2.Distance(mRectTrans.transform.position,worldPosition);
            
            float diff = Vector2.Distance(mRectTrans.transform.position, rightBorderPos.transform.position);
            // A touch exactly on the radius still counts, because only a strictly greater distance
            // is rejected.
            if (dist > diff) {
                return false;
            }
            return true;
        }
        
        // With the button not held there is no touch, so every guard that calls this method stops.
        return false;
    }

    public void isValidTest()
    {
        mImage = GetComponent<Image>();
        mRectTrans = GetComponent<RectTransform>();
        mTouchPos = new Vector3(1, 1, 1);

        Vector3 worldPosition;
        Camera cam;
        switch (canvas.renderMode)
        {
            case RenderMode.ScreenSpaceOverlay:
                cam = null;
                break;
            case RenderMode.ScreenSpaceCamera:
            case RenderMode.WorldSpace:
                cam = canvas.worldCamera;
                break;
            default:
                cam = null;
                break;
        }
        RectTransformUtility.ScreenPointToWorldPointInRectangle(mRectTrans, mTouchPos, cam, out worldPosition);
        float dist = Vector2.Distance(mRectTrans.transform.position, worldPosition);

        float diff = Vector2.Distance(mRectTrans.transform.position, rightBorderPos.transform.position);
    }
}
