/*
 * Places an object that has a renderer or collider at a spot anchored to the screen: left, right
 * or center across, and top, bottom or center up. The spot can sit just inside or just past the
 * screen edge, and the object tweens between it and a transition spot. Awake measures the object's
 * half-size in pixels. Both GetPosition overloads then turn the anchor enums into pixel
 * coordinates and convert them to world space through m_camera. Start works out the transition
 * position from m_transition, can snap the object there, and starts an iTween move toward the
 * on-screen position. TransitionComplete is called back by iTween, flips m_offScreen and retargets
 * m_gotoPos, so each parameterless PlayTransition goes the other way.
 */
using UnityEngine;

/// <summary>
/// This attaches to a GameObject which will be adjusted per camera to be in a certain position in screen space either on or off the screen
/// </summary>
public class ObjReposition : MonoBehaviour
{
    /// <summary>
    /// Nothing in this class assigns these two flags, so they keep their default of false and the
    /// on-screen position is computed inside the screen edge.
    /// </summary>
    bool m_startOffScreenX;
    bool m_startOffScreenY;
    public UIAxisX m_xAxis = UIAxisX.CENTER;
    public UIAxisY m_yAxis = UIAxisY.CENTER;
    public Camera m_camera;
    /// <summary>
    /// Depth is captured in Awake or CalculatePosition and written back into z by GetPosition, so
    /// the screen-to-world conversion does not change the object's depth while m_useOriginalPosZ is
    /// on.
    /// </summary>
    float m_originalPosZ;
	public bool m_useOriginalPosZ = true;
    /// <summary>
    /// Half the object's width and height in pixels. GetPosition adds or subtracts it so that the
    /// object's edge, not its center, lines up with the screen edge.
    /// </summary>
    Vector3 m_halfSizeInScreenSpace = new Vector3(0.0f, 0.0f, 0.0f);
    public Vector2 m_onScreenPosOffset = new Vector2(0.0f, 0.0f);
    /// <summary>
    /// World position the object takes when it is on screen, and the target of every inbound tween.
    /// </summary>
    Vector3 m_onScreenPosition = new Vector3(0.0f, 0.0f, 0.0f);

    public UITransitions m_transition;
    /// <summary>
    /// It is public, so the inspector value is kept when m_transition matches no case in Start's
    /// switch, such as NONE.
    /// </summary>
    public Vector3 m_transitionScreenPosition  = new Vector3(0.0f, 0.0f, 0.0f);
    public bool m_transitionPosXToRemainOffScreen = true;
    public bool m_transitionPosYToRemainOffScreen = true;
    public bool m_startAtTransitionScreenPos = true;
    public Vector2 m_transitionPosOffset = new Vector2(0.0f, 0.0f);
    public float m_transitionTime = 1.0f;
    public string m_easeType = "linear";
    /// <summary>
    /// Destination of the next parameterless PlayTransition. TransitionComplete swaps it between
    /// the on-screen and transition positions.
    /// </summary>
    Vector3 m_gotoPos = new Vector3(0.0f, 0.0f, 0.0f);
    bool m_offScreen;
    /// <summary>
    /// Setting this re-anchors the object on the next Update, which then clears the flag so it runs
    /// only once.
    /// </summary>
    public bool m_repositionOnUpdateOnce;
	public bool m_bypassAwake;
	public bool m_bypassStart;

