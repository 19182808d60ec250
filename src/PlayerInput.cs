/*
 * Drives a player object from mouse or touch input, but only while a camera ray hits an object
 * named PlayerInputCollision on the placement layer mask. Start computes the movement limits once.
 * Update then gates on input, pause and game-over state, starts a hold-to-rise jump coroutine on a
 * secondary press, and calls Move on a held primary press. Move eases the object toward the
 * pointer along one axis and stores the result in m_movePos, which the Jump coroutine reads on
 * every frame. TransformModelRoot tilts a child model by the pointer offset, within a limit that
 * scales with game speed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerInput : MonoBehaviour
{
    public float m_moveSpeed = 1.0f;
    public float m_middleThreshold = 25.0f;

    public float m_playerDistanceFromCamera = 3.5f;

    public LayerMask m_maskPlaceBuilding;
    public Camera m_camera;

    /// <summary>
    /// Set to true in Awake; every Update returns early while it is false.
    /// </summary>
    bool m_inputActive = false;

    public bool m_moveXAxis;
    public bool m_moveYAxis = true;

    /// <summary>
    /// Filled in by Start; Move clamps both the pointer target and the final position to this
    /// rectangle.
    /// </summary>
    Rect m_screenEdges = new Rect(0, 0, 0, 0);

    public bool m_useStaticConstraints = true;
    public Vector3 m_staticConstraints = Vector3.zero;

    public GameObject m_modelRoot;
    public float m_tiltThreshold = 0.5f;

    /// <summary>
    /// Height that Jump lifts off from and snaps back to when it lands.
    /// </summary>
    float m_groundPosY = 4.205626f;
    public bool m_jumpEnabled;
    bool m_jumped;
    float m_pressedDuration;
    /// <summary>
    /// Seconds a jump keeps rising while the press is held; after this, m_isPressingStill is
    /// cleared and the object falls.
    /// </summary>
    float m_pressedDurationMax = 0.55f;
    float m_jumpSpeed = 5.0f;
    bool m_isPressingStill;
    float m_movePos;
    /// <summary>
    /// False while the Jump coroutine runs, so releasing mid-air cannot clear m_jumped and start a
    /// second jump.
    /// </summary>
    bool m_jumpTransitionFinished = true;

    /// <summary>
    /// Grows only while Move runs, and is reset when the primary button is released.
    /// </summary>
    float m_fingerDownTimer = 0.0f;
    public float m_fingerDownMaxBeforePauseMenu = 10.0f;

    //Start Singleton code
    static public PlayerInput Instance { get; set; }

    public void EnableInput(bool a_input) { m_inputActive = a_input; }
    //End Singleton code

    void Awake()
    {
        // Only the first instance registers; later ones remove just this component and leave their
        // GameObject in place.
        if (Instance != null)
        {
            Destroy(this);
            return;
        }
        Instance = this;

        EnableInput(true);
    }

    void Start()
    {
        if (Instance != this)
            return;

        if (m_camera)
        {
            // Projecting the top-right screen corner at the player's depth gives positive x and y
            // extents, which are mirrored to make a range symmetric about zero; for example (2,
            // 1.2) gives x from -2 to 2 and y from -1.2 to 1.2.
            Vector3 constraints = m_camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, m_playerDistanceFromCamera));
            m_screenEdges.xMin = -constraints.x;
            m_screenEdges.xMax = constraints.x;
            m_screenEdges.yMin = -constraints.y;
            m_screenEdges.yMax = constraints.y;
        }

        // When enabled, this runs after the camera step and replaces its limits.
        if (m_useStaticConstraints)
        {
            m_screenEdges.xMin = -m_staticConstraints.x;
            m_screenEdges.xMax = m_staticConstraints.x;
            m_screenEdges.yMin = -m_staticConstraints.y;
            m_screenEdges.yMax = m_staticConstraints.y;
        }
    }

    void Update()
    {
        if (Instance != this)
            return;

        if (!m_inputActive)
            return;

        //Check the pause menu
        if (PauseMenu.Instance && PauseMenu.Instance.IsPaused())
            return;

        //Check to see if game is over, so that we stop charcter movements
        if (GameState.Instance && GameState.Instance.IsGameOver())
            return;

        if (m_jumpEnabled)
        {
            // A held right mouse button or a second touch counts as the jump press.
            if (Input.GetMouseButton(1) || Input.touchCount > 1)
            {
                RaycastHit a_hit;
                if (Physics.Raycast(m_camera.ScreenPointToRay(Input.mousePosition), out a_hit, Mathf.Infinity, m_maskPlaceBuilding))
                {
                    string a_gameObjName = a_hit.transform.gameObject.name;
                    if (a_gameObjName == "PlayerInputCollision")
                    {
                        if (!m_jumped)
                        {
                            m_isPressingStill = true;
                            m_jumped = true;

                            StartCoroutine(Jump());
                        }

                        if (m_isPressingStill)
                        {
                            // Duration accumulates only until it passes m_pressedDurationMax, and
                            // Jump resets it when it lands.
                            m_pressedDuration += 1.0f * Time.deltaTime;
                            if (m_pressedDuration > m_pressedDurationMax)
                            {
                                m_isPressingStill = false;
                            }
                        }
                    }
                }
            }
            else
            {
                m_isPressingStill = false;
                // m_jumped is re-armed only after landing, so one press starts at most one jump.
                if (m_jumpTransitionFinished)
                    m_jumped = false;
            }
        }

        if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0))
        {
            RaycastHit a_hit;
            if (Physics.Raycast(m_camera.ScreenPointToRay(Input.mousePosition), out a_hit, Mathf.Infinity, m_maskPlaceBuilding))
            {
                string a_gameObjName = a_hit.transform.gameObject.name;

                if (a_gameObjName == "PlayerInputCollision")
                {
                    Move();
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // A press that moved the player for more than m_fingerDownMaxBeforePauseMenu seconds
            // opens the pause menu when it is released.
            if (m_fingerDownTimer > m_fingerDownMaxBeforePauseMenu && PauseMenu.Instance)
            {
                PauseMenu.Instance.Show();
            }
            m_fingerDownTimer = 0.0f;

            // A zero direction sets the tilt components to zero for the known car models.
            TransformModelRoot(new Vector3(0.0f, 0.0f, 0.0f));
        }
    }

    IEnumerator Jump()
    {
        m_jumpTransitionFinished = false;

        Vector3 a_pos = transform.position;
        // Starting 0.01 above the ground makes the loop condition true on the first pass.
        a_pos.y = m_groundPosY + 0.01f;
        transform.position = a_pos;

        while (transform.position.y > m_groundPosY)
        {
            if (m_isPressingStill)
            {
                a_pos.y += m_jumpSpeed * Time.deltaTime;
            }
            else
            {
                // The object falls at 1.5 times the rise speed; with m_jumpSpeed 5 it rises at 5
                // and falls at 7.5 units per second.
                a_pos.y -= (m_jumpSpeed * 1.5f) * Time.deltaTime;
            }

            if (m_moveYAxis)
            {
                a_pos.y = m_movePos;
            }
            else if (m_moveXAxis)
            {
                a_pos.x = m_movePos;
            }

            transform.position = a_pos;
            yield return null;
        }
        // Snaps to the exact ground height, because the last frame can overshoot below it.
        transform.position = new Vector3(transform.position.x, m_groundPosY, transform.position.z);

        m_pressedDuration = 0.0f;
        m_jumpTransitionFinished = true;
    }

    void Move()
    {
        if (!m_camera)
            return;

        m_fingerDownTimer += Time.deltaTime;

        // The pointer is projected one unit deeper than the player distance.
        Vector3 a_pointerPos = m_camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, m_playerDistanceFromCamera + 1.0f));
        Vector3 a_pos = transform.position;

        //Set screen edges
        if (m_moveYAxis)
        {
            if (a_pointerPos.y < m_screenEdges.yMin)
                a_pointerPos.y = m_screenEdges.yMin;
            else if (a_pointerPos.y > m_screenEdges.yMax)
                a_pointerPos.y = m_screenEdges.yMax;
        }
        else if (m_moveXAxis)
        {
            if (a_pointerPos.x < m_screenEdges.xMin)
                a_pointerPos.x = m_screenEdges.xMin;
            else if (a_pointerPos.x > m_screenEdges.xMax)
                a_pointerPos.x = m_screenEdges.xMax;
        }

        //Update our relative direction
        Vector3 a_direction = a_pointerPos - a_pos;
        //Move along the Y or X axis
        if (m_moveYAxis)
        {
            // Moves a fraction of the remaining gap each frame, which eases the motion; with the
            // pointer at y 2, the object at 0, m_moveSpeed 1 and a frame time of 0.02, the step is
            // 0.04.
            a_pos.y += a_direction.y * (m_moveSpeed * Time.deltaTime);

            if (a_pos.y < m_screenEdges.yMin)
                a_pos.y = m_screenEdges.yMin;
            else if (a_pos.y > m_screenEdges.yMax)
                a_pos.y = m_screenEdges.yMax;

            transform.position = a_pos;

            // Jump reads this value on every frame, so a jump follows the latest pointer-driven
            // position.
            m_movePos = a_pos.y;

            TransformModelRoot(a_direction, false);
        }
        else if (m_moveXAxis)
        {
            a_pos.x += a_direction.x * (m_moveSpeed * Time.deltaTime);

            if (a_pos.x < m_screenEdges.xMin)
                a_pos.x = m_screenEdges.xMin;
            else if (a_pos.x > m_screenEdges.xMax)
                a_pos.x = m_screenEdges.xMax;

            transform.position = a_pos;

            m_movePos = a_pos.x;

            TransformModelRoot(a_direction, true);
        }


    }

    void TransformModelRoot(Vector3 a_direction, bool a_xAxis = true)
    {
        if (m_modelRoot)
        {
            if (!GameState.Instance)
                return;

            // Scales the limit by the ratio of current to maximum speed; with a threshold of 0.5
            // at half speed, the y limit is 0.25 and the z limit is 0.1625.
            float a_tilt = m_tiltThreshold * (GameState.Instance.GetSpeed() / GameState.Instance.GetSpeedMax());
            Quaternion a_rot = m_modelRoot.transform.rotation;

            float a_zLimitTilt = a_tilt * 0.65f;

            if (m_modelRoot.name == "CarOriginal")
            {
                // magnitude times normalized.x equals direction.x, and a zero vector gives 0; the
                // two models take opposite signs.
                a_rot.y = a_direction.magnitude * -a_direction.normalized.x;
                a_rot.z = a_direction.magnitude * a_direction.normalized.x;
            }
            else if (m_modelRoot.name == "CarCop")
            {
                a_rot.y = a_direction.magnitude * a_direction.normalized.x;
                a_rot.z = a_direction.magnitude * -a_direction.normalized.x;
            }

            // For models with other names, the rotation's existing y and z values are only clamped
            // here.
            if (a_rot.y > a_tilt)
            {
                a_rot.y = a_tilt;
            }
            else if (a_rot.y < -a_tilt)
            {
                a_rot.y = -a_tilt;
            }

            if (a_rot.z > a_zLimitTilt)
            {
                a_rot.z = a_zLimitTilt;
            }
            else if (a_rot.z < -a_zLimitTilt)
            {
                a_rot.z = -a_zLimitTilt;
            }


            // The clamped y and z are written straight into the quaternion's components.
            m_modelRoot.transform.rotation = a_rot;
        }
    }

}
