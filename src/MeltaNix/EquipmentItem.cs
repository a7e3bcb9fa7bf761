namespace MeltaNix {
	using UnityEngine;

	/// <summary>
	/// A hat or shield worn by a zombie. It takes hits until its HP runs out, then
	/// ZombieEquipment removes it; a zombie whose shield falls goes on as a normal one.
	/// </summary>
	public class EquipmentItem : MonoBehaviour {
		public int totalHp;
		[HideInInspector]
		public int curHP;
		[HideInInspector]
		public ZombieEquipment equipment;
		[HideInInspector]
		public EquipmentType type;

		public void BeHit(int damage) {
			curHP -= damage;
			if (curHP <= 0) {
				curHP = 0;
				equipment.Remove(type);
				if (type == EquipmentType.Shield) {
					equipment.GetComponent<ZombieBase>().stateManager.BeHit(BodyPart.Shield, SkillType.None, true);
				}
			}
		}
	}
}