    void Awake()
    {
        // If no camera is assigned or found, Awake stops before measuring, so
        // m_halfSizeInScreenSpace and m_onScreenPosition stay at zero.
        if (!m_camera)
        {
            m_camera = Camera.mainCamera;
            if (!m_camera)
            {
                return;
            }
        }
		if (m_bypassAwake){
			return;
		}
        // When neither a renderer nor a collider exists, the error is logged and the method
        // carries on with v1 at zero.
        Vector3 v1 = new Vector3(0.0f, 0.0f, 0.0f);
        if (renderer)
        {
            // Projects the bounds extents as if they were a point; subtracting the projected world
            // origin below turns that point into a size in pixels.
            v1 = m_camera.WorldToScreenPoint(new Vector3(gameObject.renderer.bounds.extents.x, gameObject.renderer.bounds.extents.y, 0.0f));
        }
        else if (collider)
        {
            v1 = m_camera.WorldToScreenPoint(new Vector3(collider.bounds.extents.x, collider.bounds.extents.y, 0.0f));
        }
        else
        {
            Debug.LogError("You must have a renderer or collider attached to this object using the \"ObjReposition\" script otherwise it will not work");
        }
        Vector3 v2 = m_camera.WorldToScreenPoint(Vector3.zero);
        // For example, extents that project to (450,340) with the origin at (400,300) give a
        // half-size of (50,40) pixels.
        m_halfSizeInScreenSpace = v1 - v2;
        m_originalPosZ = transform.position.z;
        // Uses the inspector anchors and on-screen offset, and the result becomes the on-screen
        // end of the tween.
        transform.position = GetPosition(m_xAxis, m_yAxis, m_onScreenPosOffset, m_startOffScreenX, m_startOffScreenY);
        m_onScreenPosition = transform.position;
    }

    void Start()
    {
		if (m_bypassStart){
			return;
		}
        // Each case maps the transition enum to an anchor pair. CURRENT keeps the object's present
        // world coordinate on that axis, so TOP slides only vertically and RIGHT only
        // horizontally.
        switch (m_transition)
        {
            case UITransitions.RIGHT:
                // With the off-screen flags at their default of true, an 800-pixel-wide screen and
                // a 50-pixel half-width give x = 800 + 50 = 850, just past the right edge.
                m_transitionScreenPosition = GetPosition(UIAxisX.RIGHT, UIAxisY.CURRENT, m_transitionPosOffset, m_transitionPosXToRemainOffScreen, m_transitionPosYToRemainOffScreen);
                break;
            case UITransitions.RIGHT_TOP:
                m_transitionScreenPosition = GetPosition(UIAxisX.RIGHT, UIAxisY.TOP, m_transitionPosOffset, m_transitionPosXToRemainOffScreen, m_transitionPosYToRemainOffScreen);
                break;
            case UITransitions.RIGHT_CENTER:
                m_transitionScreenPosition = GetPosition(UIAxisX.RIGHT, UIAxisY.CENTER, m_transitionPosOffset, m_transitionPosXToRemainOffScreen, m_transitionPosYToRemainOffScreen);
                break;
            case UITransitions.RIGHT_BOTTOM:
                m_transitionScreenPosition = GetPosition(UIAxisX.RIGHT, UIAxisY.BOTTOM, m_transitionPosOffset, m_transitionPosXToRemainOffScreen, m_transitionPosYToRemainOffScreen);
                break;
            case UITransitions.LEFT:
                m_transitionScreenPosition = GetPosition(UIAxisX.LEFT, UIAxisY.CURRENT, m_transitionPosOffset, m_transitionPosXToRemainOffScreen, m_transitionPosYToRemainOffScreen);
                break;
            case UITransitions.LEFT_TOP:
                m_transitionScreenPosition = GetPosition(UIAxisX.LEFT, UIAxisY.TOP, m_transitionPosOffset, m_transitionPosXToRemainOffScreen, m_transitionPosYToRemainOffScreen);
                break;
            case UITransitions.LEFT_CENTER:
                m_transitionScreenPosition = GetPosition(UIAxisX.LEFT, UIAxisY.CENTER, m_transitionPosOffset, m_transitionPosXToRemainOffScreen, m_transitionPosYToRemainOffScreen);
                break;
            case UITransitions.LEFT_BOTTOM:
                m_transitionScreenPosition = GetPosition(UIAxisX.LEFT, UIAxisY.BOTTOM, m_transitionPosOffset, m_transitionPosXToRemainOffScreen, m_transitionPosYToRemainOffScreen);
                break;
            case UITransitions.TOP:
                m_transitionScreenPosition = GetPosition(UIAxisX.CURRENT, UIAxisY.TOP, m_transitionPosOffset, m_transitionPosXToRemainOffScreen, m_transitionPosYToRemainOffScreen);
                break;
            case UITransitions.CENTER_TOP:
                m_transitionScreenPosition = GetPosition(UIAxisX.CENTER, UIAxisY.TOP, m_transitionPosOffset, m_transitionPosXToRemainOffScreen, m_transitionPosYToRemainOffScreen);
                break;
            case UITransitions.BOTTOM:
                m_transitionScreenPosition = GetPosition(UIAxisX.CURRENT, UIAxisY.BOTTOM, m_transitionPosOffset, m_transitionPosXToRemainOffScreen, m_transitionPosYToRemainOffScreen);
                break;
            case UITransitions.CENTER_BOTTOM:
                m_transitionScreenPosition = GetPosition(UIAxisX.CENTER, UIAxisY.BOTTOM, m_transitionPosOffset, m_transitionPosXToRemainOffScreen, m_transitionPosYToRemainOffScreen);
                break;
            default:
                break;
        }
        // With m_startAtTransitionScreenPos the object is first snapped to the transition position.
        // Either way it then tweens toward the on-screen position.
        m_gotoPos = m_onScreenPosition;
        // TransitionComplete flips this flag, so it must match the direction of the first tween.
        // After the move in it becomes false and the next target is the transition position.
        m_offScreen = true;
        if (m_startAtTransitionScreenPos)
        {
            transform.position = m_transitionScreenPosition;
        }
        PlayTransition();        
    }

