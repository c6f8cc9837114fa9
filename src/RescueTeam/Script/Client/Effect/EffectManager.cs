/*
 * Spawns effect objects from ObjectPoolTemp, parents them under the Transform given to Awake and
 * moves them to a given position. Each creation first asks GetCheckpointEffect for a substitute;
 * only when it returns null is the named prefab loaded from an effect bundle. A nonzero duration
 * sets a CloseEffect closeTime on the object. The delayed variants run the same creation later
 * through DoTweenManager callbacks.
 */
using UnityEngine;

public class EffectManager
{
    public static readonly EffectManager Inst = Singleton<EffectManager>.Inst;

    private Transform transform;

    public Transform Tran
    {
        get { return transform; }
    }

    /// <summary>
    /// Call before creating effects, since every creation parents its object under this Transform.
    /// </summary>
    public void Awake(Transform _tran) {
        transform = _tran;
    }

    /// <summary>
    /// The whole creation, including the checkpoint substitution check, runs only when the delay
    /// ends, so the caller gets no object back.
    /// </summary>
    public void CreatEffectDelay(float _delayTime, string _name, Vector3 _strtPos, float _duration = 0.0f) {
        DoTweenManager.Inst.DelayCallback(_delayTime, () =>
        {
            CreatEffect(_name, _strtPos, _duration);
        });
    }

    public void CreatEffectDelayHeroSkill(float _delayTime, string _name, Vector3 _strtPos, float _duration = 0.0f)
    {
        DoTweenManager.Inst.DelayCallback(_delayTime, () =>
        {
            CreatEffect_HeroSkill(_name, _strtPos, _duration);
        });
    }

    public void CreatEffectDelayHeroSkillRotate(float _delayTime, string _name, Vector3 _strtPos, Quaternion _rotation, float _duration = 0.0f)
    {
        DoTweenManager.Inst.DelayCallback(_delayTime, () =>
        {
            var effect = CreatEffect_HeroSkill(_name, _strtPos, _duration);
            // CreatEffect_HeroSkill sets parent, position and scale only, so rotation is applied
            // here afterwards.
            effect.transform.rotation = _rotation;
        });
    }

    public GameObject CreatEffect(string _name, Vector3 _strtPos, float _duration = 0.0f) {
        GameObject obj = GetCheckpointEffect(_name);
        if (obj == null)
        {
            //'resource/prefab/effect'
            obj = ObjectPoolTemp.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_effect, _name);
        }

        obj.transform.SetParent(transform);
        obj.transform.position = _strtPos;
        // With the default 0, CloseEffect is not touched, so any CloseEffect already on the object
        // keeps its old closeTime.
        if (_duration != 0.0f)
        {
            obj.AddEffectClose(_duration);
        }
        return obj;
    }

    /// <summary>
    /// The caller picks the bundle here, but a checkpoint substitute still takes priority over it.
    /// </summary>
    public GameObject CreatEffect(ABProjectEnum _path,string _name, Vector3 _strtPos, float _duration = 0.0f)
    {
        GameObject obj = GetCheckpointEffect(_name);
        if (obj == null)
        {
            obj = ObjectPoolTemp.GetInstance().ABGetObj(_path, _name);
        }

        obj.transform.SetParent(transform);
        obj.transform.position = _strtPos;
        if (_duration != 0.0f)
        {
            obj.AddEffectClose(_duration);
        }
        return obj;
    }

    public GameObject CreatEffect_HeroSkill(string _name, Vector3 _strtPos, float _duration = 0.0f)
    {
        GameObject obj = GetCheckpointEffect(_name);
        if (obj == null)
        {
            //'resource/prefab/effect/heroskill'
            obj = ObjectPoolTemp.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_effect_heroskill, _name);
        }

        obj.transform.SetParent(transform);
        obj.transform.position = _strtPos;
        // Checkpoint gives 1.7 on each axis and TempCamp 1.5, while Explore, Main and any other
        // module keep 1. The scale is set outright, so it also applies to a checkpoint substitute.
        float scaleFactor = 1f;
        switch (GameProp.Inst.FunModule)
        {
            case FunModuleEnum.Explore:
            case FunModuleEnum.Main:
                scaleFactor = 1f;
                break;
            case FunModuleEnum.Checkpoint:
                scaleFactor = 1.7f;
                break;
            case FunModuleEnum.TempCamp:
                scaleFactor = 1.5f;
                break;
            default:
                break;
        }
        obj.transform.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
        if (_duration != 0.0f)
        {
            obj.AddEffectClose(_duration);
        }
        return obj;
    }

    /// <summary>
    /// Gives a substitute only in the Checkpoint module when Checkpoint2Sp reads 2 or more and the
    /// name is exactly "zombieDie" or contains "begin", which is case-sensitive. For example,
    /// "bossbegin" with a reading of 2 yields the LucencyEffect object, and with a reading of 1
    /// yields null.
    /// </summary>
    public GameObject GetCheckpointEffect(string _name)
    {
        if (GameProp.Inst.FunModule == FunModuleEnum.Checkpoint)
        {
            bool isGetCheckpointPrefab = false;
            if (ReadWrite.Inst.Checkpoint2Sp.Read() >= 2)
            {
                if (_name=="zombieDie")
                {
                    isGetCheckpointPrefab = true;
                }
                if (_name.Contains("begin"))
                {
                    isGetCheckpointPrefab = true;
                }
            }

            if (isGetCheckpointPrefab)
            {
                return ObjectPoolTemp.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_checkpoint, _name: "LucencyEffect");
            }
        }
        return null;
    }

    /// <summary>
    /// Counterpart to the ABGetObj calls above: effects go back to ObjectPoolTemp through
    /// RecycleObj.
    /// </summary>
    public void Rrecycling(GameObject _obj) {
        ObjectPoolTemp.GetInstance().RecycleObj(_obj);
    }
}
