/*
 * A serializable set of boss fields for name, id, hp, damage, skill timing, five skill damages and
 * drops.
 */
using UnityEngine;

[System.Serializable]
public class BossData
{
    public string Name;
    public int Id;
    public float Hp;
    public float Damage;
    public float TimeSkill;
    public float DmgSkill1;
    public float DmgSkill2;
    public float DmgSkill3;
    public float DmgSkill4;
    public float DmgSkill5;
    public int ItemDrop;
    public int CountDrop;
}
