namespace MeltaNix {
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// A shield carried in front of a zombie. Its FastCollider stops bullets before the body.
	/// </summary>
	public class ShieldRagdoll : EquipmentItem {
		public bool IsBulletHit(Vector3 from, Vector3 to, float r, ref List<BulletHit> bulletHits) {
			Vector3 onAxis;
			Vector3 hit;
			if (!GetComponent<FastCollider>().IsCylindricalIntersect(from, to, r, out onAxis, out hit)) {
				return false;
			}
			EffectPaths.AddBulletHit(new BulletHit() {
				hitObject = transform,
				hitPosition = hit,
				distance = Vector3.Distance(from, hit)
			}, ref bulletHits);
			return true;
		}
	}
}
