/*
 * Combines several meshes into one skinned mesh at Start. Each source mesh becomes a bone, so the
 * merged mesh still follows the source objects' transforms. It sums the sizes of the vertex,
 * normal, triangle and UV data, fills combined arrays with running offsets, then hides the
 * original renderers. Finally it attaches a SkinnedMeshRenderer that uses one material.
 */
using UnityEngine;

public class MeshMerger : MonoBehaviour 
{
	public MeshFilter[] meshFilters;
	public Material material;
	
	void Start () 
	{
		// If not filled in, copy everything from child objects
		if (meshFilters.Length == 0)
		{
			// Includes a MeshFilter on this object itself as well as those on its descendants.
			Component[] comps = GetComponentsInChildren(typeof(MeshFilter));
			
			meshFilters = new MeshFilter[comps.Length];
			
			int c = 0;
			foreach (Component comp in comps)
			{
				meshFilters[c++] = (MeshFilter)comp;
			}
		}
		
		// Work out the number of different parameters
		int vertexCount = 0;
		int normalCount = 0;
		int triCount = 0;
		int uvCount = 0;
		
		foreach (MeshFilter meshFilter in meshFilters)
		{
			// The totals size the combined arrays so the copy loop can write each source into its
			// own contiguous slice.
			vertexCount += meshFilter.mesh.vertices.Length;
			normalCount += meshFilter.mesh.normals.Length;
			triCount += meshFilter.mesh.triangles.Length;
			uvCount += meshFilter.mesh.uv.Length;
			
			if (material == null)
			{
				// Without an assigned material, the first filter's material is used for the whole
				// merged mesh.
				material = meshFilter.gameObject.renderer.material;
			}
		}
		
		// Create arrays
		Vector3[] vertices = new Vector3[vertexCount];
		Vector3[] normals = new Vector3[normalCount];
		
		Transform[] bones = new Transform[meshFilters.Length];
		Matrix4x4[] bindPoses = new Matrix4x4[meshFilters.Length];
		BoneWeight[] boneWeights = new BoneWeight[vertexCount];
		
		int[] tris = new int[triCount];
		Vector2[] uvs = new Vector2[uvCount];
		
		// Loop through and copy meshes together
		int vertOffset = 0;
		int normOffset = 0;
		int triOffset = 0;
		int uvOffset = 0;
		int b = 0;
		
		foreach (MeshFilter meshFilter in meshFilters)
		{
			foreach (int tri in meshFilter.mesh.triangles)
			{
				// Triangle indices are shifted by the vertices already copied; for example, if the
				// first mesh has 24 vertices, the second mesh's index 0 becomes 24.
				tris[triOffset++] = tri + vertOffset;
			}
			
			// Each source filter is one bone with an identity bind pose, so its vertices are
			// placed by that filter's own transform.
			bones[b] = meshFilter.transform;
			bindPoses[b] = Matrix4x4.identity;
			
			foreach (Vector3 vert in meshFilter.mesh.vertices)
			{
				// Each vertex is bound entirely to its own filter's bone, with weight 1 on bone b.
				boneWeights[vertOffset].weight0 = 1;
				boneWeights[vertOffset].boneIndex0 = b;
				vertices[vertOffset++] = vert;
			}
			
			foreach (Vector3 norm in meshFilter.mesh.normals)
			{
				normals[normOffset++] = norm;
			}
			
			foreach (Vector2 uv in meshFilter.mesh.uv)
			{
				uvs[uvOffset++] = uv;
			}
			
			b++;
			
			MeshRenderer meshRenderer = meshFilter.gameObject.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
			
			if (meshRenderer)
			{
				// The originals are hidden rather than removed, so their transforms keep driving
				// the bones.
				meshRenderer.enabled = false;
			}
		}
		
		// Create new mesh, then assign accordingly
		Mesh mesh = new Mesh();
		mesh.name = gameObject.name;
		mesh.vertices = vertices;
		mesh.normals = normals;
		mesh.boneWeights = boneWeights;
		mesh.uv = uvs;
		mesh.triangles = tris;
		mesh.bindposes = bindPoses;
		
		// Create a renderer for the mesh
		SkinnedMeshRenderer r = gameObject.AddComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
		
		r.sharedMesh = mesh;
		r.bones = bones;
		
		renderer.material = material;
	}
}
