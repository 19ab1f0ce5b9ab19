/*
 * Holds one gift's id, gold, energy, diamond and item values, all as strings. It is filled either
 * through the five-argument constructor or from a SmartFoxServer object by SetGiftData.
 */
using System;
using Sfs2X.Entities.Data;
using UnityEngine;

[Serializable()]
public class GiftData
{
    public string id;
    public string gold;
    public string energy;
    public string diamond;
    public string item;

    public GiftData() { }

    public GiftData(string _id, string _gold, string _energy, string _diamond, string _item)
    {
        this.id = _id;
        this.gold = _gold;
        this.energy = _energy;
        this.diamond = _diamond;
        this.item = _item;
    }

    /// <summary>
    /// Overwrites all five fields from keys of the same names, so each value has to be sent as a
    /// UTF string.
    /// </summary>
    public void SetGiftData(ISFSObject obj)
    {
        this.id = obj.GetUtfString("id");
        this.gold = obj.GetUtfString("gold");
        this.energy = obj.GetUtfString("energy");
        this.diamond = obj.GetUtfString("diamond");
        this.item = obj.GetUtfString("item");
    }

}
