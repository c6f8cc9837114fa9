/*
 * Runs a kennel of up to four dogs, one per content position. A dog is spawned at its instrument
 * when the slot is loaded at start or first reaches level 1, and each slot's hourly vitality
 * recovery is read from that instrument's buffer 42. It also saves dog vitality to the map data
 * and hands out rest spot names without repeats; the taken names are freed at hour 21.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 狗舍
/// </summary>
public class KennerRoom : BaseRoom
{
    /// <summary>
    /// Indexed by content position, so _pos must be between 0 and 3.
    /// </summary>
    AIDog[] dogs = new AIDog[4];



    /// <summary>
    /// Per-slot recovery rate, refreshed by UpgradeContent and read through GetVitalityRecover.
    /// </summary>
    float[] vitalityPerHour = new float[4];//每小时恢复的生命值

    protected override void OnUnlock()
    {
        for (int i = 0; i < roomInfo.allContent_Level.Length; i++)
        {
            roomInfo.AllContent_Level(i);
        }
    }
    public override void HourToBroadcast(float _h)
    {
        if (_h==21)
        {
            // Clears every reserved rest spot at hour 21, so all names can be picked again.
            stopovers.Clear();
        }
        base.HourToBroadcast(_h);
    }
    protected override void OnContentUpgrade(int _pos)
    {
        base.OnContentUpgrade(_pos);
        // A dog is spawned only when the slot's level is exactly 1 after the upgrade; higher
        // levels just refresh the recovery rate.
        if (roomInfo.AllContent_Level(_pos)==1)
        {
           //创建一直小狗
           UnlockContent(roomInfo.AllContent_Facid(_pos), (byte)_pos, false);
        }
        UpgradeContent(roomInfo.AllContent_Facid(_pos),(byte)_pos);
    }

    protected override void OnCreateAIInstrument(int _currentId, bool _isStart, int _pos, AIInstrument _ai)
    {
        base.OnCreateAIInstrument(_currentId, _isStart, _pos, _ai);
        if (_isStart)
        {
            var t_roomContent = TRoomcontentReader.Lookup(_currentId);
            if (t_roomContent != null)
            {
                UnlockContent(t_roomContent.Facid, (byte)_pos, _isStart);
            }
            UpgradeContent(roomInfo.AllContent_Facid(_pos), (byte)_pos);
        }
    }

    private void UnlockContent(int _contentId,byte _pos , bool _start)
    {
        // Random rotation about the Y axis only, used as the dog's starting facing.
        Vector3 pos = new Vector3(0, UnityEngine.Random.Range(0f, 360f), 0);
        var _ai = GetInstrument(_contentId);
        // No dog is created if the instrument can't be found, so that slot stays null.
        if (_ai != null)
        {
            dogs[_pos] = AIManager.Inst.CreatAIDog(this, _pos, _ai.Tran.position,pos, _start);
            if (dogs[_pos] != null)
            {
                dogs[_pos].BrokenLineChangeState();
            }
        }
    }
    private void UpgradeContent(int _contentId, byte _pos)
    {
        vitalityPerHour[_pos] = FindAIInstrumentForBite(_pos).GetMyBufferValue(42);
    }
    public float GetVitalityRecover(int _pos)
    {
        return vitalityPerHour[_pos];
    }

    public void SaveDogVitality() 
    {
        // Writes one value per slot, joined by commas, with 0 for empty slots, for example
        // "10,0,25,0".
        string temp = "";
        for (int i = 0; i < dogs.Length; i++)
        {
            float vitality = 0;
            if (dogs[i] != null)
            {
                vitality = dogs[i].Vitality;
            }
            temp += vitality.ToString();
            if (i<dogs.Length-1)
            {
                temp += ",";

            }
        }
        MapManagerProp.Inst.GetMapCurrent().attribute.dogVitality = temp;
        MapManagerProp.Inst.WriteMapDateJson();
    }
    private List<string> stopovers = new List<string>();
    public string GetStopoverName()
    {
        string returnStr="";
        // Keeps drawing a random entry from the comma-split Dogfreetime list until it finds one
        // that is not empty and not already taken; the list is re-read on every draw.
        while (stopovers.Contains(returnStr) || returnStr=="")
        {
            var paths = PublicFunction.SplitStringToString(MapManagerProp.Inst.GetCurrentCampDate().Dogfreetime,',');
            int length = paths.Count;
            int ran = UnityEngine.Random.Range(0, length);
            returnStr = paths[ran];
        }
        // Reserves the name until LeaveStopover or the hour-21 reset.
        stopovers.Add(returnStr);
        return returnStr;
    }
    public void LeaveStopover(string _stopover)
    {
        if (stopovers.Contains(_stopover))
        {
            stopovers.Remove(_stopover);
        }
    }
}
