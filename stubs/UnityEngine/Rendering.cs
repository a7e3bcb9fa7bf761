// Stand-in for the Unity engine: renderers, materials, meshes, textures, camera, light, particles (nothing is drawn)
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material mat;
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones = new Transform[0];
		public bool receiveShadows, castShadows, useLightProbes, updateWhenOffscreen;
	}

	public class SpriteRenderer : Renderer { }

	public class Sprite : Object { }

	public class Shader : Object
	{
		/// <summary>
		/// Always returns a new Shader with the given name, whereas Unity returns null when no
		/// shader of that name exists.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		/// <summary>
		/// The only constructor here takes no shader and cannot be called from outside the library,
		/// unlike Unity's public Material(Shader) and Material(Material).
		/// </summary>
		internal Material() { }
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	/// <summary>Vertex data is stored; GetTriangles(i) gives sub-mesh i (the triangles setter makes one sub-mesh).</summary>
	public sealed class Mesh : Object
	{
		readonly List<int[]> subMeshes = new List<int[]> { new int[0] };
		public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0], uv1 = new Vector2[0], uv2 = new Vector2[0];
		public Vector4[] tangents = new Vector4[0];
		public Color[] colors = new Color[0];
		public Matrix4x4[] bindposes = new Matrix4x4[0];
		public BoneWeight[] boneWeights = new BoneWeight[0];
		public int vertexCount { get { return vertices.Length; } }
		public int subMeshCount
		{
			get { return subMeshes.Count; }
			set { while (subMeshes.Count < value) subMeshes.Add(new int[0]); subMeshes.RemoveRange(value, subMeshes.Count - value); }
		}
		public int[] triangles { get { return GetTriangles(0); } set { subMeshes.Clear(); subMeshes.Add(value); } }
		public int[] GetTriangles(int submesh) { return subMeshes[submesh]; }
		public void SetTriangles(int[] triangles, int submesh) { subMeshes[submesh] = triangles; }
		/// <summary>
		/// Does nothing here, and the mesh keeps no bounds, whereas Unity computes the bounds from
		/// the vertices.
		/// </summary>
		public void RecalculateBounds() { }
	}

	/// <summary>An orthographic mapping: the screen centre is the camera position, orthographicSize world units above it.</summary>
	public class Camera : Behaviour
	{
		public int cullingMask = -1;
		public float orthographicSize = 1f;

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = (position - transform.position) * (Screen.height / 2f / orthographicSize);
			return new Vector3(d.x + Screen.width / 2f, d.y + Screen.height / 2f, d.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float k = 2f * orthographicSize / Screen.height;
			return transform.position + new Vector3((position.x - Screen.width / 2f) * k, (position.y - Screen.height / 2f) * k, position.z);
		}
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
	}

	public class GUITexture : Behaviour
	{
		public Color color = Color.grey;
	}

	/// <summary>Counts what it was asked to emit; nothing is simulated.</summary>
	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public int particleCount { get; private set; }
		public void Emit(int count) { particleCount += count; }
		public void Play() { }
	}

	public class LODGroup : Component { }
}
