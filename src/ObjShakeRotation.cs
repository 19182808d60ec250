/*
 * Shakes the object's rotation with iTween at Start, after a delay counted in Update, or on demand
 * through EnableiTween. Each such shake names PunchStopped as its completion callback, which
 * starts another shake only while m_loopForever is set. DisableiTween stops the object's tweens,
 * and Update can remove the object's BoxCollider once.
 */
using UnityEngine;

public class ObjShakeRotation : MonoBehaviour
{
    public bool m_removeButtonCollision;
    public float m_delayBetween;    
    public bool m_loopOnStart;
    public bool m_loopForever;
    public bool m_delayStart;
    public float m_delayStartTimerMax;
    private float m_delayStartTimer;

    /// <summary>
    /// Guards the one-time BoxCollider removal and stays true until a BoxCollider is found and
    /// destroyed.
    /// </summary>
    private bool m_lateInit = true;

    public Vector3 m_shakeRotation = new Vector3(0.0f, 0.0f, 0.0f);
    public float m_time = 2.0f;

    public string m_loopOption = "loop";

	void Start () 
	{
        if (!m_delayStart)
        {
            StartSequence();
        }
	}

    private void StartSequence()
    {
        // Without m_loopOnStart, neither Start nor the delayed start shakes the object; only
        // EnableiTween or SetDisabled do.
        if (m_loopOnStart)
        {
            iTween.ShakeRotation(gameObject,
                                iTween.Hash(
                                    "name", "shakeRotation",
                                    "amount", m_shakeRotation,
                                    "time", m_time,
                                    "delay", m_delayBetween,                                    
                                    "looptype", m_loopOption,                                    
                                    "oncomplete", "PunchStopped"
                                    )
                                );
        }   
    }

	void Update () 
	{
        if (m_lateInit && m_removeButtonCollision && GetComponent<BoxCollider>())
        {
            Destroy(GetComponent<BoxCollider>());
            m_lateInit = false;
        }
        if (m_delayStart)
        {
            m_delayStartTimer += Time.deltaTime;
            // The test is strictly greater, so with m_delayStartTimerMax at 2 and half-second
            // frames the start fires on the fifth frame, at 2.5 seconds.
            if (m_delayStartTimer > m_delayStartTimerMax)
            {
                StartSequence();
                // Clearing the flag stops the timer, so each delayed start runs StartSequence
                // once.
                m_delayStart = false;
            }
        }        
	}

    /// <summary>
    /// This restarts the shake only when m_loopForever is set. The tweens here name it as their
    /// completion callback.
    /// </summary>
    void PunchStopped()
    {
        if (m_loopForever)
        {
            iTween.ShakeRotation(gameObject,
                        iTween.Hash(
                            "name", "shakeRotation",
                            "amount", m_shakeRotation,
                            "time", m_time,
                            "delay", m_delayBetween,                            
                            "looptype", m_loopOption,
                            "oncomplete", "PunchStopped"
                            )
                        );
        }
    }

    public void SetDisabled(bool a_disabled, bool a_shakeRotation = false)
    {
        if(a_shakeRotation)
        {
            // Plays a single shake without the PunchStopped callback, so this shake never chains
            // into another.
            iTween.ShakeRotation(this.gameObject, m_shakeRotation, m_time);
        }
    }

    public void EnableiTween(bool a_loopForever)
    {
        m_loopForever = a_loopForever;
        iTween.ShakeRotation(gameObject,
                    iTween.Hash(
                        "name", "shakeRotation",
                        "amount", m_shakeRotation,
                        "time", m_time,
                        "delay", m_delayBetween,                        
                        "looptype", m_loopOption,
                        "oncomplete", "PunchStopped"
                        )
                    );
    }

    public void DisableiTween()
	{
        // Stops every iTween on this object, not just the shake.
        iTween.Stop(gameObject);
	}
}
