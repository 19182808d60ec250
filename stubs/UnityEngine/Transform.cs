// Stand-in for the Unity engine's Transform: parent and children, local and world position, rotation and
// scale, Rotate in local space.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Local position, rotation and scale are stored, and every world value is recomputed through
	/// the parent chain on each read; setting parent keeps the world pose, as Unity's parent setter
	/// does.
	/// </summary>
	public sealed class Transform : Component
	{
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();

		public Vector3 localPosition = Vector3.zero;
		Quaternion m_localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal override Component CloneFor(GameObject a_go)
		{
			Transform t = (Transform)base.CloneFor(a_go);
			t.m_parent = null;
			t.m_children = new List<Transform>();
			return t;
		}

		public Quaternion localRotation
		{
			get { return m_localRotation; }
			set { m_localRotation = Normalized(value); }
		}

		static Quaternion Normalized(Quaternion a_q)
		{
			float m = Mathf.Sqrt(a_q.x * a_q.x + a_q.y * a_q.y + a_q.z * a_q.z + a_q.w * a_q.w);
			return m < 1e-6f ? Quaternion.identity : new Quaternion(a_q.x / m, a_q.y / m, a_q.z / m, a_q.w / m);
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(localPosition, m_localRotation, localScale);
				return m_parent == null ? local : m_parent.localToWorldMatrix * local;
			}
		}

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.localToWorldMatrix.MultiplyPoint3x4(localPosition); }
			set { localPosition = m_parent == null ? value : m_parent.localToWorldMatrix.inverse.MultiplyPoint3x4(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * Normalized(value); }
		}

		public Vector3 lossyScale
		{
			get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); }
		}

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scale = lossyScale;
				if (m_parent != null)
				{
					m_parent.m_children.Remove(this);
				}
				m_parent = value;
				if (value != null)
				{
					value.m_children.Add(this);
					if (value.gameObject.m_isAsset)
					{
						Engine.MakeAsset(gameObject);
					}
					Vector3 parentScale = value.lossyScale;
					localScale = new Vector3(scale.x / parentScale.x, scale.y / parentScale.y, scale.z / parentScale.z);
				}
				else
				{
					localScale = scale;
				}
				position = pos;
				rotation = rot;
			}
		}

		public Transform root { get { return m_parent == null ? this : m_parent.root; } }
		public int GetChildCount() { return m_children.Count; }
		public Transform GetChild(int a_index) { return m_children[a_index]; }

		public void Rotate(Vector3 a_axis, float a_angle)
		{
			localRotation = m_localRotation * Quaternion.AngleAxis(a_angle, a_axis);
		}
	}
}
