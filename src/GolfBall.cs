/*
 * Runs a shot from input to rest. The first press starts a meter that swings force between 0 and
 * maxForce, and the second press launches the ball along the camera target's forward direction.
 * FixedUpdate waits for the ball to stop, then freezes it and asks Hole and GameManager for a win
 * or a loss. Hitting an object tagged ResetBall returns the ball to where the shot began.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GolfBall : MonoBehaviour
{
    private Rigidbody m_rigidbody;
    private CameraControl cam;
    private GameManager game;
    public float maxForce;
    public float forceIncreaseSpeed;
    [HideInInspector] public bool rolling;
    bool forceMeter, resetting, shootButton, input;
    float force;
    public float resetDelay;
    float stopTimer;
    Vector3 lastPosition;

    UIElements ui;

    public GameObject[] balls;
    public float explosionForce;
    bool canExplode;
    bool explodingBall;
    public Material indicatorMaterial;
    public GameObject testPrefab;
    float oldMagnitude;
    public float crashThreshold;

    public void Setup()
    {
        ui.powerbar.gameObject.SetActive(true);
        ui.powerbarBG.gameObject.SetActive(true);
        ui.shootButton.gameObject.SetActive(true);
    }

    // Use this for initialization
    void Start()
    {
        m_rigidbody = GetComponent<Rigidbody>();
        cam = Camera.main.gameObject.GetComponent<CameraControl>();
        game = GameManager.instance;
        ui = UIElements.instance;
        ui.powerbar.gameObject.SetActive(false);
        ui.powerbarBG.gameObject.SetActive(false);
        ui.shootButton.gameObject.SetActive(false);

        ui.shootButton.interactable = true;
        Color tmp = ui.powerbar.color;
        tmp.a = 255;

        ui.powerbar.color = tmp;


        foreach (var b in balls)
        {
            b.transform.localPosition = Vector3.zero;
        }
    }

    // Update is called once per frame
    void Update()
    {


        if (game.playing && !resetting)
        {
            // A press counts only while the ball is at rest. shootButton is cleared so that one
            // tap acts once.
            if (input || shootButton)
            {
                if (!rolling)
                {
                    if (!forceMeter)
                    {
                        forceMeter = true;
                        force = 0;
                    }
                    else
                    {
                        StartCoroutine(Shoot());
                    }
                    shootButton = false;
                }
            }

            if (forceMeter)
            {
                force += forceIncreaseSpeed * Time.deltaTime;
                // The force ping-pongs: its speed's sign flips at either end, and the clamp keeps
                // it within 0..maxForce.
                if (force >= maxForce)
                {
                    forceIncreaseSpeed = -forceIncreaseSpeed;
                }
                else if (force <= 0)
                {
                    forceIncreaseSpeed = -forceIncreaseSpeed;
                }
                force = Mathf.Clamp(force, 0, maxForce);
                ui.powerbar.fillAmount = (force / maxForce);
            }
            else
            {
                ui.powerbar.fillAmount = (force / maxForce);
            }
        }
    }

    void FixedUpdate()
    {
        if (rolling)
        {
            // The ball must stay at or below 0.01 speed for half a second in a row. Any faster
            // step resets the count.
            if (m_rigidbody.velocity.magnitude <= 0.01f)
            {
                stopTimer += Time.deltaTime;
                if (stopTimer >= 0.5f)
                {
                    ui.shootButton.interactable = true;
                    Color tmp = ui.powerbar.color;
                    tmp.a = 255;

                    ui.powerbar.color = tmp;
                    rolling = false;
                    force = 0;
                    // Velocity is zeroed before the hole check because Hole.CheckForWin needs
                    // exactly zero speed. The win check runs before CheckForLose, so a ball that
                    // drops on the last shot wins, and Lose then sees playing already false.
                    m_rigidbody.velocity = Vector3.zero;
                    m_rigidbody.constraints = RigidbodyConstraints.FreezeAll;
                    game.hole.CheckForWin(transform);
                    game.CheckForLose();
                }
            }
            else
            {
                stopTimer = 0;
            }
        }
        if (explodingBall && canExplode)
        {
            // oldMagnitude holds the previous step's squared speed. The burst fires once per shot
            // when squared speed falls by more than crashThreshold in one step, e.g. 25 to 4 with
            // threshold 20, and it multiplies the remaining velocity by explosionForce.
            if (oldMagnitude - m_rigidbody.velocity.sqrMagnitude > crashThreshold)
            {
                m_rigidbody.velocity = m_rigidbody.velocity * explosionForce;
                canExplode = false;
                Instantiate(testPrefab, transform.position, Quaternion.identity);
            }
        }
        oldMagnitude = m_rigidbody.velocity.sqrMagnitude;
    }

    public void SelectBall(int i)
    {
        foreach (var b in balls)
        {
            b.SetActive(false);
            b.transform.localPosition = Vector3.zero;
        }
        balls[i].SetActive(true);
        balls[i].GetComponent<BallTraits>().ApplyTrait();

        // Only slot 4 holding a Blue ball enables the burst. Slot 5 gives the camera target an aim
        // line.
        if (i == 4 && balls[i].GetComponent<BallTraits>().ball == BallTraits.Ball.Blue)
        {
            explodingBall = true;
        }


        Camera.main.gameObject.GetComponent<CameraControl>().CreateIndicator(i == 5);
    }

    public void ShootButton()
    {
        shootButton = true;
    }
    IEnumerator Shoot()
    {

        ui.shootButton.interactable = false;
        Color tmp = ui.powerbar.color;
        tmp.a = 0.5f;

        ui.powerbar.color = tmp;
        lastPosition = transform.position;
        m_rigidbody.constraints = RigidbodyConstraints.None;
        //wait one frame to reset constraints
        yield return null;

        game.Shot();
        // The stroke is counted before launch, and speed equals the meter's force at the moment of
        // the second press.
        m_rigidbody.velocity = cam.cameraTarget.forward * force;
        rolling = true;
        forceMeter = false;
        stopTimer = 0;

        if (explodingBall)
        {
            canExplode = true;
        }

    }

    IEnumerator ResetBall()
    {
        // While resetting is set, Update ignores input. rolling stays true, so the frozen ball's
        // zero speed lets FixedUpdate end the shot normally 0.5 s later, and the stroke remains
        // counted.
        resetting = true;
        yield return new WaitForSeconds(resetDelay);
        m_rigidbody.velocity = Vector3.zero;
        m_rigidbody.constraints = RigidbodyConstraints.FreezeAll;
        transform.position = lastPosition;
        resetting = false;
    }

    private void OnCollisionEnter(Collision c)
    {
        if (c.gameObject.tag == "ResetBall")
        {
            StartCoroutine(ResetBall());
        }
    }
}
