namespace MeltaNix {
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// Turns a dead zombie's hit parts into rigid bodies that fall and fly under a RagdollEffect,
	/// until Cleanup takes them off again.
	/// </summary>
	public class Ragdoll {
		private const float Gravity = 9.81f;
		private ZombieBase zombie;
		private List<Rigidbody> bodies = new List<Rigidbody>();

		public Ragdoll(ZombieBase zombie, BoneType boneType) {
			this.zombie = zombie;
		}

		public void CreateRagdoll() {
			foreach (FastCollider bone in zombie.fastColliders) {
				bodies.Add(bone.gameObject.AddComponent<Rigidbody>());
			}
		}

		/// <summary>
		/// The force goes to the bone nearest its point; the explosion to every bone in reach,
		/// weaker with distance.
		/// </summary>
		public void ApplyRagdollEffect(RagdollEffect effect) {
			Rigidbody nearest = null;
			float best = float.MaxValue;
			foreach (Rigidbody body in bodies) {
				float d = Vector3.Distance(body.position, effect.forcePoint);
				if (d < best) {
					best = d;
					nearest = body;
				}
				float e = Vector3.Distance(body.position, effect.explosionPosition);
				if (effect.explosionForce > 0f && e < effect.radius) {
					body.AddForce((body.position - effect.explosionPosition).normalized * effect.explosionForce * (1f - e / effect.radius));
				}
			}
			if (nearest != null) {
				nearest.AddForce(effect.force);
			}
		}

		/// <summary>
		/// Leaves only the given share of gravity acting on the bones.
		/// </summary>
		public void BalanceGravity(float gravityScale) {
			foreach (Rigidbody body in bodies) {
				body.AddForce(Vector3.up * (Gravity * body.mass * (1f - gravityScale)));
			}
		}

		public void Cleanup() {
			foreach (Rigidbody body in bodies) {
				Object.Destroy(body);
			}
			bodies.Clear();
		}
	}
}
