/*
 * Holds one enemy type's stats, filled either by the full constructor or from a SmartFox
 * ISFSObject through SetEnemy.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

[System.Serializable]
public class Enemy
{
    public string id;
    public int hp;
    public int damage;
    public int gold;
    public int def;
    public float minspeed;
    public float maxspeed;
    public float distance;
    /// <summary>
    /// The parameter order puts _def before _gold, which differs from the field order, so callers
    /// must pass them in that order.
    /// </summary>
    public Enemy(string _id,int _hp, int _damage,int _def, int _gold, float _minspeed, float _maxspeed,float _distance)
    {
        this.id = _id;
        this.hp = _hp;
        this.damage = _damage;
        this.def = _def;
        this.gold = _gold;
        this.minspeed = _minspeed;
        this.maxspeed = _maxspeed;
        this.distance = _distance;
    }

    /// <summary>
    /// The empty constructor lets SetEnemy fill in an instance after it has been created.
    /// </summary>
    public Enemy()
    {

    }

    /// <summary>
    /// Each field is read by a key with the same name as the field.
    /// </summary>
    public void SetEnemy(ISFSObject obj)
    {
        id = obj.GetUtfString("id");
        hp = obj.GetInt("hp");
        damage = obj.GetInt("damage");
        def = obj.GetInt("def");
        gold = obj.GetInt("gold");
        minspeed = obj.GetFloat("minspeed");
        maxspeed = obj.GetFloat("maxspeed");
        distance = obj.GetFloat("distance");
    }
}
