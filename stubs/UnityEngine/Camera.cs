// Stand-in for the Unity engine's Camera: a perspective camera placed by its transform (field of view 60,
// aspect from the 960 x 640 screen), or an orthographic one (orthographicSize: half the view height in
// world units, as NGUI's UI camera), converting between world and screen points.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;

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
			if (orthographic)
			{
				return new Vector3((local.x / (orthographicSize * Aspect) + 1f) * 0.5f * Screen.width, (local.y / orthographicSize + 1f) * 0.5f * Screen.height, local.z);
			}
			float x = local.x / (local.z * TanHalf * Aspect);
			float y = local.y / (local.z * TanHalf);
			return new Vector3((x + 1f) * 0.5f * Screen.width, (y + 1f) * 0.5f * Screen.height, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 a_position)
		{
			Vector3 direction = Direction(a_position);
			Vector3 local = orthographic ? new Vector3(direction.x, direction.y, a_position.z) : direction * a_position.z;
			return transform.position + transform.rotation * local;
		}

		public Ray ScreenPointToRay(Vector3 a_position)
		{
			return new Ray(transform.position, transform.rotation * Direction(a_position));
		}

		Vector3 Direction(Vector3 a_screen)
		{
			float half = orthographic ? orthographicSize : TanHalf;
			float x = (a_screen.x / Screen.width * 2f - 1f) * half * Aspect;
			float y = (a_screen.y / Screen.height * 2f - 1f) * half;
			return new Vector3(x, y, 1f);
		}
	}
}