    void Update()
    {
        if (m_repositionOnUpdateOnce)
        {
            // Recomputes only the position and reuses the half-size measured earlier, whereas
            // CalculatePosition measures again.
            transform.position = GetPosition(m_xAxis, m_yAxis, m_onScreenPosOffset, m_startOffScreenX, m_startOffScreenY);
            m_onScreenPosition = transform.position;
            m_repositionOnUpdateOnce = false;
        }
    }

    /// <summary>
    /// Gets the single axis position of the object either on or off the screen
    /// </summary>
    /// <param name="a_type">This is an object describing the axis to work on as well if it's off the screen or on the screen</param>
    /// <returns>the x or y coordinate for the requested position</returns>
    public float GetPosition(PositionType a_type)
    {
        // Returns pixel coordinates, with y growing upward from 0 at the bottom. On a
        // 600-pixel-high screen with a 40-pixel half-height, TOP_ON_SCREEN gives 560 and
        // TOP_OFF_SCREEN gives 640.
        switch (a_type)
        {
            case PositionType.TOP_ON_SCREEN:  
                return (Screen.height - m_halfSizeInScreenSpace.y);
            case PositionType.TOP_OFF_SCREEN:
                return (Screen.height + m_halfSizeInScreenSpace.y);
            case PositionType.BOTTOM_ON_SCREEN:
                return (m_halfSizeInScreenSpace.y);
            case PositionType.BOTTOM_OFF_SCREEN:
                // A negative half-size puts the center below the bottom edge, so the whole object
                // is hidden.
                return -(m_halfSizeInScreenSpace.y);
            case PositionType.LEFT_ON_SCREEN:
                return (m_halfSizeInScreenSpace.x);
            case PositionType.LEFT_OFF_SCREEN:
                return -(m_halfSizeInScreenSpace.x);
            case PositionType.RIGHT_ON_SCREEN:                
                return (Screen.width - m_halfSizeInScreenSpace.x);
            case PositionType.RIGHT_OFF_SCREEN:                
                return (Screen.width + m_halfSizeInScreenSpace.x);
            case PositionType.CENTER_OF_SCREEN_X:
                return (Screen.width * 0.5f);
            case PositionType.CENTER_OF_SCREEN_Y:
				return (Screen.height * 0.5f);
            // The CURRENT cases return world coordinates, not pixels, which is why the Vector3
            // overload applies them after the screen-to-world conversion.
            case PositionType.CURRENT_X:
                print("** transform.position.x: " + transform.position.x);
				return transform.position.x;
            case PositionType.CURRENT_Y:
				return transform.position.y;
            default:
                // Unknown types give 0, which is the left or bottom screen edge.
                return 0.0f;
        }
    }
    /// <summary>
    /// Gets the X,Y,Z position of the object either on or off the screen
    /// </summary>
    /// <param name="a_x">an enum describing the type of X positioning for convenience</param>
    /// <param name="a_y">an enum describing the type of Y positioning for convenience</param>
    /// <param name="a_offset">an x,y,z offset which is a constant so the position doesn't have to move relative to it's calculated position from the above X,Y,Z parameters</param>
    /// <returns>a Vector3 containing X,Y,Z </returns>
    public Vector3 GetPosition(UIAxisX a_x, UIAxisY a_y, Vector3 a_offset, bool a_offScreenX = false, bool a_offScreenY = false, bool a_useOriginalPosZ = true)
    {
        // Starts from the current world position, so any axis that no branch sets keeps its world
        // value going into ScreenToWorldPoint. The z value serves as the distance from the camera
        // there.
        Vector3 v3Pos = gameObject.transform.position;
        // CENTER ignores a_offScreenX, because only LEFT and RIGHT have off-screen variants.
        if (a_x == UIAxisX.LEFT && !a_offScreenX)
        {
            v3Pos.x = GetPosition(PositionType.LEFT_ON_SCREEN);
        }
        else if (a_x == UIAxisX.LEFT && a_offScreenX)
        {
            v3Pos.x = GetPosition(PositionType.LEFT_OFF_SCREEN);
        }
        else if (a_x == UIAxisX.RIGHT && !a_offScreenX)
        {
            v3Pos.x = GetPosition(PositionType.RIGHT_ON_SCREEN);
        }
        else if (a_x == UIAxisX.RIGHT && a_offScreenX)
        {
            v3Pos.x = GetPosition(PositionType.RIGHT_OFF_SCREEN);
        }
        else if (a_x == UIAxisX.CENTER)
        {
            v3Pos.x = GetPosition(PositionType.CENTER_OF_SCREEN_X);
        }
        if (a_y == UIAxisY.TOP && !a_offScreenY)
        {
            v3Pos.y = GetPosition(PositionType.TOP_ON_SCREEN);
        }
        if (a_y == UIAxisY.TOP && a_offScreenY)
        {
            v3Pos.y = GetPosition(PositionType.TOP_OFF_SCREEN);
        }
        else if (a_y == UIAxisY.BOTTOM && !a_offScreenY)
        {
            v3Pos.y = GetPosition(PositionType.BOTTOM_ON_SCREEN);
        }
        else if (a_y == UIAxisY.BOTTOM && a_offScreenY)
        {
            v3Pos.y = GetPosition(PositionType.BOTTOM_OFF_SCREEN);
        }
        else if (a_y == UIAxisY.CENTER)
        {
            v3Pos.y = GetPosition(PositionType.CENTER_OF_SCREEN_Y);
        }
        // The offset is in pixels because it is added before the conversion, and z is left
        // unchanged.
        v3Pos += new Vector3(a_offset.x, a_offset.y, 0.0f);
        // Axes set to CURRENT are overwritten just below with the world coordinate, so their
        // converted value is discarded.
        v3Pos = m_camera.ScreenToWorldPoint(v3Pos);
        if (a_x == UIAxisX.CURRENT)
        {
            v3Pos.x = GetPosition(PositionType.CURRENT_X);
        }
        if (a_y == UIAxisY.CURRENT)
        {
            v3Pos.y = GetPosition(PositionType.CURRENT_Y);
        }
        // Both the field and the a_useOriginalPosZ parameter must allow it.
        if (m_useOriginalPosZ && a_useOriginalPosZ)
        {
            v3Pos.z = m_originalPosZ;
        }
        return v3Pos;
    }

