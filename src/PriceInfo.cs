/*
 * Plain value bundle for a price to show: amount, info text and price type code, plus a flag and a
 * position for showing it at a given spot.
 */
using UnityEngine;

public struct PriceInfo
{
    public string info;

    public int value;

    public int pricetype;

    public bool isShowAtPos;

    public Vector3 posShow;

    public PriceInfo(int value, string info, int pricetype, bool isShowAtPos, Vector3 posShow)
    {
        this.value = value;

        this.info = info;

        this.pricetype = pricetype;

        this.isShowAtPos = isShowAtPos;

        this.posShow = posShow;
    }
}
