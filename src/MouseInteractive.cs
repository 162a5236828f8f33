using UnityEngine;

public class MouseInteractive : MonoBehaviour
{
    protected Rect rectGlobal = new Rect(); // 물체의 영역
    private static bool calcMousePos = true; // 마우스 좌표계 객체를 만들었는지 체크한다.
    protected static Vector2 mousePos = new Vector2(float.MaxValue, float.MaxValue); // 마우스 위치를 ex2D.Camera 좌표계로 표시한다.
    /// <summary>
    /// These are shared by all instances. Within a frame, each slot holds the object with the
    /// smallest z among the candidates, which is treated as closest to the camera.
    /// </summary>
    private static MouseInteractive mouseClickObj = null, mouseInObj = null, mouseDownObj = null; // 마우스로 좌표계를 찍을 때 카메라에 가장 가까운 객체
    protected bool isInside = false; // 마우스가 물체 위에 있는지 체크
    protected exSprite sp; // 해당 물체의 exSprite 객체
    protected BoxCollider boxCollider;
    static private Camera cam;
    private Vector3 pos;
    private bool isDownInside = false; // 마우스 버튼을 아래로 내릴 때 마우스 위치가 안에 있는가?
    private bool isInsideNew = false;
    protected Transform _transform = null;

    // 해당 객체위에서 마우스 버튼을 놓으면 실행된다.
    public event System.EventHandler onClick;

    // 마우스 포인터가 해당 객체 위에 있으면 실행된다.
    public event System.EventHandler onMouseIn;

    // 마우스 포인터가 해당 객체 밖에 있으면 실행된다.
    public event System.EventHandler onMouseOut;

    // 해당 객체의 위에서 마우스 버튼을 아래로 내리면 실행된다.
    public event System.EventHandler onMouseDown;

    // 해당 객체의 위에서 마우스 버튼을 위로 올리면 실행된다.
    public event System.EventHandler onMouseUp;

    protected virtual void Start()
    {
        _transform = transform;
        sp = GetComponent<exSprite>();
        boxCollider = GetComponent<BoxCollider>();
        if (cam == null)
        {
            cam = Camera.main;
        }
    }

    protected virtual void Update()
    {
        // The camera is cached once for all instances. Without one, no input is processed.
        if (cam == null) return;

        pos = _transform.position;
        if (boxCollider != null)
        {
            // The collider center and size are treated as world offsets from the position, so
            // scale and rotation are ignored.
            rectGlobal.x = pos.x + boxCollider.center.x - boxCollider.size.x / 2;
            rectGlobal.y = pos.y + boxCollider.center.y - boxCollider.size.y / 2;
            rectGlobal.width = boxCollider.size.x;
            rectGlobal.height = boxCollider.size.y;
        }
        else
        {
            // 물체의 영역을 알아낸다.
            rectGlobal.x = pos.x + sp.boundingRect.x;
            rectGlobal.y = pos.y + sp.boundingRect.y;
            rectGlobal.width = sp.boundingRect.width;
            rectGlobal.height = sp.boundingRect.height;
        }

        // The first instance to update in a frame reads the mouse once and clears the winners.
        // LateUpdate re-arms this after the updates, so every object tests the same point.
        if (calcMousePos) {
            calcMousePos = false;
            mousePos = (Vector2)cam.ScreenToWorldPoint(Input.mousePosition);
            mouseClickObj = mouseInObj = mouseDownObj = null;
        }

        // 새 마우스위치가 물체 영역 안에 있는가?
        isInsideNew = rectGlobal.Contains(mousePos);

        // 마우스를 눌렀다가 떴을 때 기존과 새 마우스위치가 전부 물체 영역 안에 있으면,
        if (isInsideNew && isDownInside && Input.GetMouseButtonUp(0))
        {
            // mouseClickObj가 null 이거나
            // 현재 객체의 카메라와의 거리가 현재 mouseClickObj 의 거리보다 카메라에 더 가까우면 mouseClickObj에 대입
            if (mouseClickObj == null || pos.z < mouseClickObj.pos.z)
            {
                mouseClickObj = this;
            }
        }

        // 전에는 Ray 가 안에 없었지만 지금 들어왔다면, 물체가 보여지는 순간,
        if (!this.isInside && isInsideNew)
        {
            // mouseInObj가 null이거나, 현재 객체의 카메라와의 거리가 mouseInObj의 거리보다 카메라에 더 가까우면 mouseInObj에 대입
            if (mouseInObj == null || pos.z < mouseInObj.pos.z)
            {
                mouseInObj = this;
            }
        }

        // 전에는 Ray가 안에 있었지만 지금은 안에 아닐 때,
        if (this.isInside && !isInsideNew)
        {
            if (onMouseOut != null)
            {
                onMouseOut(this, System.EventArgs.Empty);
            }
        }

        // 마우스를 눌렀을 때, 마우스 커서 위치가 물체 영역 안에 있으면,
        if (isInsideNew && Input.GetMouseButtonDown(0))
        {
            // mouseDownObj가 null 이거나, 현재 객체의 카메라와의 거리가 mouseDownObj 의 거리보다 카메라로부터 가까우면 mouseDownObj에 대입
            if (mouseDownObj == null || pos.z < mouseDownObj.pos.z)
            {
                mouseDownObj = this;
            }
        }

        // 마우스 커서 위치가 물체 영역 안에 있을 때 마우스를 올리면,
        if (isInsideNew && Input.GetMouseButtonUp(0))
        {
            if (onMouseUp != null)
            {
                onMouseUp(this, System.EventArgs.Empty);
            }
        }

        // Leaving the area cancels the pending press, so dragging out and back in gives no click.
        if (Input.GetMouseButtonUp(0) || !isInsideNew)
        {
            isDownInside = false;
        }

        // 화면 상에 물체가 보여지는지 체크를 위해 새 Ray (변수) 를 원래의 Ray (변수) 에 대입
        isInside = isInsideNew;
    }

    /// <summary>
    /// This runs after all Update calls, so the events fire only on the single closest winner for
    /// each kind. onMouseOut and onMouseUp fire in Update on every object that qualifies.
    /// </summary>
    void LateUpdate()
    {
        calcMousePos = true;
        if (mouseClickObj == this && onClick != null)
        {
            onClick(this, System.EventArgs.Empty);
        }
        if (mouseInObj == this && onMouseIn != null)
        {
            onMouseIn(this, System.EventArgs.Empty);
        }
        if (mouseDownObj == this)
        {
            isDownInside = true;
            if (onMouseDown != null)
            {
                onMouseDown(this, System.EventArgs.Empty);
            }
        }
    }
}
