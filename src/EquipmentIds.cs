/// <summary>
/// Value type that groups three equipment ids, all set together through the constructor.
/// </summary>
public struct EquipmentIds
{
    public int idZB;
    public int idHat;
    public int idShield;
    public EquipmentIds(int idZB, int idHat, int idShield)
    {
        this.idZB = idZB;
        this.idHat = idHat;
        this.idShield = idShield;
    }
}
