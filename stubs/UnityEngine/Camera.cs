// Stand-in for the Unity engine's Camera: a perspective camera placed by its transform (field of view 60,
// aspect from the 960 x 640 screen), converting between world and screen points.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled)
					{
						return c;
					}
				}
				return null;
			}
		}

		public static Camera mainCamera { get { return main; } }

		float TanHalf { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 WorldToScreenPoint(Vector3 a_position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (a_position - transform.position);
			float x = local.x / (local.z * TanHalf * Aspect);
			float y = local.y / (local.z * TanHalf);
			return new Vector3((x + 1f) * 0.5f * Screen.width, (y + 1f) * 0.5f * Screen.height, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 a_position)
		{
			Vector3 local = Direction(a_position) * a_position.z;
			return transform.position + transform.rotation * local;
		}

		public Ray ScreenPointToRay(Vector3 a_position)
		{
			return new Ray(transform.position, transform.rotation * Direction(a_position));
		}

		Vector3 Direction(Vector3 a_screen)
		{
			float x = (a_screen.x / Screen.width * 2f - 1f) * TanHalf * Aspect;
			float y = (a_screen.y / Screen.height * 2f - 1f) * TanHalf;
			return new Vector3(x, y, 1f);
		}
	}
}
