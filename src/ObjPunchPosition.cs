/*
 * Plays iTween position punches on an object, optionally after a start delay measured in Update.
 * When the flag is set, each punch's "oncomplete" callback PunchStopped starts another, so the
 * punches can chain. It can also remove the object's BoxCollider once. The public methods let
 * other code start a chain, trigger a single punch, or stop all tweens.
 */
using UnityEngine;

public class ObjPunchPosition : MonoBehaviour 
{
    /// <summary>
    /// The zero default means nothing moves until an amount is set.
    /// </summary>
    public Vector3  m_hitPunchPosition = new Vector3(0.0f, 0.0f, 0.0f);
    public float    m_hitPunchTransitionTime = 2.0f;
    /// <summary>
    /// Passed as the iTween "delay", so each chained punch waits this long before it begins.
    /// </summary>
    public float    m_delayBetweenPunches;
    public string   m_loopOption = "loop";
    public bool     m_removeButtonCollision = false;
    public bool     m_punchPositionLoopOnStart = false;
    public bool     m_loopPunchForever = false;
    private bool    m_lateInit = true;
    /// <summary>
    /// When set, Start skips the sequence and Update starts it after m_delayStartTimerMax seconds.
    /// </summary>
    public  bool    m_delayStart = false;
    public  float   m_delayStartTimerMax = 0.0f;
    private float   m_delayStartTimer = 0.0f;
    

    void Start()
    {
        if (!m_delayStart)
        {
            StartSequence();
        }
    }

    void StartSequence()
    {
        // Even after the delay, nothing plays unless m_punchPositionLoopOnStart is set.
        if (m_punchPositionLoopOnStart)
        {
            iTween.PunchPosition(gameObject, iTween.Hash("name", "punch", "amount", m_hitPunchPosition, "time",
                              m_hitPunchTransitionTime, "delay", m_delayBetweenPunches, "looptype", m_loopOption, "oncomplete", "PunchStopped"));
        }
    }

    void Update()
    {
        if (m_lateInit && m_removeButtonCollision && gameObject.GetComponent<BoxCollider>())
        {
            Destroy(gameObject.GetComponent<BoxCollider>());
            
            m_lateInit = false;
        }

        if (m_delayStart)
        {
            m_delayStartTimer += Time.deltaTime;
            // For example, with a max of 1.5 the sequence starts on the first frame where the
            // total deltaTime exceeds 1.5 seconds.
            if (m_delayStartTimer > m_delayStartTimerMax)
            {
                StartSequence();
                // Cleared so the sequence starts only once.
                m_delayStart = false;
            }
        }
    }

    void PunchStopped()
    {
        if (m_loopPunchForever)
        {
            iTween.PunchPosition(gameObject, iTween.Hash("name", "punch", "amount", m_hitPunchPosition, "time",
                              m_hitPunchTransitionTime, "delay", m_delayBetweenPunches, "looptype", m_loopOption, "oncomplete", "PunchStopped"));
        }
    }

    /// <summary>
    /// Only a_punchPosition has any effect, producing one punch without a delay or a completion
    /// callback.
    /// </summary>
    public void SetDisabled(bool a_disabled, bool a_punchScale = false, bool a_punchPosition = false)
    {
        if (a_punchPosition)
        {
            iTween.PunchPosition(gameObject, m_hitPunchPosition, m_hitPunchTransitionTime);
        }
    }

    public void EnableiTween(bool a_loopPunchForever)
    {
        // Set before the tween starts, so this punch's completion already honours the new looping
        // choice.
        m_loopPunchForever = a_loopPunchForever;
        iTween.PunchPosition(gameObject, iTween.Hash("name", "punch", "amount", m_hitPunchPosition, "time",
                          m_hitPunchTransitionTime, "delay", m_delayBetweenPunches, "looptype", m_loopOption, "oncomplete", "PunchStopped"));
    }

    public void DisableiTween()
    {
        // Stops every iTween on this GameObject, so any chain ends and the object stays wherever
        // it was when stopped.
        iTween.Stop(gameObject);
    }
}
