/*
 * Drives the main camera in two phases. It first orbits a course target to preview the hole, then,
 * after input once a ball is chosen, it trails the ball from behind. In play, horizontal swipes
 * yaw a shared cameraTarget whose forward direction aims GolfBall's shots. The camera sits
 * cameraOffset.x behind the target at ball height plus cameraOffset.y. Objects between the camera
 * and the ball are faded through Transparent.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraControl : MonoBehaviour
{
    public Material transparentMaterial;
    public Transform ball;
    public Vector2 cameraOffset;
    public float mouseSensitivity;

    /// <summary>
    /// Created lazily so that GameManager.Start can set its rotation through SetStartRotation even
    /// before this component's Start has run. GolfBall launches along its forward vector.
    /// </summary>
    [HideInInspector] public Transform cameraTarget;

    private float input; //input user

    private bool showCourse; //at the start of the level, show the course and then switch to user view

    private Transform course; //for the initial display at the start of the level

    public float distanceCourse = 10.0f;
    public float heightCourse = 5.0f;
    public float heightDampingCourse = 2.0f;
    public float rotationDampingCourse = 3.0f;
    public float rotationSpeedCourse;

    RectTransform[] swipeDeadzones;
    private Vector2 lastPosition;
    public float minSwipeDistX;
    public float swipeSensitivity;

    void Start()
    {
        transparentMaterial = Resources.Load("transparentMaterial") as Material;
        SetCameraTarget();
        showCourse = true;
        // Relies on Courses.LoadCourse having set activeCourse. If the course has no child named
        // CameraTargetCourse, one is made at the course root.
        course = GameManager.instance.courses.courses[GameManager.instance.courses.activeCourse].course.Find("CameraTargetCourse");
        if (course == null)
        {
            course = new GameObject("CameraTargetCourse").transform;
            course.parent = GameManager.instance.courses.courses[GameManager.instance.courses.activeCourse].course;
            course.position = GameManager.instance.courses.courses[GameManager.instance.courses.activeCourse].course.position;
        }

        // Snaps to the preview pose at once, so the orbit does not begin from the camera's scene
        // placement.
        LookAtTransform(course);

    }

    void SetCameraTarget()
    {
        if (cameraTarget == null)
            cameraTarget = new GameObject("CameraTarget").transform;
    }
    public void CreateIndicator(bool b)
    {
        if (b)
        {
            cameraTarget.gameObject.AddComponent<Indicator>();
        }
    }

    public void SetStartRotation(Quaternion rot)
    {
        SetCameraTarget();
        cameraTarget.rotation = rot;
    }

    public void SetSwipeDeadzones(RectTransform[] sD)
    {
        swipeDeadzones = sD;
    }

    void LateUpdate()
    {
        if (showCourse)
        {

            // Spins the course target itself at rotationSpeedCourse degrees per second. The camera
            // follows through damped angle and height, staying distanceCourse away horizontally.
            course.Rotate(Vector3.up * Time.deltaTime * rotationSpeedCourse);

            float wantedRotationAngle = course.eulerAngles.y;
            float wantedHeight = course.position.y + heightCourse;

            float currentRotationAngle = transform.eulerAngles.y;
            float currentHeight = transform.position.y;

            currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDampingCourse * Time.deltaTime);
            currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDampingCourse * Time.deltaTime);

            Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
            Vector3 wantedPosition = course.position - currentRotation * Vector3.forward * distanceCourse;

            wantedPosition.y = currentHeight;

            transform.position = wantedPosition;
            transform.LookAt(course);

            // Preview ends only after a ball is selected. Setup shows the power bar and shoot
            // button, and the touch position is stored so that the first swipe delta starts from
            // here.
            if ((Input.anyKey) && GameManager.instance.selectedBall)
            {
                showCourse = false;
                GameManager.instance.ball.GetComponent<GolfBall>().Setup();
                if (Input.touches.Length >= 1)
                {
                    lastPosition = Input.touches[0].position;
                }
            }
        }
        else if (GameManager.instance.playing)
        {
            input = SwipeInput();

            cameraTarget.position = ball.position;
            cameraTarget.Rotate(0f, input, 0f, Space.World);
            Quaternion currentRotation = Quaternion.Euler(0, cameraTarget.eulerAngles.y, 0);

            transform.position = cameraTarget.position;
            transform.position -= (currentRotation * Vector3.forward) * cameraOffset.x;
            transform.position = new Vector3(transform.position.x, ball.position.y + cameraOffset.y, transform.position.z);
            transform.LookAt(cameraTarget);

            // No fading is done within 0.5 units of the hole. The ray runs cameraOffset.x units
            // toward the target, so it hits only things between the camera and the ball.
            if (transparentMaterial != null && Vector3.Distance(GameManager.instance.hole.transform.position, cameraTarget.position) > 0.5f)
            {
                RaycastHit[] hits = Physics.RaycastAll(transform.position, transform.forward, cameraOffset.x);
                foreach (RaycastHit hit in hits)
                {
                    if (hit.transform.gameObject.GetComponent<NeverTransparent>() == null)
                    {
                        Transparent t = hit.transform.gameObject.GetComponent<Transparent>();
                        if (t == null)
                        {
                            // A new fade starts at timer 0.1. Each further frame of blocking adds
                            // 2×deltaTime, which nets +deltaTime against Transparent's own decay,
                            // so the object turns see-through after about 0.2 s of continuous
                            // blocking.
                            hit.transform.gameObject.AddComponent<Transparent>().Setup(0.1f, transparentMaterial);
                        }
                        else
                        {
                            t.IncreaseTimer(Time.deltaTime * 2f);
                        }
                    }
                }
            }
        }
    }

    void LookAtTransform(Transform t)
    {
        float wantedRotationAngle = t.eulerAngles.y;
        float wantedHeight = t.position.y + heightCourse;

        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;

        // 9999 × deltaTime reaches Lerp's clamp of 1 for any frame longer than about 0.1 ms, so
        // this jumps straight to the wanted pose.
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, 9999 * Time.deltaTime);
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, 9999 * Time.deltaTime);

        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
        Vector3 wantedPosition = t.position - currentRotation * Vector3.forward * distanceCourse;
        wantedPosition.y = currentHeight;

        transform.position = wantedPosition;
        transform.LookAt(t);
    }

    /// <summary>
    /// Returns this frame's yaw in degrees. swipeDeadzones must already be set through
    /// SetSwipeDeadzones, because its Length is read.
    /// </summary>
    float SwipeInput()
    {
        if (Input.touchCount == 0)
            return 0;
        Touch touch = Input.touches[0];

        //if the user is swiping on a ui element, cancel
        for (int i = 0; i < swipeDeadzones.Length; i++)
        {
            if (RectTransformUtility.RectangleContainsScreenPoint(swipeDeadzones[i], touch.position))
                return 0;
        }

        if (touch.phase == TouchPhase.Began)
        {
            lastPosition = touch.position;
            return 0;
        }
        float changeX = touch.position.x - lastPosition.x;
        lastPosition = touch.position;

        // Moves under minSwipeDistX pixels per frame are dropped. For example, a 20-pixel move
        // with sensitivity 5 at 0.02 s gives 2 degrees.
        if (Mathf.Abs(changeX) > minSwipeDistX)
        {
            return changeX * Time.deltaTime * swipeSensitivity;
        }
        else
        {
            return 0;
        }
    }

}
