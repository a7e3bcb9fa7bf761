/*
 * Splits the submeshes of sourceRenderer's mesh into new skinned-mesh objects, one for each entry
 * of MeshPartConfig.MechanicMeshPart. initThisPart turns an entry's part flags into submesh
 * indices in a shared scratch list. createNewMesh then builds a mesh from the source vertices with
 * only those submeshes' triangles, computes tangents with Solve, binds it to the source bones and
 * turns the source object off. GenerateMeshes makes every entry flagged cache, and
 * GenerateMissingMesh makes a single entry on demand. All new objects start inactive, are siblings
 * of this object and are tracked in ListMeshPartCreated.
 */
using UnityEngine;
using System.Collections.Generic;
public class MeshPartGenerator : MonoBehaviour {
	
	/// <summary>
	/// Config character part -> charaterPart = new charaterPart(bool _head, bool _body, bool _rightHand, bool _leftHand, bool _rightFoot, bool_leftFoot, bool _cache);
	/// </summary>
	
	#region CONFIG
	public SkinnedMeshRenderer sourceRenderer;
	public Material MatCharator;
	public string OrigenalName;
	private int countToHishowHideMeshPart;
	/// <summary>
	/// This is the right foot's submesh index; unlike the part indices below it has no initializer,
	/// so it is 0 unless set.
	/// </summary>
	[HideInInspector]
	public int RightFootIndex;
	#endregion//config

	private List<Vector2> uvs = new List<Vector2>();
	private List<Vector3> verts = new List<Vector3>();
	private List<BoneWeight> weights = new List<BoneWeight>();
	private List<Matrix4x4> bindPoses = new List<Matrix4x4>();	
	private List<Vector3> copyNormal=new  List<Vector3>();
	
	


	/// <summary>
	/// A scratch list of submesh indices, refilled by initThisPart for each part and read by
	/// createNewMesh right after.
	/// </summary>
	private List<int> tempListOnCreatePart = new List<int>();

	private List<GameObject> ListMeshPartCreated = new List<GameObject>();
	
	private List<int> listMeshSelection = new List<int>();
		
	//index of all part
	[HideInInspector]
	public int HeadIndex = 3;
	/// <summary>
	/// These are the default submesh numbers of the source mesh for each part, and each must be
	/// valid for GetTriangles.
	/// </summary>
	[HideInInspector]
	public int BodyIndex = 1;
	[HideInInspector]
	public int RightHandIndex = 2;
	[HideInInspector]
	public int LeftHandIndex = 5;
	[HideInInspector]
	public int LeftFootIndex = 4;

	#region FUNCTION
	private void CreateAllMeshPart(string newName)
	{
		// The tracking list is cleared first, so afterwards it holds only the parts made by this
		// call.
		ListMeshPartCreated.Clear();
		for (int i = 0; i < MeshPartConfig.MechanicMeshPart.Count; i++) {
			// Only entries flagged cache are made here; the others can be made later through
			// GenerateMissingMesh.
			if (MeshPartConfig.MechanicMeshPart[i].cache)
			{
				CreateOneMeshPart(newName,i);
			}
		}
	}
	
