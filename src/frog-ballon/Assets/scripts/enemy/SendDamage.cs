/*
 * Holds a damage amount paired with an X coordinate.
 */
using UnityEngine;

public class SendDamage {
    public int dmg;
    public float x;
    public SendDamage(int _dmg, float _x) {
        dmg = _dmg;
        x = _x;
    }
}