    /// <summary>
    /// Tweens once toward whatever m_gotoPos holds, with no looping. The TransitionComplete
    /// callback then prepares the opposite end. NONE returns without moving.
    /// </summary>
    public void PlayTransition()
    {
        if (m_transition == UITransitions.NONE)
        {
            return;
        }
              
        // Naming the tween after the object lets iTween identify this object's move tween.
        iTween.MoveTo(gameObject, iTween.Hash(
                                            "name", gameObject + "MoveTo",
                                            "position", m_gotoPos,
                                            "time", m_transitionTime,
                                            "looptype", "none",
                                            "easetype", m_easeType,
                                            "oncompletetarget", gameObject,
                                            "oncomplete", "TransitionComplete"
												)
                     );
    }

    /// <summary>
    /// Chooses the end explicitly instead of relying on m_gotoPos. m_offScreen is left alone here,
    /// and TransitionComplete still flips it and resets m_gotoPos from it afterwards.
    /// </summary>
    public void PlayTransition(bool a_onScreen)
    {
        if (m_transition == UITransitions.NONE)
        {
            return;
        }

        if (a_onScreen)
        {
            m_gotoPos = m_onScreenPosition;
        }
        else
        {
            m_gotoPos = m_transitionScreenPosition;
        }

        iTween.MoveTo(gameObject, iTween.Hash(
                                            "name", gameObject + "MoveTo",
                                            "position", m_gotoPos,
                                            "time", m_transitionTime,
                                            "looptype", "none",
                                            "easetype", m_easeType,
                                            "oncompletetarget", gameObject,
                                            "oncomplete", "TransitionComplete"
					)
        );
    }

