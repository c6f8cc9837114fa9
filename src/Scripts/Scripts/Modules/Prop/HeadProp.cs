/*
 * Holds the player's avatar sprites, the chosen avatar number, the user name and the
 * nickname-change count. Awake loads the sprites and then chooses the starting avatar from saved
 * values or at random. SetHeadImageData stores a new choice in both local storage and the map
 * data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HeadProp  {

    public static readonly HeadProp Inst = Singleton<HeadProp>.Inst;

    public Dictionary<int, Sprite> headSpriteDic = new Dictionary<int, Sprite>();
    public int headImageIndex;
    public string UserName;
    public int upNickNameCount;

    public void Awake()
    {
        int _spriteCount = GameProp.Inst.ABGetSpriteAll(ABProjectEnum.resource_ui_other, "head", true).Length;
        DebugGame.Log("_spriteCount" + _spriteCount);
        for (int i=0; i< _spriteCount; i++)
        {
            Sprite _sprite = GameProp.Inst.ABGetSpriteAll(ABProjectEnum.resource_ui_other, "head", true)[i];
            if (_sprite != null)
            {
                // The keys are 1-based: the sprite at array position 0 gets key 1. A null sprite
                // leaves a gap in the keys.
                headSpriteDic.Add((i + 1), _sprite);
            }

        }
            GetHeadImageIndex();

    }

    public void GetUserName(string userName)
    {
        DebugGame.Log("UserNameTest" + userName);
        UserName = userName;
    }
    public void GetFreeChangeNameCount (int _getFreeChangeName)
    {
        upNickNameCount = _getFreeChangeName;
    }

    public void GetHeadImageIndex()
    {
        // Local storage is checked first, then the map attribute, where 0 means unset in both. If
        // both are unset, a random avatar is picked from 1 to Count inclusive, because Unity's
        // integer Random.Range excludes its maximum.
        if (ReadWrite.Inst.SysHead.Read() != 0)
        {
            DebugGame.Log("SysHead" + ReadWrite.Inst.SysHead.Read());
            headImageIndex = ReadWrite.Inst.SysHead.Read();
            return;
        }
        if (MapManagerProp.Inst.GetAttribute().head != 0)
        {
            headImageIndex = MapManagerProp.Inst.GetAttribute().head;
            DebugGame.Log("MapManagerProp"+ headImageIndex);
            return;
        }
        DebugGame.Log("要改成Head总表的值");
        headImageIndex = Random.Range(1, headSpriteDic.Count + 1);
    }

    public void SetHeadImageData(int currentHeadImageIndex)
    {
        // The argument is 0-based, so picking the first avatar stores 1 to match the dictionary
        // keys. It is saved locally and in the map data, and the map JSON is written right away.
        headImageIndex = currentHeadImageIndex + 1;
        ReadWrite.Inst.SysHead.Write(headImageIndex);
        MapManagerProp.Inst.GetAttribute().head = currentHeadImageIndex+1;
        MapManagerProp.Inst.WriteMapDateJson();
        DateHandle.Inst.KeepTimeCalculateRefresh();
    }
}
