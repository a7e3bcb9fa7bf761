// Stand-in for the Unity engine: Transform (hierarchy; world position = parent's position + parents' scale times the offset, world scale = product of parent scales; rotation does not turn offsets)
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class Transform : Component, IEnumerable
	{
		Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal Transform() { }

		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent
		{
			get { return parentT; }
			set
			{
				if (parentT == value) return;
				Vector3 pos = position;
				Quaternion rot = rotation;
				gameObject.ChangeState(() =>
				{
					if (parentT != null) parentT.children.Remove(this);
					parentT = value;
					if (value != null) value.children.Add(this);
				});
				position = pos;
				rotation = rot;
			}
		}

		internal void Detach()
		{
			if (parentT != null) parentT.children.Remove(this);
			parentT = null;
		}

		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition); }
			set
			{
				if (parentT == null)
				{
					localPosition = value;
					return;
				}
				// Under a parent scaled to nothing along an axis, every offset on it is the same place: keep it.
				Vector3 s = parentT.lossyScale;
				Vector3 d = value - parentT.position;
				localPosition = new Vector3(s.x == 0 ? localPosition.x : d.x / s.x, s.y == 0 ? localPosition.y : d.y / s.y, s.z == 0 ? localPosition.z : d.z / s.z);
			}
		}

		/// <summary>The scale in the world: the local scales of the object and its parents multiplied.</summary>
		public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }

		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

		/// <summary>A descendant by child names, "a/b" as a path.</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }

		public void Translate(Vector3 translation, Space relativeTo = Space.Self)
		{
			position += relativeTo == Space.World ? translation : rotation * translation;
		}

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}
}
