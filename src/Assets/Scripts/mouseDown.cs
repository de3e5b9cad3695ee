/*
 * Routes screen touches to one focused object at a time. Each frame every touch is raycast from
 * this camera. A Began touch that hits a Button or a guiLayer object takes focus, and only that
 * finger is followed afterwards. Messages such as OnFingerDown, OnFingerDrag, OnFingerStay,
 * OnFingerOut, OnFingerUp and OnFingerUpButOut go to the focus, which needs no receiver.
 */
using UnityEngine;

[System.Serializable]
public class MyTouch {
	public int fingerId;
    public TouchPhase phase;
    public Vector2 position;
    public MyTouch(Touch touch) {
        fingerId = touch.fingerId;
        phase = touch.phase;
        position = touch.position;
    }
    public MyTouch() {}
}
[System.Serializable]
public class mouseDown : MonoBehaviour {

	public int guiLayer = 8;
	public GameObject focus;
	/// <summary>
	/// -1 while no finger holds focus.
	/// </summary>
	public int focusFinger = -1;
	/// <summary>
	/// Whether the focus finger is currently over the focused object.
	/// </summary>
	public bool focusFingerIn = false;
	public MyTouch mouseTouch;
	public LayerMask layerMask = -1;
    public Rect inputZone;
    public bool enableTouchRegionHack = false;
	public Camera _camera;
	public Vector2 lastTouchPos;
	public int touchRegionFactor;

	public virtual void FocusUp(Vector2 touchPos) {
        focus.SendMessage("OnFingerUp", touchPos, SendMessageOptions.DontRequireReceiver);
    }
	public virtual void FocusDown(Vector2 touchPos) {
        focus.SendMessage("OnFingerDown", touchPos, SendMessageOptions.DontRequireReceiver);
    }
	public virtual void FocusOut(Vector2 touchPos) {
        focus.SendMessage("OnFingerOut", touchPos, SendMessageOptions.DontRequireReceiver);
    }
	public virtual void FocusUpButOut(Vector2 touchPos) {
        focus.SendMessage("OnFingerUpButOut", touchPos, SendMessageOptions.DontRequireReceiver);
    }
	public virtual void FocusDrag(Vector2 touchPos) {
        focus.SendMessage("OnFingerDrag", touchPos, SendMessageOptions.DontRequireReceiver);
    }
	public virtual void FocusStationary(Vector2 touchPos) {
        focus.SendMessage("OnFingerStay", touchPos, SendMessageOptions.DontRequireReceiver); 
    }
	public virtual void Start () {
		_camera = camera;
        mouseTouch = new MyTouch();
		mouseTouch.fingerId = 9999;
	}
	public virtual void Update() {
        var touches = new MyTouch[Input.touchCount];
        for (int i = 0; i < Input.touchCount; ++i) {
            touches[i] = new MyTouch(Input.GetTouch(i));
        }
        for (int i = 0; i < touches.Length; ++i) {
            var touch = touches[i];
            // While an object holds focus, every other finger is ignored.
            if (focus && touch.fingerId != focusFinger) {
                continue;
            }
            if (enableTouchRegionHack) {
                // Only touches in the top 1/touchRegionFactor of the camera rect pass; e.g. with
                // height 960, yMax 960 and factor 4, touches below y 720 are skipped.
                if (touch.position.y < _camera.pixelRect.yMax - _camera.pixelHeight/touchRegionFactor) {
                    continue;
                }
            }
            lastTouchPos = touch.position;
            var hit = new RaycastHit();
            var ray = camera.ScreenPointToRay(touch.position);
            var hasHit = Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask);
            if (hasHit) {
                // A hit counts only if it is the focused object (when one is held) and carries a
                // Button or sits on guiLayer.
                if (focus && hit.transform.gameObject != focus) { hasHit = false; }
                if (!hit.transform.gameObject.GetComponent(typeof(Button)) && 
                    hit.transform.gameObject.layer != guiLayer) {
                    hasHit = false;
                }
            }
            if (touch.phase == TouchPhase.Began) {
                if (hasHit) {
                    focus = hit.transform.gameObject;
                    focusFinger = touch.fingerId;
                    focusFingerIn = true;
                    FocusDown(touch.position);
                }
            }
            // Focus may have just been taken by a Began touch above.
            if (!focus) { continue; }
            if (touch.fingerId != focusFinger) { continue; }
            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
                // OnFingerUp is sent only for a release over the object; a cancel or a release
                // elsewhere sends OnFingerOut if the finger was still inside, then
                // OnFingerUpButOut.
                if (hasHit && touch.phase == TouchPhase.Ended) {
                    FocusUp(touch.position);
                } else {
                    if (focusFingerIn) { FocusOut(touch.position); }
                    FocusUpButOut(touch.position);
                }
                // Clearing focus lets the next Began touch claim a new target.
                focus = null;
                focusFinger = -1;
                focusFingerIn = false;
            } else if (touch.phase == TouchPhase.Moved) {
                if (hasHit) {
                    // Moving back over the object sends OnFingerDown again.
                    if (!focusFingerIn) {
                        focusFingerIn = true;
                        FocusDown(touch.position);
                    }
                } else {
                    if (focusFingerIn) {
                        focusFingerIn = false;
                        FocusOut(touch.position);
                    }
                }
                // Drag is reported on every move, whether the finger is inside or outside.
                FocusDrag(touch.position);
            } else if (touch.phase == TouchPhase.Stationary) {
                FocusStationary(touch.position);
            }

        }
    }
}
