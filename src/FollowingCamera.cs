/*
 * Keeps a single camera trailing one target on the axes chosen in the Inspector, and eases its
 * orthographic size toward a requested zoom over twenty frames. Other code reads its 2D view
 * rectangles. camBound must be refreshed with OrthographicBounds before IsInsideOfCamera2D(pos)
 * uses it, while the two LOD checks rebuild their bounds on every call. ZoomOut and ResetSize only
 * set the target size, and Update does the stepping.
 */
using UnityEngine;

public class FollowingCamera : MonoBehaviour {
    /// <summary>
    /// Set by the first Awake to run; any later copy destroys its GameObject.
    /// </summary>
    public static FollowingCamera instance = null;

	public GameObject player;		//Public variable to store a reference to the player game object

    private Transform target;
    private WaitForEndOfFrame wfef;

    private float targetSize;
    /// <summary>
    /// The zoom increment per frame. It is recomputed whenever TargetSize is set, so every zoom
    /// change takes the same number of frames however far it goes.
    /// </summary>
    float step;

    private float TargetSize {
        get { return targetSize; }
        set {
            targetSize = value;
            // Example: a current size of 10 and a target of 15 give a step of 0.25, so MoveTowards
            // in Update reaches 15 after 20 frames.
            step = Mathf.Abs((cam.orthographicSize - targetSize) / 20);
        }
    }

    public Vector3 offset;         //Public variable to store the offset distance between the player and camera
    public bool follow_x;
    public bool follow_y;
    public bool follow_z;

    Camera cam;
    [HideInInspector]
    public Bounds camBound;
    [HideInInspector]
    public Bounds lodBound;
    [HideInInspector]
    public Bounds lod0Bound;

    private void Awake() {
        if (instance == null) {
            instance = this;
        } else {
            Destroy(gameObject);
        }
        cam = GetComponent<Camera>();
    }

    // Use this for initialization
    void Start() {
        target = player.transform;
        wfef = new WaitForEndOfFrame();
        TargetSize = Values.Instance.InitialCameraSize;
    }

    void Update() {
        if (target != null) {
            // An axis whose follow flag is off keeps the camera's own coordinate, so a fixed z
            // depth is preserved.
            if (target.position + offset != transform.position) {        //If the player has moved since the last Update...
                Vector3 newPos = transform.position;
                if (follow_x) {
                    newPos.x = target.position.x + offset.x;
                }
                if (follow_y) {
                    newPos.y = target.position.y + offset.y;
                }
                if (follow_z) {
                    newPos.z = target.position.z + offset.z;
                }
                transform.position = newPos;
            }
            // Zooming runs only while a target exists.
            if (cam.orthographicSize != TargetSize) {
                cam.orthographicSize = Mathf.MoveTowards(cam.orthographicSize, TargetSize, step);
            }
        }
    }

    public Vector3 GetPositionAt2D() {
        Vector3 pos = transform.position;
        pos.z = 0;
        return pos;
    }

    public void OrthographicBounds() {
        float screenAspect = (float)Screen.width / (float)Screen.height;
        float cameraHeight = cam.orthographicSize * 2f;
        camBound = new Bounds(cam.transform.position, new Vector3(cameraHeight * screenAspect, cameraHeight, 0));
    }

    /// <summary>
    /// Uses camBound as last computed by OrthographicBounds, which is not refreshed here. The z
    /// coordinate is ignored.
    /// </summary>
    public bool IsInsideOfCamera2D(Vector3 pos) {
        return !(pos.x > camBound.max.x || pos.x < camBound.min.x
            || pos.y > camBound.max.y || pos.y < camBound.min.y);
    }

    public bool IsInsideOfCamera2D(Vector3 pos, Vector3 camPos) {
        float screenAspect = (float)Screen.width / (float)Screen.height;
        // Builds a box around camPos that is 1.5 times the visible height and width. For example,
        // size 5 at 16:9 gives 15 by about 26.7 units.
        float cameraHeight = cam.orthographicSize * 3f;
        Bounds camB = new Bounds(camPos, new Vector3(cameraHeight * screenAspect, cameraHeight, 0));
        return !(pos.x > camB.max.x || pos.x < camB.min.x
            || pos.y > camB.max.y || pos.y < camB.min.y);
    }

    public void OrthographicBoundsLOD() {
        float screenAspect = (float)Screen.width / (float)Screen.height;
        // The LOD box is the visible view scaled by LodDistance on both axes.
        float cameraHeight = cam.orthographicSize * 2f * Values.Instance.LodDistance;
        lodBound = new Bounds(cam.transform.position, new Vector3(cameraHeight * screenAspect, cameraHeight, 0));
    }

    public bool IsInsideOfLOD(Vector3 pos) {
        OrthographicBoundsLOD();
        return !(pos.x > lodBound.max.x || pos.x < lodBound.min.x
            || pos.y > lodBound.max.y || pos.y < lodBound.min.y);
    }

    public void OrthographicBoundsLOD0() {
        float screenAspect = (float)Screen.width / (float)Screen.height;
        float cameraHeight = cam.orthographicSize * 2f;
        lod0Bound = new Bounds(cam.transform.position, new Vector3(cameraHeight * screenAspect, cameraHeight, 0));
    }

    public bool IsInsideOfLOD0(Vector3 pos) {
        OrthographicBoundsLOD0();
        return !(pos.x > lod0Bound.max.x || pos.x < lod0Bound.min.x
            || pos.y > lod0Bound.max.y || pos.y < lod0Bound.min.y);
    }

    public void SetTarget(GameObject player) {
        target = player.transform;
        this.player = player;
    }

    /// <summary>
    /// Example: with an initial size of 10 and a zoom factor of 2, level 3 targets size 16, and the
    /// camera eases there in Update.
    /// </summary>
    public void ZoomOut(int level) {
        TargetSize = Values.Instance.InitialCameraSize + level * Values.Instance.CameraZoomFactor;
    }

    public void ResetSize() {
        TargetSize = Values.Instance.InitialCameraSize;
    }
}
