/*
 * Gives the object a random uniform scale between m_minScaleVal and m_maxScaleVal once at Start,
 * when m_scaleRandomly is set.
 */
using UnityEngine;

public class ObjScale : MonoBehaviour
{
    public bool m_scaleRandomly;

    public float m_minScaleVal = 1.0f;
    public float m_maxScaleVal = 1.0f;

    void Start()
    {
        if (m_scaleRandomly)
        {
            float a_scaleVal = Random.Range(m_minScaleVal, m_maxScaleVal);

            transform.localScale = new Vector3(a_scaleVal, a_scaleVal, a_scaleVal);
        }
    }
}