	//create mesh from plit list mesh
	private void createNewMesh (List<int> listMesh, GameObject newSkinnedMesh)
	{
		SkinnedMeshRenderer newSMR;
		// An existing SkinnedMeshRenderer is reused, otherwise one is added; `other` below is that
		// same component.
		if (newSkinnedMesh.GetComponent<SkinnedMeshRenderer>() == null)
		    newSMR = newSkinnedMesh.AddComponent<SkinnedMeshRenderer>();
		else newSMR = newSkinnedMesh.GetComponent<SkinnedMeshRenderer>();
		
		// bonesName is copied from the SkinMeshPart on this object, which therefore needs one.
		newSkinnedMesh.AddComponent<SkinMeshPart>().bonesName = GetComponent<SkinMeshPart>().bonesName;
		newSkinnedMesh.GetComponent<SkinMeshPart>().autoMapBones = true;
		
		newSMR.receiveShadows = false;
		newSMR.castShadows = false;
		newSMR.useLightProbes = true;
		newSMR.updateWhenOffscreen = true;

		SkinnedMeshRenderer other = newSkinnedMesh.GetComponent<SkinnedMeshRenderer>();
		Mesh newMesh = new Mesh();
		newMesh.name = newSkinnedMesh.name;
		//v uv normal
		newMesh.vertices = sourceRenderer.sharedMesh.vertices;
		newMesh.uv = sourceRenderer.sharedMesh.uv;
		newMesh.normals = sourceRenderer.sharedMesh.normals;
		List<int> allIndicesInSharedMesh = new List<int>();
		// The chosen submeshes are joined into one; for listMesh {1, 3} the result is submesh 1's
		// triangles followed by submesh 3's.
		for (int i = 0; i < listMesh.Count; i++) {
			int[] submeshIndices = sourceRenderer.sharedMesh.GetTriangles(listMesh[i]);
			for (int j = 0; j < submeshIndices.Length; j++) {
				allIndicesInSharedMesh.Add(submeshIndices[j]);
			}	
		}
		newMesh.triangles = allIndicesInSharedMesh.ToArray();

		// Solve needs the vertices, uvs, normals and triangles that were set above.
		Solve(newMesh);

		other.material = MatCharator;
		//bone weights,
		newMesh.boneWeights = sourceRenderer.sharedMesh.boneWeights;
		//bind pose
		newMesh.bindposes = sourceRenderer.GetComponent<SkinnedMeshRenderer>().sharedMesh.bindposes;
		
		// Sharing the source bones and bind poses makes the part deform with the same skeleton.
		other.bones = sourceRenderer.bones;
		other.sharedMesh = newMesh;
		// Changing the shader through material affects this renderer's own material instance, not
		// MatCharator.
		if (DevicePerformance.instance.performanceLevel == DevicePerformance.PerformanceLevel.Low)
			other.material.shader = Shader.Find("Mobile/Diffuse");
		sourceRenderer.gameObject.SetActive(false);
	}
	
	
	private  void CreateOneMeshPart(string newName, int index)
	{
		// Every "0000" in the base name becomes the four-digit index, so "Part0000" with index 7
		// gives "Part0007"; a name without "0000" is used unchanged.
		GameObject newSkinnedMesh = new GameObject((string.Format(newName.Replace("0000", "{0}"), index.ToString("0000"))));
		newSkinnedMesh.transform.parent = transform.parent;
		
		initThisPart(MeshPartConfig.MechanicMeshPart, index);
		
		newSkinnedMesh.gameObject.SetActive(false);

		createNewMesh(tempListOnCreatePart, newSkinnedMesh);

		ListMeshPartCreated.Add(newSkinnedMesh);
	}
	
	#endregion
	public void GenerateMeshes(){
		CreateAllMeshPart(OrigenalName);
	}
	/// <summary>
	/// Makes one part for any index, whatever its cache flag, and returns its transform.
	/// </summary>
	public Transform GenerateMissingMesh(int index){
		GameObject newSkinnedMesh = new GameObject((string.Format(OrigenalName.Replace("0000", "{0}"), index.ToString("0000"))));
		newSkinnedMesh.transform.parent = transform.parent;
		
		initThisPart(MeshPartConfig.MechanicMeshPart, index);
		
		newSkinnedMesh.gameObject.SetActive(false);
		
		createNewMesh(tempListOnCreatePart, newSkinnedMesh);
		ListMeshPartCreated.Add(newSkinnedMesh);
		return newSkinnedMesh.transform;
	}
	
	#region CLASS VAR	
	[System.Serializable]
	public class charactorPart{
		/// <summary>
		/// cache marks an entry for GenerateMeshes and the other flags choose submeshes; every flag
		/// defaults to true except cache.
		/// </summary>
		public bool cache = false;
		public bool Head=true;
    	public bool Body=true;
    	public bool RightHand=true;
    	public bool LeftHand=true;
    	public bool RightFoot= true;
    	public bool LeftFoot= true;
    	public charactorPart()
    	{
    		
    	}
    	public charactorPart(bool _head, bool _body, bool _rightHand, bool _leftHand, bool _rightFoot, bool _leftFoot, bool _cache)
    	{
    		Head = _head;
    		Body = _body;
    		RightHand = _rightHand;
    		LeftHand = _leftHand;
    		RightFoot = _rightFoot;
    		LeftFoot = _leftFoot;
    		cache= _cache;
    	}
	}
	#endregion //CLASS VAR

