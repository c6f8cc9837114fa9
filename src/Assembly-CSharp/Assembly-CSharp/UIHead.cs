/*
 * Runs a popup panel where the player picks an avatar and edits a nickname. OnLoad builds one
 * clickable frame per sprite in HeadProp.Inst.headSpriteDic under Content, so a frame's sibling
 * index is the 0-based form of the 1-based headImageIndex. Clicks and edits update
 * currentHeadImageIndex, IsChangeHead and IsChangeName, and JudgeChangeBtnEnable turns those into
 * the confirm button's state. ChangeHeadImage commits the pending name and head, closes the panel
 * and broadcasts UIHeadUpdate. OnHide rolls back any preview that was not confirmed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class UIHead : UIBase
{
    /// 选择的头像暂存
    private int currentHeadImageIndex;
    private Image currentHead;
    private Image SelectImage;
    private RectTransform Content;
    private string openui;
    private  Button HeadFrame;
    private int lastHeadIndex;
    private Button ChangeHeadButton;
    private Image blackbg;
    private Button ChangNameBtn;
    private bool IsChangeName = false;
    private bool IsChangeHead = false;
    private bool IsChange = false;
    private MultiText txt2;
    private Image OK_bg;
   
    private InputField field;
    /// <summary>
    /// Places the panel on the Message layer of UIManager.
    /// </summary>
    public override UILayer Layer
    {
        get
        {
            return UILayer.Message;
        }
    }
    protected override void OnLoad()
    {
        DebugGame.Log("加载成功");   
        this.GetComponent<Button>("background/back").onClick.AddListener(() => {   
            UIManager.Hide<UIHead>();
        });
        this.GetComponent<Button>("background/CloseTxtbtn").onClick.AddListener(() => {
            UIManager.Hide<UIHead>();
        });
        ChangNameBtn= this.GetComponent<Button>("background/HeadPanel/CurrentHead/Image/btn");
        ChangNameBtn.onClick.AddListener(() => {   
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);        
        });
        ChangeHeadButton=this.GetComponent<Button>("background/HeadPanel/ChangeHeadButton");
        ChangeHeadButton.onClick.AddListener(() => {        
            ChangeHeadImage();
        });
        blackbg = this.GetComponent<Image>("background/HeadPanel/ChangeHeadButton/blackbg");     
        SelectImage=this.GetComponent<Image>("SelectImage");     
        field=this.GetComponent<InputField>("background/HeadPanel/CurrentHead/InputField");
        field.onEndEdit.AddListener(OnInputFieldEndEdit);
        Content = this.GetComponent<RectTransform>("background/HeadPanel/Scroll View/Viewport/Content");
        txt2 = this.GetComponent<MultiText>("background/HeadPanel/ChangeHeadButton/blackbg/Txt2");
        OK_bg = this.GetComponent<Image>("background/HeadPanel/ChangeHeadButton/Image");;    
        blackbg.gameObject.SetActive(false);    
        HeadFrame=this.GetComponent<Button>("HeadFrame");
        ///生成所有头像边框        
        for(int i=0;i< HeadProp.Inst.headSpriteDic.Count;i++)
        {
            
            // Frame i shows sprite key i+1, so the dictionary must hold keys 1..Count; for
            // example, head 3 lands at sibling index 2.
            Button clone = GameObject.Instantiate(HeadFrame);
            clone.gameObject.SetActive(true);
            clone.transform.SetParent(Content);
            RectTransform rect = clone.GetComponent<RectTransform>();
            rect.localScale = Vector3.one;
            rect.GetChild(0).GetComponent<Image>().sprite = HeadProp.Inst.headSpriteDic[i+1];
            // The listener captures no index; SelectHeadImage recovers it from the clicked
            // object's sibling position.
            clone.GetComponent<Button>().onClick.AddListener(()=>{
                SelectHeadImage();
            });
        }   
        currentHead=this.GetComponent<Image>("background/HeadPanel/CurrentHead");  
        // Starts the selection marker on the frame of the saved head, which is headImageIndex
        // minus one.
        SelectImage.transform.SetParent( Content.GetChild(HeadProp.Inst.headImageIndex-1));
        SelectImage.transform.localPosition = Vector3.zero;;
        SelectImage.GetComponent<RectTransform>().sizeDelta = Vector2.zero;   
        JudgeChangeBtnEnable();
    }

    private void JudgeChangeBtnEnable()
    {
        // The confirm button is disabled only when the selection equals the saved head and no name
        // change is pending. Either change on its own enables it.
        if(HeadProp.Inst.headImageIndex-1 == currentHeadImageIndex && IsChangeName == false)
        {
            ChangeHeadButton.interactable = false;
        }else
        {
           ChangeHeadButton.interactable = true;
        }
    }

    public void OnInputFieldEndEdit(string username)
    {
        // A name counts as changed only when it is non-empty and differs from the stored one.
        if(username!=HeadProp.Inst.UserName&&username!="")
        {
            IsChangeName=true;  
            // When upNickNameCount is non-zero, the coin panel shows the balance against 20. With
            // fewer coins the name change is dropped: 15 coins shows "15/20" and leaves
            // IsChangeName false.
            if(HeadProp.Inst.upNickNameCount!=0)
            {
                blackbg.gameObject.SetActive(true);
                txt2.text = PlayerProp.Inst.Coin.ToString()+"/20";
                if(PlayerProp.Inst.Coin<20)  IsChangeName = false;      
            }
           JudgeChangeBtnEnable();                         
        }else
        {   
            IsChangeName=false;            
            blackbg.gameObject.SetActive(false);
        }
    }
   
    private void SelectHeadImage()
    {
        DebugGame.Log("_obj");
        // The clicked frame is read from the EventSystem's current selection, because the click
        // handler receives no arguments.
        GameObject _obj = EventSystem.current.currentSelectedGameObject;
        DebugGame.Log("_obj"+_obj.name);
        if(_obj==null) return;
        // The sibling index of the clicked frame is used directly as the 0-based head index.
        currentHeadImageIndex = _obj.transform.GetSiblingIndex();
        //头像没有改变时，确认按钮失效。
        if(currentHeadImageIndex!=HeadProp.Inst.headImageIndex-1)
        {
            IsChangeHead=true;
        }else
        {
            IsChangeHead = false;
        }
        SelectImage.transform.SetParent(Content.GetChild(currentHeadImageIndex));
        SelectImage.transform.localPosition = Vector3.zero;        
        // The preview takes the sprite from the frame's first child, the same Image that OnLoad
        // filled.
        currentHead.sprite=Content.GetChild(currentHeadImageIndex).GetChild(0).GetComponent<Image>().sprite;
        JudgeChangeBtnEnable();
    }

    private void ChangeHeadImage()
    {
        if(IsChangeHead == true) IsChangeHead = false;
        if(IsChangeName ==true)
        {
         // Reads the input field's displayed Text child rather than field.text.
         MultiText  UserName =field.transform.Find("Text").GetComponent<MultiText>();             
         if(UserName.text!="") 
         {   
            // Checks the coin condition again at commit, so a balance that dropped after editing
            // still blocks the rename.
            if(HeadProp.Inst.upNickNameCount != 0 && PlayerProp.Inst.Coin < 20)
            {
                return;
            }
            // After the nickname post completes, the callback rechecks the button and hides the
            // coin panel.
            DateHandle.Inst.PostActivityUpdateNickname(UserName.text,()=>{
                JudgeChangeBtnEnable();
                blackbg.gameObject.SetActive(false);
            });
         }         
         // The local name is updated right away, without waiting for the post's callback.
         HeadProp.Inst.UserName = UserName.text;
         IsChangeName = false;       
        }

        SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
        // Passes the 0-based selection; RefreshHead and OnLoad treat headImageIndex as 1-based.
        HeadProp.Inst.SetHeadImageData(currentHeadImageIndex);  //把当前选中的保存；
        UIManager.Hide<UIHead>();
        // Other listeners, including this panel's own RefereshHead while attached, receive
        // UIHeadUpdate with state 1.
        GlobalNotifier.Notify(EventProp.UIHeadUpdate.Name, new EventProp.UIHeadUpdate(1));
    }
   
    protected override void OnFixedUpdate()
    {
    }
    
    protected override void OnShow(object[] paramObjects)
    {
        UIMainProp.Inst.OnClickButton(true);     
        gameObject.SetActive(true);    
        // Each show resets the panel's fields from HeadProp, discarding any earlier unconfirmed
        // selection.
        openui="";        
        RefreshNickName();
        RefreshHead();
    }

    private void RefreshNickName()
    {
         field.placeholder.GetComponent<MultiText>().text = HeadProp.Inst.UserName;
    }

    private void RefreshHead()
    {     
        // headSpriteDic is keyed by the 1-based index, while Content children and
        // currentHeadImageIndex use the 0-based one.
        currentHead.sprite=HeadProp.Inst.headSpriteDic[HeadProp.Inst.headImageIndex];
        SelectImage.transform.SetParent( Content.GetChild(HeadProp.Inst.headImageIndex-1));   
        currentHeadImageIndex =  HeadProp.Inst.headImageIndex - 1;
        SelectImage.transform.localPosition = Vector3.zero;
        JudgeChangeBtnEnable();
    }

    protected override void OnAttach(object[] paramObjects)
    {
        // Subscribes on attach; OnHide detaches the same handler, so the subscription lasts only
        // while the panel is open.
        GlobalNotifier.Attach(EventProp.UIHeadUpdate.Name, RefereshHead);
    }
    protected override void OnHide()
    {
        // An unconfirmed avatar pick is reverted to the saved sprite when the panel closes.
        if(IsChangeHead==true)
        {
            IsChangeHead = false;
            currentHead.sprite = HeadProp.Inst.headSpriteDic[HeadProp.Inst.headImageIndex];
        }
        if(IsChangeName==true)
        {    
            // Clears typed text that was not saved, so the placeholder shows the stored name next
            // time.
            if(field.text != HeadProp.Inst.UserName)
            {
                MultiText  UserName =field.transform.Find("Text").GetComponent<MultiText>();
                UserName.text = "";
            }               
            blackbg.gameObject.SetActive(false);
            IsChangeName = false;
        }
        GlobalNotifier.Detach(EventProp.UIHeadUpdate.Name, RefereshHead);
    }

    private void RefereshHead(NotifyEvent notifyEvent){

        // The `as` cast expects a UIHeadUpdate, the type ChangeHeadImage sends.
        var state = (notifyEvent as EventProp.UIHeadUpdate).state;

    }
}
