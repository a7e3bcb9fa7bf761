/*
 * A battle info id paired with an icon id and a position byte, where the position follows the
 * config that GameController returns for that id.
 */
using UnityEngine;
using MeltaNix;

public struct BattleIconSlot{
	public int battleInfoID;
	public byte idPosition;
	public byte iconID;

	public BattleIconSlot(int battleInfoID , byte iconID, byte idPosition){
		this.battleInfoID = battleInfoID;
		this.iconID = iconID;
		this.idPosition = idPosition;
		// The position passed in is overridden by the config's idPosition whenever a config exists
		// for the id.
		this.RecheckID();
	}

    /// <summary>
    /// iconID always starts at 0, and the position comes from the config, or is 0 when no config is
    /// found.
    /// </summary>
    public BattleIconSlot(int battleInfoID) {
        this.battleInfoID = battleInfoID;
        var config= SingletonMono<GameController>.instance.GetConfigByID(battleInfoID);
        if (config != null)
        {
            iconID = 0;
            idPosition = config.idPosition;
        }
        else
        { 
            iconID = 0;
            idPosition = 0;
        }
    }

	public void RecheckID(){
		var config = SingletonMono<GameController>.instance.GetConfigByID(battleInfoID);
		if( config != null && config.idPosition != idPosition){
			idPosition = config.idPosition;
		}
	}
}
