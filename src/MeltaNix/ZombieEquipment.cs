namespace MeltaNix {
	using UnityEngine;

	/// <summary>
	/// The hat and shield a zombie can wear: HatObject and ShieldObject are its pieces, put on by
	/// InitEquipment for each life and taken off when their HP runs out or the zombie dies.
	/// </summary>
	public class ZombieEquipment : MonoBehaviour {
		public GameObject HatObject;
		public GameObject ShieldObject;
		[HideInInspector]
		public bool hasHat;
		[HideInInspector]
		public bool hasShield;
		[HideInInspector]
		public EquipmentItem HatEquip;
		[HideInInspector]
		public EquipmentItem ShieldEquip;

		public void InitEquipment(ushort hatId, ushort shieldId) {
			HatEquip = PutOn(HatObject, hatId != 0, EquipmentType.Hat);
			hasHat = HatEquip != null;
			ShieldEquip = PutOn(ShieldObject, shieldId != 0, EquipmentType.Shield);
			hasShield = ShieldEquip != null;
		}

		/// <summary>
		/// Shows or hides a piece; a worn piece starts at full HP. A zombie may lack either piece.
		/// </summary>
		private EquipmentItem PutOn(GameObject piece, bool wear, EquipmentType type) {
			if (piece == null) {
				return null;
			}
			piece.SetActive(wear);
			if (!wear) {
				return null;
			}
			EquipmentItem item = piece.GetComponent<EquipmentItem>();
			item.equipment = this;
			item.type = type;
			item.curHP = item.totalHp;
			return item;
		}

		public void BeHit(int damage, EquipmentType type) {
			(type == EquipmentType.Hat ? HatEquip : ShieldEquip).BeHit(damage);
		}

		public void Remove(EquipmentType type) {
			if (type == EquipmentType.Hat) {
				HatObject.SetActive(false);
				HatEquip = null;
				hasHat = false;
			}
			else {
				ShieldObject.SetActive(false);
				ShieldEquip = null;
				hasShield = false;
			}
		}

		public void PlayShieldAnimation(ShieldAnimation anim, float speed) {
			string clip = anim.ToString();
			ShieldObject.animation.CrossFade(clip);
			ShieldObject.animation[clip].speed = speed;
		}
	}
}
