/// <summary>
/// 英雄属性
/// </summary>
public class HeroAttribute
{
    //共有
    public int ID;
    
    //随机
    public int remainder;
    public bool isNew;
    //本地
    public int level = 1;
    /// <summary>
    /// Starts at -1; GetMaxLeve gives 0 then, 5 at order 0, 15 at order 2.
    /// </summary>
    public int order = -1;
    /// <summary>
    /// -1 means unbound; BindingRoom sets both fields, UntyingRoom resets both to -1.
    /// </summary>
    public int workRoom = -1;
    public int bindingPosition = -1;

    public HeroAttribute(int _id)
    {
        this.ID = _id;
    }

    /// <summary>
    /// 解绑工作间和位置
    /// </summary>
    public void UntyingRoom()
    {
        workRoom = -1;
        bindingPosition = -1;
    }

    /// <summary>
    /// 绑定工作间和位置
    /// </summary>
    /// <param name="_roomId"></param>
    /// <param name="_position"></param>
    public void BindingRoom(int _roomId, int _position)
    {
        workRoom = _roomId;
        bindingPosition = _position;
    }

    /// <summary>
    /// Five levels per order step, computed as (order + 1) * 5.
    /// </summary>
    public int GetMaxLeve => (order + 1) * 5;
}

public class ObtainCardData
{
    public int id;
    public int currentNum;
    public bool ftftAcquire;
}
