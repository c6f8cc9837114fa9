using UnityEngine;

public class ChipMsg  {
    //显示一类新芯片需要 精灵、 碎片显示

    //精灵获取id
    public int id;
    public int num; //碎片数量
    public int addNum; //新增碎片数量

    public ChipMsg(int _id,int _num, int _addNum) {
        this.id = _id;
        this.num = _num;
        this.addNum = _addNum;
    }
}
