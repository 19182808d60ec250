using UnityEngine;

/// <summary>
/// Continually rotates an object the amount setting in m_speed
/// </summary>
public class ObjRotator : MonoBehaviour {
    /// <summary>
    /// The axis used to rotate the object - default is Y
    /// </summary>
    public Vector3 m_rotationAxis = new Vector3(0.0f, 1.0f, 0.0f);
    /// <summary>
    /// the amount to rotate the object by
    /// </summary>
    public float m_speed = 25.0f;

	/// <summary>
	/// Rotation is scaled by deltaTime, so m_speed is in degrees per second around m_rotationAxis,
	/// in local space.
	/// </summary>
	void Update () {
		transform.Rotate(m_rotationAxis,  m_speed * Time.deltaTime);
	}
}
