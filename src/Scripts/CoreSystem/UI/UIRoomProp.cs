/*
 * Groups the Unity transform, images, level text and indicator GameObjects of one room content
 * button; it holds only references, with no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomContentBtn
{
    public Transform tran;
    public Image clickImg;
    public GameObject lvBg;
    public MultiText lvText;
    public GameObject isup;
    public GameObject peopleImg;//面对建筑的人像
    public GameObject buildImg;
    public GameObject selectedImg;
    public GameObject noPeopleImg;
    public GameObject newImg;
}
