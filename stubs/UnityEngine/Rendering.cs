// Stand-in for the Unity engine's rendering objects: renderers, meshes, materials, textures and the
// Animation component. Nothing is drawn; they keep what the game sets and reads.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Nothing is drawn, Texture2D drops its size, and Animation.Play always returns true, where
	/// Unity returns false for an animation the component does not have.
	/// </summary>
	public class Texture : Object { }

	public sealed class Texture2D : Texture
	{
		public Texture2D(int a_width, int a_height) { }
	}

	public sealed class Material : Object
	{
		Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();

		public Material(string a_name)
		{
			name = a_name;
		}

		public void SetTexture(string a_property, Texture a_texture) { m_textures[a_property] = a_texture; }
	}

	public struct BoneWeight
	{
		public float weight0;
		public int boneIndex0;
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public BoneWeight[] boneWeights = new BoneWeight[0];
		public Matrix4x4[] bindposes = new Matrix4x4[0];
	}

	public sealed class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;

		public Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				Matrix4x4 m = transform.localToWorldMatrix;
				Bounds b = new Bounds(transform.position, Vector3.zero);
				if (filter != null && filter.mesh != null && filter.mesh.vertices.Length > 0)
				{
					b = new Bounds(m.MultiplyPoint3x4(filter.mesh.vertices[0]), Vector3.zero);
					foreach (Vector3 v in filter.mesh.vertices)
					{
						b.Encapsulate(m.MultiplyPoint3x4(v));
					}
				}
				return b;
			}
		}
	}

	public sealed class MeshRenderer : Renderer { }

	public sealed class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones;
	}

	public sealed class Animation : Behaviour
	{
		string m_playing;

		public bool Play(string a_animation)
		{
			m_playing = a_animation;
			return true;
		}
	}
}
