/*
 * A tab-separated mission wave row read by FileHelpers with the header line skipped. Columns fill
 * the fields in declaration order, and each FieldNullValue turns an empty column into 0.
 */
using FendaRel;
using FileHelpers;


[DelimitedRecordAttribute("\t")]
[IgnoreFirstAttribute(1)]
public class MissionWaveRecord
{
	public ushort ID;
	[FieldNullValue(typeof(int), "0")]
	public  int Mission;
	[FieldNullValue(typeof(byte), "0")]
	public  byte Wave;
	[FieldNullValue(typeof(byte), "0")]
	public  byte Alert;
	[FieldNullValue(typeof(ushort), "0")]
	public  ushort IDZombie;
	[FieldNullValue(typeof(byte), "0")]
	public  byte Number;
	[FieldNullValue(typeof(byte), "0")]
	public  byte Position;
	[FieldNullValue(typeof(float), "0")]
	public	float Speed;
	[FieldNullValue(typeof(float), "0")]
	public	float timeWaitingSpawn;
	[FieldNullValue(typeof(byte), "0")]
	public	byte maxZombies;
}
