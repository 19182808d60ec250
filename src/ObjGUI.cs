/*
 * Adds iTween scale punches to a UI object, either once on demand or looped, and can remove the
 * object's BoxCollider. When the flag is set, the "oncomplete" callback PunchStopped starts
 * another punch, so a punch can chain indefinitely. Update removes the collider once and then
 * stops checking.
 */
using UnityEngine;

public class ObjGUI : MonoBehaviour 
{
    public Vector3  m_hitPunchScale = new Vector3(0.4f, 0.4f, 0.4f);
    public float    m_hitPunchTransitionTime = 2.0f;
    public string   m_loopOption = "loop";
    /// <summary>
    /// Removing the BoxCollider leaves the object visible while it no longer receives clicks.
    /// </summary>
    public bool     m_removeButtonCollision = false;
    public bool     m_punchScaleLoopOnStart = false;
    public bool     m_loopPunchForever = false;
    /// <summary>
    /// Cleared after the collider is destroyed, so only one BoxCollider is ever removed.
    /// </summary>
    private bool    m_lateInit = true;
    

    void Start()
    {
        if (m_punchScaleLoopOnStart)
        {
            // On completion PunchStopped restarts the punch when m_loopPunchForever is set.
            iTween.PunchScale(gameObject, iTween.Hash("name", "punch", "amount", m_hitPunchScale, "time",
                              m_hitPunchTransitionTime, "looptype", m_loopOption, "oncomplete", "PunchStopped"));
        }
    }
    
    void Update()
    {
        if (m_lateInit && m_removeButtonCollision && gameObject.GetComponent<BoxCollider>())
        {
            Destroy(gameObject.GetComponent<BoxCollider>());
            
            m_lateInit = false;
        }
    }

    void PunchStopped()
    {
        if (m_loopPunchForever)
        {
            iTween.PunchScale(gameObject, iTween.Hash("name", "punch", "amount", m_hitPunchScale, "time",
                              m_hitPunchTransitionTime, "looptype", m_loopOption, "oncomplete", "PunchStopped"));
        }
    }

    /// <summary>
    /// Only a_punchScale has any effect; a single non-looping punch plays with the configured
    /// amount and time.
    /// </summary>
    public void SetDisabled(bool a_disabled, bool a_punchScale = false, bool a_punchPosition = false)
    {
        if (a_punchScale)
        {
            iTween.PunchScale(gameObject, m_hitPunchScale, m_hitPunchTransitionTime);
        }
    }

    public void EnableiTween(bool a_loopPunchForever)
    {
        // Set before starting the punch, so the PunchStopped callback for this punch already sees
        // the new value.
        m_loopPunchForever = a_loopPunchForever;
        iTween.PunchScale(gameObject, iTween.Hash("name", "punch", "amount", m_hitPunchScale, "time",
                          m_hitPunchTransitionTime, "looptype", m_loopOption, "oncomplete", "PunchStopped"));
    }
    
    public void DisableiTween()
    {
        // Stops every iTween on this GameObject, not just the named punch.
        iTween.Stop(gameObject);
    }
}
