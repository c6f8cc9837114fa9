/*
 * Holds game-wide state and helper routines for the running game. The state covers flags, the
 * current scene module, screen-scale values, the set of asset bundles accepted as local, and a
 * saved record of which help screens were seen. Awake builds localABList from a name,md5 list
 * checked against a stored md5 map, and IsLocalAB reads it. Start, Update, Exit and Reset pass
 * lifecycle calls on to other managers in a fixed order. The AB* methods wrap LoadABManager and
 * build every bundle file name as the enum name plus ".assetbundle". The remaining methods walk a
 * Transform and all of its descendants to change colliders, renderers, shader properties, trails
 * or particles.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using System.Timers;

using Task = System.Threading.Tasks.Task; // 导入命名空间


/// <summary>
/// 全局数据
/// </summary>
public class GameProp
{
    /// <summary>
    /// Static handle taken once from Singleton&lt;GameProp&gt;.Inst when the type is initialised.
    /// Other code reaches this shared state through it.
    /// </summary>
    public static readonly GameProp Inst = Singleton<GameProp>.Inst;

    /// <summary>
    /// Mathf.Pow returns the float 1e6, and casting it to int gives 1000000.
    /// </summary>
    public int onFire = (int)Mathf.Pow(10, 6);
    public bool isUpdate = true;
    /// <summary>
    /// The f suffix forces float division. Plain 1/12 would be integer division and give 0; as
    /// written the value is about 0.0833, and byThen2 is about 0.1667.
    /// </summary>
    public readonly float byThen = 1 / 12f;
    public readonly float byThen2 = 1 / 6f;

    /// <summary>
    /// 3600 * 24 = 86400.
    /// </summary>
    public readonly int dayS = 3600 * 24;//一天的秒数

    public bool isGuide;//是否用引导包
    /// <summary>
    /// Not stored. It asks UIManager on each read whether the UIGuide panel is open.
    /// </summary>
    public bool IsGuideTemp { get { return UIManager.GetTranOpen<UIGuide>(); } }
    public bool IsTest;//是否开启测试用数据

    /// <summary>
    /// Holds a default-constructed config until ReadMyGmaeConfig replaces it with the one parsed
    /// from the bundle.
    /// </summary>
    private MyGameConfig myGameConfig = new MyGameConfig();//游戏数据配置表
    public MyGameConfig MyGameConfig { get { return this.myGameConfig; } }
    //是否开启引导
    public bool IsGuideOpen;
    public string urlPre = "http://sim.download.lanmerel.com/hsn/ms/MS_Chief/";

    //存储本地资源名称 以及md5码格式  文件名,md5
    public List<string> localABList = new List<string>();

    //是否不让退出游戏
    public bool isLockExitGame = false;
    //场景状态
    private FunModuleEnum funModule;
    /// <summary>
    /// The IsCheckpoint, IsTempCamp and IsInstancePort properties, and the switch in Reset, all
    /// read this value.
    /// </summary>
    public FunModuleEnum FunModule { get { return funModule; } set { funModule = value; } }
    //当前是否在关卡/临时营地/副本场景
    public bool IsCheckpoint { get { return funModule == FunModuleEnum.Checkpoint; } }
    public bool IsTempCamp { get { return funModule == FunModuleEnum.TempCamp; } }
    public bool IsInstancePort { get { return funModule == FunModuleEnum.InstancePort; } }

    /// <summary>
    /// 判断是否是本地ab
    /// </summary>
    /// <param name="_name"></param>
    /// <returns></returns>
    public bool IsLocalAB(string _name)
    {
        // Uses a linear List.Contains. The list stays empty until Awake fills it, so before that
        // every name returns false.
        return localABList.Contains(_name);
    }

    //临时vector3
    public Vector3 temp;

    public bool isLoginShow;//游客登录后展示弹窗是否已关闭。

    public bool isFirstLogin;

    /// <summary>
    /// Set in Start to the number of screen pixels that lie outside the safe area's height.
    /// </summary>
    public float offset_Height;

    /// <summary>
    /// Loaded lazily. SetJson_Help and Get_HelpData call ReadJson_Help first while this is still
    /// null.
    /// </summary>
    private HelpRecord curHelpRecord;
    /// <summary>
    /// Parsed copy of curHelpRecord.openRooms as integers, used for Contains lookups. It is rebuilt
    /// whenever ReadJson_Help runs.
    /// </summary>
    private List<int> curHelpRecord_rooms;

    public bool isABTest;

    /// <summary>
    /// Semicolon-separated entries of the form "bundle name,md5". Awake parses it in the same way
    /// as the Resources text and uses it in place of that text on one hard-coded application
    /// version.
    /// </summary>
    private readonly string localABStr = "animator_arms_auto.assetbundle,e2aab20f1e4762ce5a4a1f53789794fd;animator_arms_remote.assetbundle,c2c73c13b3319524a012db8e01f97421;animator_arms_weapon.assetbundle,dd47de8c78244655c53f5e8bda32c68c;animator_card_10kelly.assetbundle,c968ce5507969b777a7614710896ea97;animator_card_11hunter.assetbundle,319a1e5676896a62317e7a678f0f525b;animator_card_15more.assetbundle,be15f4ebad07fa79ef7395c4149ad8de;animator_card_16christine.assetbundle,552d97486252424fb817dbcafab7b81c;animator_card_17page.assetbundle,2a79f4b80f989ce19b6d9fbdb1efd3b0;animator_card_18sedick.assetbundle,14e006077ff36fb6f82030d9e70d9812;animator_card_1abode.assetbundle,7740790210175986311a37b80c86a49f;animator_card_2hank.assetbundle,17b5b9ab2dde13f798ab0e521589b30a;animator_card_3cairnster.assetbundle,f84d41b5a8cd6b162f28a4e8acf2dd67;animator_card_6wood.assetbundle,0d12a929ed5108140c476cf2757df765;animator_card_7peterson.assetbundle,7aa0d0dc32368ce77777b20fc805ee02;animator_card_8muriel.assetbundle,c859ed9bf2cb58aa251b0387dee4e47d;animator_card_9hardy.assetbundle,4e60f7d49ea5c6d7e5a748121db37f9f;animator_guide_man.assetbundle,eeb9bea6c92d36e4384caa629bed426f;animator_guide_manguide.assetbundle,514fa449397960774cdd7def6ed7dd24;animator_guide_man_temp.assetbundle,f1de542fee426b01ff6cd5e46855ea57;animator_normal.assetbundle,b142e804917b8d6a4210b857fe4d77c4;animator_normal_exclusive.assetbundle,12bfe064982ebd5595da73fc4fe9842c;animator_normal_general.assetbundle,9300e059985078e4df5ccc20329dd2d9;art_baker_customdata.assetbundle,7a455d10ce69109c20c1bccce8a438c6;art_baker_material_bangongdibao.assetbundle,a5795412e1d2e4e255866c2872b943b9;art_baker_material_baojiegongcheng.assetbundle,f47ad5e470e959deb5da46c06955f32d;art_baker_material_cangkutansuo.assetbundle,a397a3083431fa04872e4a461cc8ae66;art_baker_material_damen.assetbundle,289ac386386628f3897da5d32ba92852;art_baker_material_shitang.assetbundle,d7d2935ca66a2a66704dca08f77b18f5;art_baker_material_shuidianfang.assetbundle,dc8ecd9e5696a9e0ae36573a560eaaef;art_baker_material_sushe.assetbundle,c27aadc99866d20b9fd1e46e4f28142a;art_baker_material_tongyong.assetbundle,b5518c34a7f619c56b68b5f10bca67a2;art_baker_material_xunluodui.assetbundle,b8215c92285f74801b8bc440a3b6ba96;art_baker_material_yiwushi.assetbundle,b48e978183d596207a90493fb0302c98;art_baker_texture_bangongshi.assetbundle,9fbeb69b3a3a42d9cbe3881ce0bfba3c;art_baker_texture_baojiegongcheng.assetbundle,5d02edc8b13146143d7aaecda711872c;art_baker_texture_cangkutansuo.assetbundle,ef684ef938b0dae0c3f9b69e8ab9c2f1;art_baker_texture_damen.assetbundle,0531634d0a811258d8039f16ea1af78f;art_baker_texture_goushe.assetbundle,099f48e0f8c933c7c41a8ed4723f93ac;art_baker_texture_shitang.assetbundle,65602e90f0967966fbd819f4147de990;art_baker_texture_shuidianfang.assetbundle,4f3501b4dff99b6b9854be64f2b39787;art_baker_texture_sushe.assetbundle,fa995aefaf1faae37c5752939c1e5858;art_baker_texture_xunluo.assetbundle,edd89bcf3bae40fbec5b034ed07b92d9;art_baker_texture_yiwushi.assetbundle,3857118562d2bb2f8dad520c428c59c7;art_shader.assetbundle,0e86523c74304e92d77e61c817dfe147;art_sound_timeline.assetbundle,f85e8ddeb00a1ebe49dd11bf5a2564ce;art_ui_face_10uimake.assetbundle,81287694f9d082da00fbe8875cbc0e7e;art_ui_face_1uimain.assetbundle,0281724de08846966430b19255f5bb3c;art_ui_face_2uilevel.assetbundle,5637324ec9de6890d4f04e0b80ee36ad;art_ui_face_3uishop.assetbundle,de64b460517eae07259a3efea8550da9;art_ui_face_4uicard.assetbundle,2a9a96cef4a347adc6cd01d5515d4823;art_ui_face_5uicamp.assetbundle,c8c238934d407b87d5fda693e532c9a9;art_ui_face_7uicommon.assetbundle,a02d108c0ea9ba69566314ef8ee0931c;art_ui_face_7uicommon_get.assetbundle,006e5176247614362b913ed374390a79;art_ui_face_8uiguide.assetbundle,4da30fbd44a6a67921bfeb8cb1e93aeb;art_ui_newface_assignment.assetbundle,acebbfa42b7e81be714f1f93d5422be9;art_ui_newface_randomevent.assetbundle,b890595443bcf242b9e19b32dce5202e;effect_arm_auto002.assetbundle,050d1e6e909abbd3dcfe60d9dd9a824c;effect_arm_auto004.assetbundle,0bc51f84183ddc9b1fda770012b66549;effect_arm_auto006.assetbundle,293d9a04f6a8b1d029f7ebe90cf8c369;effect_arm_auto007.assetbundle,c5bcb6674168a142535585585580f6b6;effect_arm_auto008.assetbundle,849fd186e73a0c28f84f4d1cf6f2b776;effect_groundbomb.assetbundle,5de83c6e5e917e55eccce3f5de24323d;effect_other_attitude_car.assetbundle,55d7ff8b4a9fb84d211d84fb6a5db323;effect_other_attitude_chuizi.assetbundle,37b7334cea3613ca09a95d56643586ef;effect_other_attitude_sleep.assetbundle,ce1861d9af31250aee2f129524668a95;effect_other_scene_shower.assetbundle,eea22d9969bbb6be1bd7e293d8a9d265;effect_scene_scbuild.assetbundle,cc2b02de10a97ebd1263fc60bfddd84e;effect_zombie_zbdie.assetbundle,d6bb45ef7140b0f0fb641a64e7030b6e;effect_zombie_zbdigout.assetbundle,b7bb59d930fdc1ea45c18ffb28d5be51;effect_zombie_zbmuboom.assetbundle,86078b96904050c3fba6dbc583ef6cba;module_fbx_camp_afforest.assetbundle,5ba898d4375ca806dcd99071260eed53;module_fbx_camp_main.assetbundle,aa66dbdb570d3dd4207bfe195118e7de;module_fbx_camp_part.assetbundle,5ff97d1fa84ca91dda363cf6d927a37c;module_fbx_level.assetbundle,95aeb58bdd56cb4d585ab29a8a244f92;resource_json.assetbundle,7c587b58d2d55d2dfd5cfaaa864a407a;resource_other_font.assetbundle,b8744d813093eef6702cf5e12fedfac3;resource_prefab_ui.assetbundle,07be887d37f25fb0dc4d252c2631fe27;resource_prefab_uipart.assetbundle,925deec0abec8ff117a99342624dc6b5;resource_prefab_ui_buffer.assetbundle,48a6218c83fb01d3a5e7e17dd9191c82;resource_prefab_ui_human.assetbundle,1e8f4f5a8ef02332bba5dfdd9bbe9b7d;resource_prefab_ui_other.assetbundle,0ef79ca44816ed8cceb4ac09ee82f61c;resource_prefab_ui_part.assetbundle,1fd9a9410e44c3c17727bb36cdec4834;resource_prefab_ui_parts_camp.assetbundle,66a0ee62bf9cfbe3e0a1b01f8eb7ef0e;resource_prefab_ui_parts_chipory.assetbundle,d916ac287c3295f85ecc43a201a6cee5;resource_prefab_ui_parts_employ.assetbundle,f8e9f5519640640e851051e9d4eb7bd3;resource_prefab_ui_parts_function.assetbundle,3dec664883c843c2b82827d88eae14ec;resource_prefab_ui_parts_level.assetbundle,d884c0e01bf3109b1c316659b09e317d;resource_prefab_ui_parts_room.assetbundle,968cfbc4bb4acafbe29ba915b7601f3c;resource_prefab_zombie.assetbundle,e14d757078be0b43c1a8e9fc786a5fe4;resource_sound.assetbundle,8a3b8451a7856a29676ecb4bc5b3473c;resource_table.assetbundle,b15f1f82f86ad514ab8fbb65e6dba16f;resource_timeline_guide.assetbundle,7934839ed0b5a0e580eada892d869453;resource_ui_zombie.assetbundle,e8d6042b51c1ae9cced22b8d48eaa9c0;texture_material_active.assetbundle,fb60fd0146abf1448acc330518d813e8;texture_material_barrack.assetbundle,05b6d64931088c5f659ac4cbde90b6da;texture_material_camp.assetbundle,999c7a1b0fa3de045d9425d46f496153;texture_material_camp_waijing.assetbundle,8b24dbac859c94745b8f2c18a831cc80;texture_material_card.assetbundle,4ba1e84ccaa8cdfcc6ce62cad7566f15;texture_material_guide.assetbundle,e384612ef97c5b10e86495e8654c76a4;texture_material_item.assetbundle,6b04f54891ab79ffd3594d09fb68d713;texture_material_normal.assetbundle,989296781123406ab6a7cf3a89dc1cdf;texture_material_unknown.assetbundle,0c106161bcd69fab216ab3de38a75eb2;texture_material_yingzi.assetbundle,b28594ac6e6e46e7f0009ccc78607add;texture_material_zombie.assetbundle,ccc3e467a6f98cfcc2cf27f4175241d0;texture_texturemap_active.assetbundle,cbed7c6a892681767111ee2028b01a48;texture_texturemap_barrack.assetbundle,435fb24eca27fa3020934d6777ea0e81;texture_texturemap_camp.assetbundle,812a24752113370bcd50a413e93fbcc4;texture_texturemap_card.assetbundle,43ab536025b86f762d75c01c36d6cd3c;texture_texturemap_guide.assetbundle,af5d77c7a91670676e63afd723ca38a4;texture_texturemap_item.assetbundle,9ef6af271ffe759c1a9d36d171b68298;texture_texturemap_level.assetbundle,3a48f05b2daf9d47cf20b74c974cffe0;texture_texturemap_normal.assetbundle,cb6bb8f25e0cc3e180ad0db33087ec0b;texture_texturemap_yingzi.assetbundle,ce0ab759acd928d97b2e39be5b945c8b;texture_texturemap_zombie.assetbundle,224594a08a6acdf47ea2f92788d66fbb";

    /// <summary>
    /// GameProp does not derive from MonoBehaviour, so Unity never calls Awake, Start, Update or
    /// Exit by itself. They run only when other code invokes them. Awake fills localABList. Each
    /// entry from the "LoaclAB" text resource is kept unless the stored md5 map lists the same
    /// bundle name with a different md5.
    /// </summary>
    public void Awake()
    {
        DebugGame.Log("初始化本地AB List");
        //本地ab包string
        TextAsset txt = Resources.Load<TextAsset>("LoaclAB");
        // If the resource is missing or empty, Awake returns before doing any work. localABList
        // stays empty and no bundle counts as local.
        if (txt == null || string.IsNullOrEmpty(txt.text))
            return;
        //本地ab名字对应的md5码
        Dictionary<string, string> localABDict = new Dictionary<string, string>();
        //另存一份md5map
        string tempStr = BaseConfig.Inst.loginBundle;
        // Falls back to the copy saved in PlayerPrefs when BaseConfig has no login bundle string.
        if (string.IsNullOrEmpty(tempStr))
        {
            tempStr = PlayerPrefs.GetString("loaclAB_bundle");
        }
        Debug.LogError(tempStr);
        if (!string.IsNullOrEmpty(tempStr))
        {
            // The JSON must deserialize into a FileMD5 whose files array is set. Each element
            // supplies a file path and its md5.
            FileMD5 fileMD5 = JsonUtility.FromJson<FileMD5>(tempStr);
            for (int i = 0; i < fileMD5.files.Length; i++)
            {
                MD5Message message = fileMD5.files[i];
                //根据file分割
                string[] md5Msg = message.file.Replace("\\", "/").Split("/");
                string str = md5Msg[md5Msg.Length - 1];
                // Dictionary.Add throws if two paths share a final file name, so the map needs
                // unique file names.
                localABDict.Add(str, message.md5);
            }
        }
        Debug.LogError("版本号     " + Application.version + "   " + (Application.version == "0.0.14").ToString());
        string[] strArr = txt.text.Split(';');
        // On this one version the embedded localABStr list replaces the resource text. The
        // resource must still exist, because of the early return above.
        if (Application.version == "0.0.14")
        {
            strArr = localABStr.Split(';');
        }        
        for (int i = 0, iMax = strArr.Length; i < iMax; i++)
        {
            // Skips empty pieces, such as the one a trailing ';' leaves.
            if (string.IsNullOrEmpty(strArr[i])) continue;
            //本地ab的文件名参数
            string[] abNameArr = strArr[i].Split(',');
            //名字
            bool isSame = true;
            string _name = abNameArr[0];
            // Every non-empty entry must contain a comma. Otherwise abNameArr[1] throws
            // IndexOutOfRangeException.
            string _md5 = abNameArr[1];
            // Example: entry "a.assetbundle,X" is kept when the map has no "a.assetbundle" or maps
            // it to X. It is dropped when the map gives any other md5 for it.
            if (localABDict.ContainsKey(_name))
            {
                //说明存在
                if (localABDict[_name] != _md5)
                {
                    //存在 但是md5不同  不加入了
                    isSame = false;
                }
            }
            if (isSame)
            {
                localABList.Add(_name);
            }
        }
    }

    /// <summary>
    /// 读取游戏配置表
    /// </summary>
    public void ReadMyGmaeConfig()
    {
        DebugGame.Log("读取游戏配置表");
        // ABGetText reads .text from the loaded asset, so a missing "myGameConfig" asset makes
        // this throw instead of leaving the old config in place.
        myGameConfig = JsonUtility.FromJson<MyGameConfig>(ABGetText(ABProjectEnum.resource_other, "myGameConfig"));
    }

    /// <summary>
    /// 读取据点配置表
    /// </summary>
    public TempcampConfig ReadTempcampConfig()
    {
        // Parses a new TempcampConfig object on every call. Nothing is cached.
        return JsonUtility.FromJson<TempcampConfig>(ABGetText(ABProjectEnum.resource_other, "tempcampConfig"));
    }

    /// <summary>
    /// Starts the dependent managers, computes the screen-scale values, shows the two main UI
    /// panels, then starts MapManager and DateHandle's time keeping, in this order.
    /// </summary>
    public void Start()
    {
        ChipProp.Inst.Start();
        AIManager.Inst.Start();
        AirDropProp.Inst.Start();
        FunctionalPropManager.Inst.Start();
        ExploreProp.Inst.Start();
        RandomEventManager.Inst.Start();
        // The y expression reduces to 1080 / Screen.width, so both x and y equal that value. For
        // example, a 720x1280 screen gives (1.5, 1.5, 1).
        this.temp = new Vector3(1080f / Screen.width, 1920f / Screen.height * (1080f * Screen.height / (Screen.width * 1920f)), 1);
        DebugGame.LogError("变形" + this.temp + "  " + Screen.width + "  " + Screen.height);
        // Example: a 2340-pixel-high screen whose safe area is 2250 pixels high gives 90. The
        // clamp keeps the result between 0 and the screen height.
        offset_Height = Mathf.Clamp(Screen.height - Screen.safeArea.size.y, 0, Screen.height);
        UIManager.Show<UIMain>();
        UIManager.Show<UIMain2>();
        MapManager.Inst.Start();
        DateHandle.Inst.KeepTimeCalculate();
    }

    /// <summary>
    /// Per-frame fan-out. Each manager's update runs once per call, in the listed order, starting
    /// with TimeManager.
    /// </summary>
    public void Update()
    {
        TimeManager.Inst.MainUpdate();
        MapManager.Inst.Update();
        AIManager.Inst.Update();
        ExploreItemProp.Inst.Update();
        CardManage.Inst.Update();
        GuideManager.Inst.Undate();
        RandomEventManager.Inst.Update();
        ScienceManage.Inst.Update();
        ShopProp.Inst.Update();
        AirDropProp.Inst.Update();
        DateHandle.Inst.Update();
        InstancePortProp.Inst.MianUpdate();
    }

    /// <summary>
    /// Shuts down a subset of the managers started or updated above and hides the two main panels
    /// that Start showed.
    /// </summary>
    public void Exit()
    {
        TimeManager.Inst.Exit();
        MapManager.Inst.Exit();
        AIManager.Inst.Exit();
        CardManage.Inst.Exit();

        UIManager.Hide<UIMain>();
        UIManager.Hide<UIMain2>();
        GuideManager.Inst.Exit();
    }

    public void Reset(long _t)
    {
        // Nothing is reset while the guide package is in use, or while the guide is open and
        // GuideProp.Check_Timeline(11) returns false.
        if (isGuide || (IsGuideOpen && !GuideProp.Inst.Check_Timeline(11)))
        {
            return;
        }

        switch (FunModule)
        {
            // In the main module the UI goes home, OfflineDate is given _t and restarted, and the
            // login panel opens with the "reset" argument.
            case FunModuleEnum.Main:
                UIManager.Home();
                OfflineDate.Inst.Awake(_t);
                OfflineDate.Inst.Start();
                UIManager.Show<UILogin>("reset");
                break;
            case FunModuleEnum.InstancePort:
                break;
            case FunModuleEnum.Checkpoint:
                break;
            // Only the temp-camp module passes _t on, to its own offline-data reset. The other
            // modules listed here do nothing.
            case FunModuleEnum.TempCamp:
                TempCampProp.Inst.ResetOffineData(_t);
                break;
            case FunModuleEnum.Explore:
                break;
        }
    }

    //临时
    /// <summary> 查找当前子物体节点 没有就克隆 </summary>
    public GameObject FindObjInTran ( Transform _tran , string _name , ABProjectEnum _path = ABProjectEnum.resource_table )
    {
        GameObject _go = null;
        // Only direct children are searched, because Transform.Find treats _name as a path
        // relative to _tran. When none matches, the object comes from ABCreatObj, so the prefab
        // must exist in the bundle named by _path.
        Transform t = _tran.Find ( _name );
        if ( t == null )
        {
            _go = ABCreatObj (_name , _path);
            PublicFunction.PositionReturnZero ( _go.transform , _tran );
        }
        else { _go = t.gameObject; }
        return _go;
    }
    //简化创建，还有修改命名模式
    public GameObject CreatObj ( string _path , string _name )
    {
        // Loads from a Resources folder path built as "_path/_name". The clone is renamed to drop
        // Unity's "(Clone)" suffix.
        GameObject go = GameObject.Instantiate ( Resources.Load<GameObject> ( _path + "/" + _name ) );
        go.name = _name;
        return go;
    }

    ////////////////////////////////////////////

    //设置物体自己和所有子集碰撞体开关的方法
    public void ControlSwitchCol ( Transform _t , bool _isOpen )
    {
        // Only Box, Capsule, Sphere and Mesh colliders are toggled. The recursion reaches every
        // descendant, including inactive ones, because it iterates the Transform directly.
        if ( _t == null ) return;
        BoxCollider col1 = _t.GetComponent<BoxCollider>();
        if ( col1 != null ) { col1.enabled = _isOpen; }
        CapsuleCollider col2 = _t.GetComponent<CapsuleCollider>();
        if ( col2 != null ) { col2.enabled = _isOpen; }
        SphereCollider col3 = _t.GetComponent<SphereCollider>();
        if ( col3 != null ) { col3.enabled = _isOpen; }
        MeshCollider col4 = _t.GetComponent<MeshCollider>();
        if ( col4 != null ) { col4.enabled = _isOpen; }
        foreach ( Transform item in _t )
        {
            ControlSwitchCol ( item , _isOpen );
        }
    }

    //设置物体自己和所有子集反色
    public bool IsReturnColor(Transform _tran)
    {
        // Name test shared by the ChangeColor methods, ChangeShader and ControlShaderPass. Because
        // they return before recursing, a matching node and its whole subtree are left untouched.
        // "hadow" matches both "Shadow" and "shadow".
        return _tran.name.Contains("yingzi") || _tran.name == "root" || _tran.name.Contains("hadow");//影子不用改变
    }

    public void ChangeColor ( Transform _tran , bool _isHas )
    {
        // An excluded node stops the walk for its entire subtree, not just for itself.
        if (IsReturnColor(_tran)) { return; }

        MeshRenderer meshR = _tran.GetComponent<MeshRenderer>();
        if ( meshR != null )
        {
            // A fresh block is used each time, and SetPropertyBlock replaces the renderer's whole
            // block. So this call removes any _IsShadow values set by ChangeColor2 or
            // ChangeColor3, and they remove this _IsEnable value in turn.
            MaterialPropertyBlock _block = new MaterialPropertyBlock();
            _block.SetFloat ( "_IsEnable" , _isHas ? 0 : 1 );
            meshR.SetPropertyBlock ( _block );
        }
        SkinnedMeshRenderer skinR = _tran.GetComponent<SkinnedMeshRenderer>();
        if ( skinR != null )
        {
            MaterialPropertyBlock _block = new MaterialPropertyBlock();
            _block.SetFloat ( "_IsEnable" , _isHas ? 0 : 1 );
            skinR.SetPropertyBlock(_block );
        }        
        if (_tran.childCount > 0)
        {
            foreach (Transform item in _tran)
            {
                ChangeColor(item, _isHas);
            }
        }        
    }

    //改变阴影
    public void ChangeColor2 ( Transform _tran , bool _isHas , bool _isMain )
    {
        // _isMain true sets _IsShadow to 0, and _isHas true sets _IsShadow2 to 1. Both go into one
        // block, so they are applied together.
        if (IsReturnColor(_tran)) { return; }

        MeshRenderer meshR = _tran.GetComponent<MeshRenderer>();
        if ( meshR != null )
        {
            MaterialPropertyBlock _block = new MaterialPropertyBlock();
            _block.SetFloat ( "_IsShadow" , _isMain ? 0 : 1 );
            _block.SetFloat ( "_IsShadow2" , _isHas ? 1 : 0 );
            meshR.SetPropertyBlock ( _block );
        }
        SkinnedMeshRenderer skinR = _tran.GetComponent<SkinnedMeshRenderer>();
        if ( skinR != null )
        {
            MaterialPropertyBlock _block = new MaterialPropertyBlock();
            _block.SetFloat ( "_IsShadow" , _isMain ? 0 : 1 );
            _block.SetFloat ( "_IsShadow2" , _isHas ? 1 : 0 );
            skinR.SetPropertyBlock(_block );
        }        
        if ( _tran.childCount > 0 )
        {
            foreach ( Transform item in _tran )
            {
                ChangeColor2 ( item , _isHas , _isMain );
            }
        }
    }

    public void ChangeColor3 ( Transform _tran , bool _isHas )
    {
        // Sets only _IsShadow, to 0 when _isHas is true and 1 otherwise. The block replaces the
        // whole previous block, so any _IsShadow2 or _IsEnable override on the renderer is
        // cleared.
        if (IsReturnColor(_tran)) { return; }

        MeshRenderer meshR = _tran.GetComponent<MeshRenderer>();
        if ( meshR != null )
        {
            MaterialPropertyBlock _block = new MaterialPropertyBlock();
            _block.SetFloat ( "_IsShadow" , _isHas ? 0 : 1 );
            meshR.SetPropertyBlock ( _block );
        }
        SkinnedMeshRenderer skinR = _tran.GetComponent<SkinnedMeshRenderer>();
        if ( skinR != null )
        {
            MaterialPropertyBlock _block = new MaterialPropertyBlock();
            _block.SetFloat ( "_IsShadow" , _isHas ? 0 : 1 );
            skinR.SetPropertyBlock(_block );
        }        
        if (_tran.childCount > 0)
        {
            foreach (Transform item in _tran)
            {
                ChangeColor3(item, _isHas);
            }
        }
    }
    //改变材质的shader

    public void ChangeShader(Transform _tran , Shader _s)
    {
        if (IsReturnColor(_tran)) { return; }

        // Nodes whose names contain "diban" or "qiang" are skipped together with all their
        // children.
        if (_tran.name.Contains("diban") || _tran.name.Contains("qiang")) { return; }
        
        MeshRenderer meshR = _tran.GetComponent<MeshRenderer>();
        if ( meshR != null )
        {
            // Renderer.material creates a per-renderer material instance on first access. The
            // shader change therefore affects only this renderer, not the shared material asset.
            meshR.material.shader = _s;         
        }
        SkinnedMeshRenderer skinR = _tran.GetComponent<SkinnedMeshRenderer>();
        if ( skinR != null )
        {
            skinR.material.shader = _s;
        }            
        if (_tran.childCount > 0)
        {
            foreach (Transform item in _tran)
            {
                ChangeShader(item, _s);
            }
        }
    }
    //控制制定材质的开关

    public void ControlShaderPass(Transform _tran , string _tag , bool _isOpen)
    {
        if (IsReturnColor(_tran)) { return; }

        if (_tran.name.Contains("diban") || _tran.name.Contains("qiang")) { return; }         

        MeshRenderer meshR = _tran.GetComponent<MeshRenderer>();
        if ( meshR != null )
        {
            // Enables or disables the material's passes whose LightMode tag equals _tag. Like the
            // shader swap, this acts on the per-renderer material instance.
            meshR.material.SetShaderPassEnabled ( _tag , _isOpen );
        }
        SkinnedMeshRenderer skinR = _tran.GetComponent<SkinnedMeshRenderer>();
        if (skinR != null)
        {
            skinR.material.SetShaderPassEnabled(_tag, _isOpen);
        }
        if (_tran.childCount > 0)
        {
            foreach (Transform item in _tran)
            {
                ControlShaderPass(item, _tag, _isOpen);
            }
        }       
    }

    //显示与隐藏物体 不影响激活

    public void ChangeShowParent(Transform _tran,bool _isOpen)
    {
        foreach (Transform item in _tran)
        {
            ChangeShow(_tran, _isOpen);
        }
    }
    /// <summary>
    /// Only renderer enabled flags change, so GameObjects stay active and their scripts keep
    /// running. Mesh and skinned renderers are handled on every node down the hierarchy.
    /// </summary>
    public void ChangeShow(Transform _tran, bool _isOpen)
    {
        // A node named exactly "Cube" stops the walk, so its children keep their current
        // visibility.
        if (_tran.name== "Cube")
        {
            return;
        }
        MeshRenderer meshR = _tran.GetComponent<MeshRenderer>();
        if ( meshR != null )
        {
            meshR.enabled = _isOpen;
        }
        SkinnedMeshRenderer skinR = _tran.GetComponent<SkinnedMeshRenderer>();
        if ( skinR != null )
        {
            skinR.enabled = _isOpen;
        }
        if (_tran.childCount > 0)
        {
            foreach (Transform item in _tran)
            {
                ChangeShow(item, _isOpen);
            }
        }
    }

    //去除拖尾效果
    public void ClearTrailRenderPoint(Transform _tran)
    {
        // Turning emitting off and back on after a delay stops the trail from drawing a streak
        // across a sudden position change. This is applied to every descendant that has a
        // TrailRenderer.
        TrailRenderer _trail = _tran.GetComponent<TrailRenderer> ();
	    if ( _trail != null )
	    {
		    _trail.emitting = false;
	        // The callback re-enables the captured renderer 0.2 after the call, using
	        // DoTweenManager's delay.
	        DoTweenManager.Inst.DelayCallback ( 0.2f , delegate
	        {
		        _trail.emitting = true;
	        } );
	    }
	    if ( _tran.childCount > 0 )
	    {
		    foreach ( Transform item in _tran )
		    {
			    ClearTrailRenderPoint ( item );
		    }
	    }
    }

    //方法二：
    public void ClearTranChild ( Transform _parent )
    {
        // Iterates from the last child down to the first. DestroyImmediate removes a child at once
        // and shifts later indices, so a forward loop would skip every other child.
        for ( int i = _parent.childCount - 1 ; i >= 0 ; i-- )
        {
            GameObject.DestroyImmediate ( _parent.GetChild ( i ).gameObject );
        }
    }

    //根据区间 获取

    public float GetIntervalFinal(float _num , float[] _area , float[] _areaContrast)
    {
        //二分法查找 期间 前闭后开
        int begin = 0;
        // Maps _num to _areaContrast by the interval of _area it falls in. Values at or below
        // _area[0] give index 0, a value in (_area[k], _area[k+1]] gives k+1, and anything above
        // _area[end-1] gives end. Example: _area {0,10,20,30}, _num 15 → index 2. _area needs at
        // least two elements, and _areaContrast needs at least as many.
        int end = _area.Length - 1;

        //特殊值先判断
        if ( _num > _area[end - 1] )
        {
            return _areaContrast[end];
        }
        if ( _num <= _area[0] )
        {
            return _areaContrast[0];
        }
        // Binary search over the sorted _area. Each pass halves the range [begin, end] by
        // comparing _num with the interval that starts at key.
        while ( begin <= end )
        {
            //计算中间位置——步骤②
            var key = (int)( ( begin + end ) * 0.5f );

            //判断中间位置的元素与查找值得关系——步骤③
            if ( _num > _area[key] && _num <= _area[key + 1] )
            {
                // Example: for _num 15 the first key is (0+3)/2 = 1, and 10 < 15 <= 20, so
                // _areaContrast[2] is returned.
                return _areaContrast[key + 1];
            }
            else if ( _num > _area[key] )
            {
                begin = key + 1;
            }
            else
            {
                end = key - 1;
            }
        }
        //分割结束
        return _areaContrast[0];
    }

    //二维列表位置

    public List<Vector3> GetRandomPosInPlane ( Vector3 _startPos , Vector3 _endPos , Vector3 _size , int _num )
    {
        // Splits the XZ rectangle from _startPos to _endPos into cells of _size and returns the
        // centres of up to _num distinct random cells at _startPos.y. Example: start (0,0,0), end
        // (4,0,2), size (1,1,1) gives a 4x2 grid of 8 cells.
        Vector3 lengthV = _endPos - _startPos;
        int xLenght = (int)( lengthV.x / _size.x );
        int yLenght = (int)( lengthV.z / _size.z );

        //所有可能的数字
        List<int> strList = new List<int>();
        // Cell counts are truncated toward zero. A side shorter than one cell gives zero cells and
        // an empty result.
        int allNum = xLenght * yLenght;
        for ( int i = 0 ; i < allNum ; i++ )
        {
            strList.Add ( i );
        }

        //获取随机数 并移除
        List<int> kList = new List<int>();
        // Draws indices without replacement. A request for more cells than exist returns every
        // cell, in random order.
        while ( kList.Count < _num && strList.Count > 0 )
        {
            int n = strList[UnityEngine.Random.Range(0, strList.Count)];
            kList.Add ( n );
            strList.Remove ( n );
        }

        //列表遍历
        List<Vector3> result = new List<Vector3>();

        foreach ( int i in kList )
        {
            // Cell index i becomes column i % xLenght and row i / xLenght, using integer division.
            // Example: index 6 in a 4-wide grid gives column 2, row 1, centred at (2.5, y, 1.5).
            float xNum = i % xLenght;
            float yNum = i / xLenght;
            result.Add(new Vector3(_startPos.x + (0.5f + xNum) * _size.x, _startPos.y, _startPos.z + (0.5f + yNum) * _size.z));
        }
        return result;
    }

    /// <summary> 特效重播 </summary>
    public void Replay ( Transform _tran )
    {
        // GetComponentsInChildren also returns a ParticleSystem on _tran itself, so a system on
        // the root is handled by both calls. Children that are inactive are not included.
        ParticleSystem ps = _tran.GetComponent<ParticleSystem>();
        if ( ps != null )
        {
            Replay ( ps );
        }
        foreach ( ParticleSystem item in _tran.GetComponentsInChildren<ParticleSystem> ())
        {
            Replay ( item );
        }

    }
    public void Replay ( ParticleSystem _pullcardsimple )
    {
        // Simulating zero seconds without restart leaves the system paused, and Play then starts
        // it again.
        _pullcardsimple.Simulate(0, false, false);
        _pullcardsimple.GetComponent<ParticleSystem>().Play();
    }

    /// <summary> 数据保存 帮助记录 </summary>
    public void SetJson_Help ( HelpTypeEnum _enum , int _roomId = 0 )
    {
        // Each call loads the record if needed, marks one help entry as seen, and saves the whole
        // record as JSON again.
        if ( curHelpRecord == null )
        {
            ReadJson_Help ();
        }
        switch ( _enum )
        {
            case HelpTypeEnum.profittab:                
                curHelpRecord.profittab = 1;
                break;
            case HelpTypeEnum.uicamp:                
                curHelpRecord.uicamp = 1;
                break;
            case HelpTypeEnum.uiemploy:
                curHelpRecord.uiemploy = 1;
                break;
            case HelpTypeEnum.uicard:
                curHelpRecord.uicard = 1;
                break;
            case HelpTypeEnum.openRooms:
                curHelpRecord_rooms.Add ( _roomId );
                // Rooms are kept as a comma list with no leading comma. Rooms 3 then 7 give "3"
                // and then "3,7". A repeated room id is appended again.
                curHelpRecord.openRooms += ( curHelpRecord_rooms.Count == 1 ? "" : "," ) + _roomId;
                break;   
        }
        string _json = JsonUtility.ToJson ( curHelpRecord );//打包json
        DebugGame.Log ( "check re _json " + _json );
        // The whole record is written on every change, so the saved text always holds every flag
        // and room set so far.
        ReadWrite.Inst.HelpRecord.Write ( _json );
    }
    public void ReadJson_Help ()
    {
        // Fills curHelpRecord and curHelpRecord_rooms from the saved help record.
        string _json = ReadWrite.Inst.HelpRecord.Read ();
        DebugGame.Log ( "check help ReadJson_Help " + _json );
        // With no saved data, an all-zero record is created and saved at once, and the method
        // returns with an empty room list.
        if(_json == ""||string.IsNullOrEmpty(_json))//数据为空时 赋值
        {
            curHelpRecord = new HelpRecord();
            curHelpRecord.profittab = 0;    
            curHelpRecord.uicamp = 0;
            curHelpRecord.uiemploy = 0;
            curHelpRecord.uicard = 0;
            curHelpRecord.openRooms = "";
            curHelpRecord_rooms = new List<int>();
            DebugGame.Log("check help json2 " + curHelpRecord.uicamp.ToString ());
            string json = JsonUtility.ToJson(curHelpRecord);//打包json
            DebugGame.Log("check help json2 " + json);
            ReadWrite.Inst.HelpRecord.Write(json);
            return;
        }
        // Flags are stored as ints, and 1 means seen. The rooms string is split back into the
        // integer list used for lookups.
        curHelpRecord = JsonUtility.FromJson<HelpRecord>( _json );//数据加载
        curHelpRecord_rooms = new List<int> ();
        if ( curHelpRecord.openRooms != "" )//遍历赋值
        {
            string[] strs = curHelpRecord.openRooms.Split ( ',' );
            for ( int i = 0 ; i < strs.Length ; i++ )
            {
                // int.Parse throws if any comma-separated piece is not a whole number, including
                // the empty pieces a stray comma would leave.
                curHelpRecord_rooms.Add ( int.Parse ( strs[i] ) );
            }
        }
    }
    public bool Get_HelpData ( HelpTypeEnum _enum , int _roomId = 0 )
    {
        // Loads the record lazily, then answers from the cached values without reading storage
        // again.
        if(curHelpRecord == null)
        {
            ReadJson_Help();
        }
        DebugGame.Log("check help Get_HelpData " + _enum + " : " + _roomId);
        DebugGame.Log("check help Get_HelpData " + curHelpRecord.profittab + " : " + curHelpRecord.uicamp +" : " + curHelpRecord.uiemploy +" : " +  curHelpRecord.uicard);
        switch ( _enum )
        {
            case HelpTypeEnum.profittab:
                return curHelpRecord.profittab == 1;                
            case HelpTypeEnum.uicamp:
                return curHelpRecord.uicamp == 1;
            case HelpTypeEnum.uiemploy:
                return curHelpRecord.uiemploy == 1;
            case HelpTypeEnum.uicard:
                return curHelpRecord.uicard == 1;
            case HelpTypeEnum.openRooms:
                return curHelpRecord_rooms.Contains ( _roomId );                   
        }
        // Reached only for enum values that the switch does not list.
        return false;
    }

    public void ZoreGameObject(Transform _tran)
    {
        // Resets local position and rotation only. Scale and parent stay as they were.
        _tran.localPosition = Vector3.zero;
        _tran.localRotation = Quaternion.Euler(Vector3.zero);
    }

    /// <summary> 获取资源 </summary>
    //文字
    public string ABGetText ( ABProjectEnum _type , string _name , bool _isRemote = true )
    {
        // Loads a TextAsset and returns its text. A missing asset throws when .text is read, so
        // IsABHaveText below is the way to test for one.
        return LoadABManager.Inst.LoadAsset<TextAsset>(ABGetWay(_isRemote), ABGetPath(_isRemote) ,_type.ToString() + ".assetbundle", _name ).text;
    }

    public bool IsABHaveText(ABProjectEnum _type, string _name, bool _isRemote = true)
    {
        // Same lookup as ABGetText, but it reports whether the asset exists instead of reading it.
        return LoadABManager.Inst.LoadAsset<TextAsset>(ABGetWay(_isRemote), ABGetPath(_isRemote), _type.ToString() + ".assetbundle", _name) != null;
    }

    //物体
    public GameObject ABCreatObj ( string _name , ABProjectEnum _path )
	{
		// Forwards to the overload with the arguments swapped, then sets the name again to _name.
		GameObject _go = ABCreatObj ( _path , _name );
		_go.name = _name;
		return _go;
	}

	public GameObject ABCreatObj(ABProjectEnum _type , string _prefabName , bool _isRemote = true)
	{        
		// Logs and returns null when the prefab is absent. Otherwise it instantiates the prefab
		// and renames the clone to the prefab name.
		GameObject _prefab = ABGetPrefab ( _type , _prefabName , _isRemote );
        if (_prefab == null)
        {
            DebugGame.LogError ( "资源为空" + _type.ToString() + "  " + _prefabName );
            return null; //为空
        }
		GameObject obj = GameObject.Instantiate ( _prefab );
		obj.name = _prefabName;
		return  obj;
	}

    //全部
    public GameObject ABCreatAllObj(ABProjectEnum _type, string _prefabName, bool _isRemote = true)
    {
        // Like ABCreatObj, but the prefab is found by name among all assets that ABGetAllPrefab
        // loads.
        GameObject _prefab = ABGetAllPrefab(_type, _prefabName, _isRemote);
        if (_prefab == null)
        {
            DebugGame.LogError("资源为空" + _type.ToString() + "  " + _prefabName);
            return null; //为空
        }
        GameObject obj = GameObject.Instantiate ( _prefab );
        obj.name = _prefabName;
        return obj;
    }

    public Sprite ABGetSprite( ABProjectEnum _type, string _prefabName, bool _isRemote = true )
    {
        // Sprites use a dedicated LoadABManager call, not the generic LoadAsset, with the same
        // location and bundle name as the other loaders.
        return LoadABManager.Inst.LoadAssetBundleSprite(ABGetWay(_isRemote), ABGetPath(_isRemote), _type.ToString() + ".assetbundle", _prefabName);
    }

    public Material ABGetMaterial( ABProjectEnum _type, string _name, bool _isRemote = true)
    {
        return LoadABManager.Inst.LoadAsset<Material>(ABGetWay(_isRemote), ABGetPath(_isRemote), _type.ToString() + ".assetbundle", _name.ToString());
    }

    public Shader ABGetShader( ABProjectEnum _type, string _name, bool _isRemote = true )
    {
        return LoadABManager.Inst.LoadAsset<Shader>(ABGetWay(_isRemote), ABGetPath(_isRemote), _type.ToString() + ".assetbundle", _name.ToString());
    }

    public Sprite[] ABGetSpriteAll(ABProjectEnum _type, string _name, bool _isRemote = true)
    {        
        // Loads the bundle itself, then every sub-asset of the texture named _name + ".png",
        // keeping only those that are Sprites.
        AssetBundle bundle = LoadABManager.Inst.LoadAssetBundle(ABGetWay(_isRemote), ABGetPath(_isRemote), _type.ToString() + ".assetbundle");
        UnityEngine.Object[] _array = bundle.LoadAssetWithSubAssets(_name + ".png");
        Sprite[] result = new Sprite[_array.Length];
        int num = 0;
        foreach ( UnityEngine.Object item in _array )
        {
            Sprite s = item as Sprite;
            if ( s != null )
            {
                result[num] = s;
                num++;
            }
        }
        // Shrinks the array to the sprites actually found. For example, a texture plus three
        // sprites gives four objects but a result of three.
        Array.Resize(ref result, num);
        return result;
    }

    public Texture ABGetTexture( ABProjectEnum _type, string _name, bool _isRemote = true )
    {
        return LoadABManager.Inst.LoadAsset<Texture>(ABGetWay(_isRemote), ABGetPath(_isRemote), _type.ToString() + ".assetbundle", _name);
    }

    public UnityEngine.Timeline.SignalAsset ABGetSignalAsset(ABProjectEnum _type, string _name, bool _isRemote = true)
    {
        return LoadABManager.Inst.LoadAsset<UnityEngine.Timeline.SignalAsset>(ABGetWay(_isRemote), ABGetPath(_isRemote), _type.ToString() + ".assetbundle", _name.ToString());
    }

    public UnityEngine.Playables.PlayableAsset ABGetPlaybleAsset(ABProjectEnum _type, string _name, bool _isRemote = true)
    {
        return LoadABManager.Inst.LoadAsset<UnityEngine.Playables.PlayableAsset>(ABGetWay(_isRemote), ABGetPath(_isRemote), _type.ToString() + ".assetbundle", _name.ToString());
    }

    //字体
    public Font ABGetFont(ABProjectEnum _type, string _name, bool _isRemote = true, string _suffix = ".ttf")
    {
        return LoadABManager.Inst.LoadAsset<Font>(ABGetWay(_isRemote), ABGetPath(_isRemote), _type.ToString() + ".assetbundle", _name);
    }

    /// <summary>
    /// 不带后缀的字体 SP对应的字体文件
    /// </summary>
    /// <param name="_type"></param>
    /// <param name="_name"></param>
    /// <param name="_isRemote"></param>
    /// <returns></returns>
    public Font ABGetSpFont(ABProjectEnum _type, string _name, bool _isRemote = true)
    {
        return LoadABManager.Inst.LoadAsset<Font>(ABGetWay(_isRemote), ABGetPath(_isRemote), _type.ToString() + ".assetbundle", _name);
    }

    //获取场景
    public void GetScene(ABProjectEnum _type, string _name, bool _isRemote = true)
    {
        // Only loads the bundle, leaving its scenes available to Unity's scene loading. The call
        // returns nothing.
        LoadABManager.Inst.LoadAssetBundle(ABGetWay(_isRemote), ABGetPath(_isRemote), _type.ToString() + ".assetbundle");
    }

    public string ABGetWay ( bool _isRemote )
    {
        // First location argument passed to every LoadABManager call in this class.
        return BaseConfig.Inst.GetTerracePath();
    }
    public string ABGetPath ( bool _isRemote )
    {
        // With a platform value P the sub-path is "P/Bundle". Every loader here joins it with
        // ABGetWay.
        return BaseConfig.Inst.platform + "/Bundle";
    }
    public void ABCreatObjAsny ( ABProjectEnum _type , string _prefabName , CallBack<UnityEngine.Object> callBack , bool _isRemote = true )
    {
        // Asynchronous form of the prefab load. The loaded asset is handed to callBack as a
        // UnityEngine.Object rather than returned.
        LoadABManager.Inst.LoadAssetBundleAsync(ABGetWay(_isRemote), ABGetPath(_isRemote), _type.ToString() + ".assetbundle", _prefabName , callBack );
    }

    private GameObject ABGetPrefab( ABProjectEnum _type, string _prefabName, bool _isRemote = true)
    {
        // Logs an error when the asset is missing and still returns null, leaving the caller to
        // decide what to do.
        GameObject _prefab = LoadABManager.Inst.LoadAsset<GameObject>(ABGetWay(_isRemote), ABGetPath(_isRemote), _type.ToString() + ".assetbundle", _prefabName);
        if (_prefab == null)
        {
            DebugGame.LogError("资源为空" + _type.ToString() + "  " + _prefabName);
        }
        return _prefab;
    }

    private GameObject ABGetAllPrefab(ABProjectEnum _type, string _prefabName, bool _isRemote = true)
    {
        UnityEngine.Object[] obs = LoadABManager.Inst.LoadAllAsset<UnityEngine.Object>(ABGetWay(_isRemote), ABGetPath(_isRemote), _type.ToString() + ".assetbundle", _prefabName);
        GameObject result = null;
        // Loads every asset matching _prefabName and keeps the last one whose name matches
        // exactly. If that asset is not a GameObject, the "as" cast gives null.
        foreach (UnityEngine.Object item in obs)
        {
            if (item.name == _prefabName)
            {
                result = item as GameObject;
            }
        }
        return result;
    }

    /// <summary>
    /// 获取音效
    /// </summary>
    /// <param name="_type"></param>
    /// <param name="_prefabName"></param>
    /// <param name="_isRemote"></param>
    /// <returns></returns>
    public AudioClip ABGetAudioClip(ABProjectEnum _type, string _prefabName, bool _isRemote = true , bool _isloop = false)
    {
        // Like ABGetPrefab, this logs a missing clip and returns null instead of throwing.
        AudioClip audioClip = LoadABManager.Inst.LoadAsset<AudioClip>(ABGetWay(_isRemote), ABGetPath(_isRemote), _type.ToString() + ".assetbundle", _prefabName);
        if (audioClip == null)
        {
            DebugGame.LogError("资源为空" + _type.ToString() + "  " + _prefabName);
        }
        return audioClip;
    }

    /// <summary> 获取名称 </summary>
    private string GetABName(AssetBundle _bundle , string _name , string _suffix = ".bytes")
    {
        // Asset names from GetAllAssetNames are lower-case paths, which is why _name is lowered.
        // Only the last path segment is compared with name plus suffix, and the full path of the
        // first match is returned, or null.
        string[] bundleNames = _bundle.GetAllAssetNames ();
        foreach ( string item in bundleNames )
        {
            string[] name = item.Split('/');
            DebugGame.Log(item + "  " + name[name.Length - 1] + "   " + _name.ToLower());
            if ( name[name.Length - 1] == _name.ToLower() + _suffix )
            {
                return item;
            }
        }
        return null;
    }

	public void WindowsSave(string _path,string _name,string _str)
	{
	}


    public string FirstCharToUpper( string input ) 
	{ 
		if ( String.IsNullOrEmpty( input ) ) 
			return input; 
		// Example: "abc" gives "Abc". Null or empty input is returned unchanged.
		return input[0].ToString().ToUpper() + input.Substring( 1 ); 
	}   
}