	#region INIT
	private List<int> initThisPart(List<charactorPart> AllPartInModel, int indexPart)
	{
		// The shared list is refilled in a fixed order: right foot, body, right hand, head, left
		// foot, left hand. With all flags set and the default indices it becomes {0, 1, 2, 3, 4,
		// 5}.
		tempListOnCreatePart.Clear();
		
    	if (AllPartInModel[indexPart].RightFoot)
    	{
			tempListOnCreatePart.Add(RightFootIndex);
		}
		if (AllPartInModel[indexPart].Body)
		{
			tempListOnCreatePart.Add(BodyIndex);
		}
		if (AllPartInModel[indexPart].RightHand)
		{
			tempListOnCreatePart.Add(RightHandIndex);
		}
		if (AllPartInModel[indexPart].Head)
		{
			tempListOnCreatePart.Add(HeadIndex);
		}
		if (AllPartInModel[indexPart].LeftFoot)
		{
			tempListOnCreatePart.Add(LeftFootIndex);
		}
		if (AllPartInModel[indexPart].LeftHand)
		{
			tempListOnCreatePart.Add(LeftHandIndex);
		}		
		// The returned list is the shared one, which callers also read directly as
		// tempListOnCreatePart.
		return tempListOnCreatePart;		
	}
	#endregion
	
	#region SOLVE
	public void Solve(Mesh theMesh) 
	{
		int vertexCount = theMesh.vertexCount;

		Vector3[] vertices = theMesh.vertices;

		Vector3[] normals = theMesh.normals;
		Vector2[] uvs = theMesh.uv;

		int[] triangles = theMesh.triangles;
		int triangleCount = triangles.Length / 3;

		Vector4[] tangents = new Vector4[vertexCount];
		Vector3[] tan1 = new Vector3[vertexCount];
		Vector3[] tan2 = new Vector3[vertexCount];

		int tri = 0;
		// For each triangle, the edge vectors and UV deltas give the directions in which u (sdir)
		// and v (tdir) grow. Each direction is added to all three corners, so a vertex shared by
		// several faces sums them.
		for (int i = 0; i < triangleCount; i++)
		{
			int i1 = triangles[tri];
			int i2 = triangles[tri + 1];
			int i3 = triangles[tri + 2];

			Vector3 v1 = vertices[i1];
			Vector3 v2 = vertices[i2];
			Vector3 v3 = vertices[i3];

			Vector2 w1 = uvs[i1];
			Vector2 w2 = uvs[i2];
			Vector2 w3 = uvs[i3];

			float x1 = v2.x - v1.x;
			float x2 = v3.x - v1.x;
			float y1 = v2.y - v1.y;
			float y2 = v3.y - v1.y;
			float z1 = v2.z - v1.z;
			float z2 = v3.z - v1.z;

			float s1 = w2.x - w1.x;
			float s2 = w3.x - w1.x;
			float t1 = w2.y - w1.y;
			float t2 = w3.y - w1.y;

			// r is the inverse of the UV determinant; for UV deltas (1,0) and (0,1) it is 1, sdir
			// is the first edge and tdir the second.
			float r = 1.0f / (s1 * t2 - s2 * t1);

			Vector3 sdir = new Vector3((t2 * x1 - t1 * x2) * r, (t2 * y1 - t1 * y2) * r, (t2 * z1 - t1 * z2) * r);
			Vector3 tdir = new Vector3((s1 * x2 - s2 * x1) * r, (s1 * y2 - s2 * y1) * r, (s1 * z2 - s2 * z1) * r);

			tan1[i1] += sdir;
			tan1[i2] += sdir;
			tan1[i3] += sdir;

			tan2[i1] += tdir;
			tan2[i2] += tdir;
			tan2[i3] += tdir;

			tri += 3;
		}

		for (int i = 0; i < vertexCount; i++)
		{
			Vector3 n = normals[i];
			Vector3 t = tan1[i];

			// Normalizes n and turns t into a unit vector perpendicular to it.
			Vector3.OrthoNormalize(ref n, ref t);

			tangents[i].x = t.x;
			tangents[i].y = t.y;
			tangents[i].z = t.z;

			// w is +1 when n × t points the same way as the summed v direction and -1 otherwise,
			// which records the UV handedness.
			tangents[i].w = (Vector3.Dot(Vector3.Cross(n, t), tan2[i]) >= 0.0f) ? 1.0f : -1.0f;
		}

		theMesh.tangents = tangents;
	}
	#endregion
}
