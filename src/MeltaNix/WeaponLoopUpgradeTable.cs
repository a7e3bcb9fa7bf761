/*
 * Holds WeaponLoopUpgradeConfig records indexed on the byte field idItem. The index is rebuilt
 * after every data load.
 */
namespace MeltaNix {
	using FendaRel;

	public class WeaponLoopUpgradeTable : GConfigDataTable<WeaponLoopUpgradeConfig> {
		public WeaponLoopUpgradeTable() : base("ConfigUpgradeWeaponLoopInfi") {
		}

		public WeaponLoopUpgradeConfig GetConfigByID(byte idItem) {
			return FindRecordByIndex<byte>("idItem", idItem);
		}

		protected override void OnDataLoaded() {
			RebuildIndexField<byte>("idItem");
		}
	}
}
