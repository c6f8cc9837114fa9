/*
 * Spawns zombies for a cutscene. Start creates one zombie at each child of "startA" and of
 * "startB". Each "startB" child also gets its own next-spawn time, and Update keeps spawning there
 * on a random interval. Each zombie is parented under "zombies", walks toward the children of
 * "endC", and is tracked in cgZombieList until it removes itself on death.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;

/// <summary>
/// 故事线 僵尸的生成
/// </summary>
public class CGZombieManage : MonoBehaviour
{
    /// <summary>
    /// Minimum and maximum seconds between spawns at a moving spawn point; GetRanTime reads indexes
    /// 0 and 1.
    /// </summary>
    [SerializeField] private float[] creatTime = new []{1f,2f};
    
     Dictionary<Transform,float> creatTranDic = new Dictionary<Transform, float>();
    /// <summary>
    /// Holds the same spawn points as the dictionary keys, so Update can walk them by index while
    /// overwriting their times.
    /// </summary>
    List<Transform>dicListKey = new List<Transform>();

    private List<CGZombie> cgZombieList = new List<CGZombie>();

    public void RecyleZombie(CGZombie _zombie)
    {
        if (cgZombieList.Contains(_zombie))
        {
            cgZombieList.Remove(_zombie);
        }
    }
    void Start()
    {
        //创造静止的僵尸
        foreach (Transform tran in transform.Find("startA"))
        {
            CreatZombie(tran);
        }
        //创造运动的僵尸
        foreach (Transform tran in transform.Find("startB"))
        {
            creatTranDic.Add(tran,GetRanTime());
            dicListKey.Add(tran);
            CreatZombie(tran);
        }
        
        
        
    }

    void CreatZombie(Transform _tran)
    {
        // The cap is checked before adding, so a count of 100 still spawns one more, and spawning
        // then stops at 101.
        if (cgZombieList.Count > 100)
        {
            return;
        }
        
        var go = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_zombie,
            "zombie"+AIManager.Inst.GetZombieID(1), true);
        go.transform.position = _tran.position;
        go.transform.rotation = Quaternion.Euler(DAnalysisMethod.Inst.GetInspectorRotationValueMethod(_tran));
        var parent = transform.Find("zombies");
        go.transform.SetParent(parent);

        var endC = transform.Find("endC");

        var com = go.AddComponent<CGZombie>();
        com.Born(endC,parent,this);
        cgZombieList.Add(com);
    }

    private float GetRanTime()
    {
        // With Time.time 12 and the default range, the next spawn lands between 13 and 14.
        return Time.time+Random.Range(creatTime[0], creatTime[1]);
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < dicListKey.Count; i++)
        {
            Transform tran = dicListKey[i];
            // Each point spawns at most once per frame, however late the frame is.
            if (Time.time > creatTranDic[tran])
            {
                CreatZombie(tran);
                creatTranDic[tran] = GetRanTime();
            }
        }
    }
}
