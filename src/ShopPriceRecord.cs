/*
 * Tab-separated shop price row that skips its header; columns for iOS, wp8 and nIA follow the base
 * value, price and bonus.
 */
using UnityEngine;

using FileHelpers;

/// <summary>
/// Shop price record.
/// </summary>
[IgnoreFirst(1)]
[DelimitedRecord("\t")]
public class ShopPriceRecord
{
    public byte index;

    public int value;

    /// <summary>
    /// An empty cell in a field marked FieldNullValue reads as the given default instead of failing
    /// to parse, so rows may leave these columns blank.
    /// </summary>
    [FieldNullValue(typeof(int), "0")]
    public int oldValue;

    public byte typeA;

    public float Price;

    public byte priceType;

    public short paymentIdx;

    public short bonus;

    public string icon;

    public byte tagIndex;

    [FieldNullValue(typeof(byte), "0")]
    public byte idText;

    [FieldNullValue(typeof(int), "0")]
    public int iOSValue;

    [FieldNullValue(typeof(float), "0.0")]
    public float iOSPrice;

    [FieldNullValue(typeof(short), "0")]
    public short iOSBonus;

    [FieldNullValue(typeof(int), "0")]
    public int wp8Value;

    [FieldNullValue(typeof(float), "0")]
    public float wp8Price;

    [FieldNullValue(typeof(short), "0")]
    public short wp8Bonus;

    /// <summary>
    /// nIAID is a string, so an empty cell becomes the text 0 rather than a number.
    /// </summary>
    [FieldNullValue(typeof(string), "0")]
    public string nIAID;

    [FieldNullValue(typeof(int), "0")]
    public int nIAValue;

    [FieldNullValue(typeof(int), "0")]
    public int nIAPrice;

    [FieldNullValue(typeof(short), "0")]
    public short nIABonus;
}
