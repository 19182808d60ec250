/*
 * Fades a help panel's background, arrow and text in and out together. Show and Hide start
 * coroutines that move the background's alpha by the frame time, so a full fade takes about one
 * second, and copy that alpha to all three widgets. IsShow turns true only when a fade-in reaches
 * full alpha, and false when a fade-out reaches zero.
 */
using UnityEngine;
using System.Collections;

public class HelpLabel : MonoBehaviour
{
    public UISprite m_background;
    public UISprite m_arrow;
    public UILabel m_text;

    private bool m_showing;
    private bool m_isShow;

    /// <summary>
    /// Starts fully transparent so the first Show fades in from zero.
    /// </summary>
    void Awake()
    {
        // Reset alpha
        ChangeAlpha(0);
    }

    // Show help label
    public void Show()
    {
        m_showing = true;

        StartCoroutine(ProcessShow());
    }

    public bool IsShow()
    {
        return m_isShow;
    }

    /// <summary>
    /// It is only the negation of IsShow, so it also reads true while a fade-in is still running.
    /// </summary>
    public bool IsHidden()
    {
        return !m_isShow;
    }

    private IEnumerator ProcessShow()
    {
        if(!m_background)
        {
            yield break;
        }

        float colorCap = 1;

        // The loop reads the background's current alpha, so a fade starts from wherever the last
        // one stopped. Without a background neither fade runs and the flags never change.
        while(m_background.color.a < colorCap)
        {
            if (m_background)
            {
                Color bgColor = m_background.color;
                bgColor.a += Time.deltaTime;
                
                // Check if we're within our range
                if (bgColor.a > colorCap)
                {
                    bgColor.a = colorCap;
                }

                ChangeAlpha(bgColor.a);
            }

            yield return null;
        }

        m_isShow = true;
    }

    // Hide help label
    public void Hide()
    {
        StartCoroutine(ProcessHide());
    }

    private IEnumerator ProcessHide()
    {
        if (!m_background)
        {
            yield break;
        }

        float colorCap = 0;

        while (m_background.color.a > colorCap)
        {
            if (m_background)
            {
                Color bgColor = m_background.color;
                bgColor.a -= Time.deltaTime;

                if (bgColor.a < colorCap)
                {
                    bgColor.a = colorCap;
                }

                ChangeAlpha(bgColor.a);
            }

            yield return null;
        }

        m_showing = false;
        m_isShow = false;
    }

    // Change alpha for labels and sprites
    private void ChangeAlpha(float a_alpha)
    {
        if(m_background)
        {
            Color h = m_background.color;
            h.a = a_alpha;
            m_background.color = h;
        }

        if(m_arrow)
        {
            Color h = m_arrow.color;
            h.a = a_alpha;
            m_arrow.color = h;
        }

        if (m_text)
        {
            Color h = m_text.color;
            h.a = a_alpha;
            m_text.color = h;
        }
    }

    /// <summary>
    /// Destroys the whole game object, not only this component.
    /// </summary>
    public void Kill()
    {
        Destroy(gameObject);
    }
}
