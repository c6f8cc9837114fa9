/*
 * Holds references to the parts of one room button: its ID, transform, click image, level
 * background and text, and several status marker objects. It has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using static EventProp;
// RoomContentBtn类
public class RoomContentBtn
{
    public int ID;
    public Transform tran;
    public Image clickImg;
    public GameObject lvBg;
    public MultiText lvText;
    public GameObject isup;
    public GameObject peopleImg;
    public GameObject buildImg;
    public GameObject selectedImg;
    public GameObject noPeopleImg;
    public GameObject unlockImg;
    public GameObject newImg;
}
