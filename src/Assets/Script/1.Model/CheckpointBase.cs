/*
 * Marks a checkpoint object with the creation type and AI handed to Init, readable later through
 * CreatType and ai.
 */
using CS;
using UnityEngine;
using static AIBase;

public class CheckpointBase : MonoBehaviour
{
    public CheckpointManager.CreatType CreatType { get => creatType;}

    private CheckpointManager.CreatType creatType;//ai创建类型
    public AIBase ai;
    public void Init(CheckpointManager.CreatType _creatType, AIBase _ai)
    {
        creatType = _creatType;
        this.ai = _ai;
    }
}