    /// <summary>
    /// Flips the state after each tween and points m_gotoPos at the opposite end, ready for the
    /// next parameterless PlayTransition.
    /// </summary>
    void TransitionComplete()
    {
        m_offScreen = !m_offScreen;
        if (m_offScreen)
        {
            m_gotoPos = m_onScreenPosition;
        }
        else
        {
            m_gotoPos = m_transitionScreenPosition;
        }
    }

    /// <summary>
    /// This is used to calculate the position for the object at will
    /// </summary>
    public void CalculatePosition()
    {
        // Measures the same way as Awake but skips the m_bypassAwake check, so objects that
        // bypassed Awake can be set up by calling this.
        if (!m_camera)
        {
            m_camera = Camera.mainCamera;
            if (!m_camera)
            {
                return;
            }
        }
        Vector3 v1 = new Vector3(0.0f, 0.0f, 0.0f);
        if (renderer)
        {
            v1 = m_camera.WorldToScreenPoint(new Vector3(gameObject.renderer.bounds.extents.x, gameObject.renderer.bounds.extents.y, 0.0f));
        }
        else if (collider)
        {
            v1 = m_camera.WorldToScreenPoint(new Vector3(collider.bounds.extents.x, collider.bounds.extents.y, 0.0f));
        }
        else
        {
            Debug.LogError("You must have a renderer or collider attached to this object using the \"ObjReposition\" script otherwise it will not work");
        }
        Vector3 v2 = m_camera.WorldToScreenPoint(Vector3.zero);
        m_halfSizeInScreenSpace = v1 - v2;
        m_originalPosZ = transform.position.z;
        transform.position = GetPosition(m_xAxis, m_yAxis, m_onScreenPosOffset, m_startOffScreenX, m_startOffScreenY);
        // This updates m_onScreenPosition but not m_transitionScreenPosition, which Start computed
        // once.
        m_onScreenPosition = transform.position;
	}
}
