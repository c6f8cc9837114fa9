/*
 * Animates three reels, the children named "0", "1" and "2", and stops each on a requested entry.
 * ClickPlay puts the reels back at y 0 and stores the target names, an earliest stop time and a
 * callback. Update then steps every spinning reel through UpdateDown each frame. A reel stops only
 * on a step that rotates its children, and only once the minimum time has passed and the child now
 * at index 2 is named after its target. The reels stop in the order 0, 1, 2, and the callback
 * fires when reel 2 stops.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SlotMachine : MonoBehaviour
{
    /// <summary>
    /// Step counter for each reel. UpdateDown resets it to 0 on the step that reaches moveNum, so
    /// with moveNum 5 it cycles through 1 to 5.
    /// </summary>
    int[] moveAdd = new int[3];
    bool[] playArray = new bool[3] { false, false, false };
    int[] showArray = new int[3] { 0, 1, 2 };
    public float MinTime = 3f;
    private float minTime;

    float moveFx = 0.5f;
    float moveLen;
    int moveNum = 5;

    void RefreshPosition()
    {
        for (int i = 0; i < 3; i++)
        {
            var rect = transform.Find(i.ToString()).GetComponent<RectTransform>();
            var pos = rect.anchoredPosition;
            pos.y = 0f;
            rect.anchoredPosition = pos;
        }
    }

    private Action callBackAc;

    public void ClickPlay(int _one, int _two, int _three, Action _callAc)
    {
        RefreshPosition();
        playArray[0] = true;
        playArray[1] = true;
        playArray[2] = true;
        showArray[0] = _one;
        showArray[1] = _two;
        showArray[2] = _three;
        // This is an absolute deadline: with MinTime 3 and a click at Time.time 10, no reel can
        // stop before 13.
        minTime = MinTime + Time.time;
        callBackAc = null;
        callBackAc = _callAc;
        ControlBtn(true);
    }

    void Start()
    {
        var layout = transform.Find("1").GetChild(1);
        // The step size is half the height of child 1 of reel "1", so five steps move the items by
        // 2.5 of those heights before the rotation.
        moveLen = layout.GetComponent<RectTransform>().rect.height * moveFx;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            ClickPlay(1, 2, 2, () => { Debug.Log("打印"); });
        }
        for (int i = 0; i < 3; i++)
        {
            if (playArray[i])
            {
                string name = "";
                var isPlay = UpdateDown(i, out name);
                // name stays empty except on a rotation step, so a stop can only happen on the
                // frame where the layout lays the children out again.
                if (Time.time > minTime && isPlay && name == showArray[i].ToString())
                {
                    switch (i)
                    {
                        case 0:
                            playArray[i] = false;
                            break;
                        case 1:
                            // The reels are visited 0, 1, 2 within one frame, so reel 1 may stop
                            // in the same frame as reel 0.
                            if (!playArray[0])
                            {
                                playArray[i] = false;
                            }
                            break;
                        case 2:
                            if (!playArray[1] && playArray[i])
                            {
                                playArray[i] = false;
                                callBackAc?.Invoke();
                                ControlBtn(false);
                            }
                            break;
                    }
                }
            }
        }
    }

    bool UpdateDown(int _i, out string _imageName)
    {
        var tran = transform.Find(_i.ToString());
        _imageName = "";
        var add = moveLen * Vector3.down;
        foreach (RectTransform item in tran)
        {
            item.localPosition += add;
        }
        moveAdd[_i]++;
        var isEnter = moveAdd[_i] == moveNum;
        if (isEnter)
        {
            tran.GetChild(tran.childCount - 1).SetSiblingIndex(0);
            _imageName = tran.GetChild(2).name;
        }
        // The layout components stay off between rotations so they don't override the manual
        // position moves. Turning them on at a rotation lays the children out again in their new
        // sibling order.
        tran.GetComponent<ContentSizeFitter>().enabled = isEnter;
        tran.GetComponent<VerticalLayoutGroup>().enabled = isEnter;
        if (isEnter)
        {
            moveAdd[_i] = 0;
        }
        return isEnter;
    }

    void ControlBtn(bool _isEnter)
    {

    }
}
