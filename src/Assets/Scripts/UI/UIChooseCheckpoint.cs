/*
 * Opens a checkpoint selection screen. OnLoad finds the money, diamond and description texts in
 * the hierarchy and writes fixed strings into them. It wires the back button to hide this screen
 * and the handbook button to show UIZombiesIllustratedHandbook. The other lifecycle overrides only
 * call the UIBase versions.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIChooseCheckpoint : UIBase
{

    /// <summary>
    /// These fields are public, but OnLoad reassigns all three from the hierarchy. Any value set
    /// before loading is replaced.
    /// </summary>
    public Text MoneyNumberText;
    public Text DiamondNumberText;
    public Text TextDescriptionText;
   
    public override UILayer Layer
    {
        get
        {
            return UILayer.Back;
        }
    }

    protected override void OnLoad()
    {
        #region Title
        Transform Title = transform.Find("MainTab/Title");
        MoneyNumberText = Title.Find("Money/MoneyNumberText").gameObject.GetComponent<Text>();
        MoneyNumberText.text = "999";
        DiamondNumberText = Title.Find("Diamond/DiamondNumberText").gameObject.GetComponent<Text>();
        DiamondNumberText.text = "999";
        #endregion

        #region Main
        Transform Main = transform.Find("MainTab/Main");
        TextDescriptionText = Main.Find("TextDescription/Text").gameObject.GetComponent<Text>();
        TextDescriptionText.text = "文字描述";

        // Hides only this screen; showing the handbook at 294 does not hide it.
        Main.Find("BackButton").gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            UIManager.Hide<UIChooseCheckpoint>();
        });

        Main.Find("IllustratedHandbookButton").gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            UIManager.Show<UIZombiesIllustratedHandbook>();
        });

        Text IllustratedHandbookButtonText = Main.Find("IllustratedHandbookButton/Text").gameObject.GetComponent<Text>();
        #endregion

    }

    protected override void OnAttach(object[] paramObjects)
    {
        base.OnAttach(paramObjects);
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    protected override void OnFixedUpdate()
    {
        base.OnFixedUpdate();
    }

  

    protected override void OnHide()
    {
        base.OnHide();
    }

    protected override void OnShow(object[] paramObjects)
    {
        base.OnShow(paramObjects);
    }

}
