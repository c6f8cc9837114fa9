/*
 * Fills a struct with a tower's stats, reading each one from an AITower when it is constructed.
 */
using UnityEngine;

public struct AITowerAttribute
{
    public int tableID; //基础ID 皮肤ID
    public int facid; //工厂ID
    public float room_range; //房间攻击力加成
    public float tower_basicAtk; //塔基础攻击
    public float tower_basicAtkInterval; //塔基础攻击速度
    public float tower_basicAtkrange; //塔基础攻击范围
    public ContentType tower_atkFunction; //塔类型
    public float tower_snowFx; //减速
    public ChipProp.ChipObject tower_mchip; //芯片的具体信息


    public AITowerAttribute(AITower _aiTower)
    {
        tableID = _aiTower.ID;
        facid = _aiTower.Roomenuid;
        // The room bonus is not read from the tower, so it always starts at zero here.
        room_range = 0;
        tower_basicAtk = _aiTower.BasicAtk;
        tower_basicAtkInterval = _aiTower.BasicAtkInterval;
        tower_basicAtkrange = _aiTower.BasicAtkRange;
        tower_atkFunction = _aiTower.mContentType;
        // The slow value comes from the tower's buffer lookup with key 17, not from a field.
        tower_snowFx = _aiTower.GetMyBufferValue(17);
        tower_mchip = _aiTower.MChip;
        // Logs the attack range every time a struct is built.
        Debug.Log("check tc tower_basicAtkrange " + tower_basicAtkrange);
    }
}
