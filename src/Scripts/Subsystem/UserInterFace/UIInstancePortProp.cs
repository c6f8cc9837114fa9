/*
 * Places an edge-of-screen icon for the nearest registered zombie, and another for the nearest
 * registered gold box, when that target projects outside the screen. Update alternates two phases:
 * every 0.2 seconds both lists are scanned and the nearest entries are stored in tempTran and
 * goldBoxTran, and on the frames in between those stored targets are projected and the icons
 * placed. Awake must supply both icon transforms before Start, Update or Exit runs, because Reset
 * and both phases dereference them.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIInstancePortProp 
{
    public static readonly UIInstancePortProp Inst = Singleton<UIInstancePortProp>.Inst;
    /// <summary>
    /// The position of every entry is read on each selection pass, so a transform is removed before
    /// it is destroyed.
    /// </summary>
    private List<Transform> showHintZombie = new List<Transform>();     //显示提示的僵尸
    private List<Transform> showHintPackage = new List<Transform>();    //显示提示的金箱
    private Transform zombieImgTran;        //僵尸图片
    private Transform goldBoxImgTran;       //金箱图片
    /// <summary>
    /// Zombie chosen by the last selection pass; null hides the zombie icon.
    /// </summary>
    private Transform tempTran;
    private Transform goldBoxTran;
    /// <summary>
    /// Time.time after which the next selection pass runs; starting at 0 makes the first Update
    /// select.
    /// </summary>
    private float updateTime = 0;

    public void AddShowHintZombie(Transform _tran) {
        showHintZombie.Add(_tran);
    }

    public void RemoveShowHintZombie (Transform _tran) {
        showHintZombie.Remove(_tran);
    }

    /// <summary>
    /// With no hero or an empty list, this hides the icon at once and clears the target.
    /// </summary>
    public void UpdateShowHintZombieList () {
        AICardHero_InstancePort heroCard = InstancePortAIManager.Inst.playerCard;
        if (heroCard == null || heroCard.Tran == null|| this.showHintZombie.Count == 0) {
            zombieImgTran.gameObject.SetActive(false);
            this.tempTran = null;
            return;
        }
           

        Vector3 myPos = heroCard.Tran.position;
        //先对<自身方向>近的，判断<距离>近的
        float targetDis = float.MaxValue;
        Vector3 resultOffset = Vector3.one* float.MaxValue;
        Transform showHintZombie = null;
        // A strictly smaller squared XZ distance means at least one axis offset is smaller too.
        // The net result is the nearest target on the XZ plane, and ties keep the earlier entry.
        // The first entry always passes because both running bests start at float.MaxValue.
        // Example: best offset (3,0,4) gives 25; an entry at (0,0,5) passes the axis test on x,
        // but its 25 is not below 25, so it is skipped.
        foreach (var zombie in this.showHintZombie) {
            Vector3 offset = myPos - zombie.position;
            if (Mathf.Abs(offset.x) < Mathf.Abs(resultOffset.x) || Mathf.Abs(offset.z) < Mathf.Abs(resultOffset.z)) {
                float curDis = offset.x* offset.x + offset.z* offset.z;
                if (curDis < targetDis) {
                    targetDis = curDis;
                    resultOffset = offset;
                    showHintZombie = zombie;
                }
            }
        }
        this.tempTran = showHintZombie;
    }

    /// <summary>
    /// When the stored target falls inside the screen rectangle, the icon is hidden instead of
    /// being placed.
    /// </summary>
    private void UpdateShowHintZombieLast()
    {
        if (tempTran == null) {
            if(zombieImgTran != null && zombieImgTran.gameObject.activeSelf)
            {
                zombieImgTran.gameObject.SetActive(false);
            }
            return;
        }
        Vector3 targetPos = tempTran.position;
        Vector3 targetVertexPos = UIProp.Inst.GetVertexPos(targetPos);
        targetVertexPos.z = 0;
        if(targetVertexPos.x>=0 && targetVertexPos.x<= Screen.width && targetVertexPos.y>=0 && targetVertexPos.y <= Screen.height)
        {
            zombieImgTran.gameObject.SetActive(false);
            return;
        }

        zombieImgTran.gameObject.SetActive(true);
        // Each off-screen axis is pulled in by 50, and the top edge is held a further 200 lower.
        // Example: on 1920x1080, a point at (-300, 1500) becomes (50, 830). An axis already in
        // range keeps its value.
        float spaceX = 50;
        if (targetVertexPos.x < 0)
        {
            targetVertexPos.x = spaceX;
        }else if (targetVertexPos.x > Screen.width)
        {
            targetVertexPos.x = Screen.width - spaceX;
        }

        if (targetVertexPos.y < 0)
        {
            targetVertexPos.y = spaceX;
        }
        else if (targetVertexPos.y > Screen.height)
        {
            targetVertexPos.y = Screen.height - spaceX - 200;
        }

        zombieImgTran.localPosition = targetVertexPos;
    }

    public void AddShowHintGoldBox(Transform _tran)
    {
        showHintPackage.Add(_tran);
    }

    public void RemoveShowHintGodBox(Transform _tran)
    {
        showHintPackage.Remove(_tran);
    }

    /// <summary>
    /// Same selection as the zombie pass, over showHintPackage.
    /// </summary>
    public void UpdateShowHintGoldBoxList()
    {
        AICardHero_InstancePort heroCard = InstancePortAIManager.Inst.playerCard;
        if (heroCard == null || heroCard.Tran == null || showHintPackage.Count == 0)
        {
            goldBoxImgTran.gameObject.SetActive(false);
            this.goldBoxTran = null;
            return;
        }


        Vector3 myPos = heroCard.Tran.position;
        //先对<自身方向>近的，判断<距离>近的
        float targetDis = float.MaxValue;
        Vector3 resultOffset = Vector3.one * float.MaxValue;
        Transform zombieGoldBox = null;
        foreach (var goldBox in showHintPackage)
        {
            Vector3 offset = myPos - goldBox.position;
            if (Mathf.Abs(offset.x) < Mathf.Abs(resultOffset.x) || Mathf.Abs(offset.z) < Mathf.Abs(resultOffset.z))
            {
                float curDis = offset.x * offset.x + offset.z * offset.z;
                if (curDis < targetDis)
                {
                    targetDis = curDis;
                    resultOffset = offset;
                    zombieGoldBox = goldBox;
                }
            }
        }
        this.goldBoxTran = zombieGoldBox;
    }

    /// <summary>
    /// Same placement as the zombie icon, for goldBoxImgTran.
    /// </summary>
    private void UpdateShowHintGoldBoxLast()
    {
        if (goldBoxTran == null)
        {
            if (goldBoxImgTran != null && goldBoxImgTran.gameObject.activeSelf)
            {
                goldBoxImgTran.gameObject.SetActive(false);
            }
            return;
        }
        Vector3 targetPos = goldBoxTran.position;
        Vector3 targetVertexPos = UIProp.Inst.GetVertexPos(targetPos);
        targetVertexPos.z = 0;
        if (targetVertexPos.x >= 0 && targetVertexPos.x <= Screen.width && targetVertexPos.y >= 0 && targetVertexPos.y <= Screen.height)
        {
            goldBoxImgTran.gameObject.SetActive(false);
            return;
        }

        goldBoxImgTran.gameObject.SetActive(true);
        float spaceX = 50;
        if (targetVertexPos.x < 0)
        {
            targetVertexPos.x = spaceX;
        }
        else if (targetVertexPos.x > Screen.width)
        {
            targetVertexPos.x = Screen.width - spaceX;
        }

        if (targetVertexPos.y < 0)
        {
            targetVertexPos.y = spaceX;
        }
        else if (targetVertexPos.y > Screen.height)
        {
            targetVertexPos.y = Screen.height - spaceX - 200;
        }

        goldBoxImgTran.localPosition = targetVertexPos;
    }

    public void Awake(Transform _zombieImgTran, Transform _goldBoxImgTran)
    {
        zombieImgTran = _zombieImgTran;
        goldBoxImgTran = _goldBoxImgTran;
    }

    public void Start()
    {
        Reset();
    }

    /// <summary>
    /// The phases sit in an if/else, so a frame that runs selection does not move the icons. A
    /// newly chosen target's icon first moves on the next frame.
    /// </summary>
    public void Update()
    {
        if (Time.time > updateTime)
        {
            updateTime = Time.time + 0.2f;
            UpdateShowHintZombieList();
            UpdateShowHintGoldBoxList();
        }
        else { 
            UpdateShowHintZombieLast();
            UpdateShowHintGoldBoxLast();
        }
        
    }


    public void Exit()
    {
        Reset();
    }


    /// <summary>
    /// Hides both icons and empties both lists. tempTran and goldBoxTran stay as they are until the
    /// next selection pass, which clears them once it finds the lists empty.
    /// </summary>
    private void Reset()
    {
        zombieImgTran.gameObject.SetActive(false);
        goldBoxImgTran.gameObject.SetActive(false);
        showHintZombie.Clear();
        showHintPackage.Clear();
    }
    
}
