/*
 * A refugee NPC that stands at a route, squats or waves while idle, and carries a random price
 * from the configured recruitment interval. OnBorn adds its own MoveAI, left disabled, and a
 * MoveAI_Refugees mover. When marked normal, it walks route points 1 then 2, so SetRoutePath must
 * be called first. OnUpdate waves on a random timer while idle, moves on to the second point on
 * arrival, and after LeaveRoutePath dies and exits on arrival. Attributes come either at random or
 * from saved strings, with occupations stored "_"-joined by GetMoccupations.
 */
using System.Collections.Generic;
using UnityEngine;
public class AIRefugees : AIHuman
{
    public List<int> moccupations = new List<int>();
    List<int> occupations = new List<int>()
    {
        1, 2, 3, 4, 5, 6, 7, 8
    };
    public int size = 1;
    public bool man = true;
    /// <summary>
    /// 皮肤编号(预制体 refugees+编号), 存档第一项
    /// </summary>
    public int skinId = 1;
    /// <summary>
    /// 名字ID的字符串形式, 也是物体名/界面查找用的键
    /// </summary>
    public string NameIDStr { get { return NameID.ToString(); } }
    private List<Vector3> routePath;

    private bool normal;
    private List<Vector3> paths;
    private bool startPathfinding;
    private bool leave;
    private bool isRefresh;

    private MoveAI_Refugees moveAI_Refugees;
    private int[] employeeRecruitmentPriceInterval = GameProp.Inst.MyGameConfig.employeeRecruitmentPriceInterval;
    private int price;

    /// <summary>
    /// Fixed three-occupation sets for the earliest refugees, indexed by the refugee count.
    /// </summary>
    List<List<int>> GameFirstOccupations = new List<List<int>> {

        new List<int>() { 1, 2, 4 },
        new List<int>() { 5, 7, 1 },
        new List<int>() { 7, 3, 2 },
        new List<int>() { 4, 8, 5 },
    };

    /// <summary>
    /// For example, {1,5,7} gives "1_5_7_". The string overload of RefreshAttribute skips the empty
    /// piece after the trailing separator.
    /// </summary>
    public string GetMoccupations()
    {
        string r = "";
        foreach(int i in moccupations)
        {
            r += i.ToString() + "_";
        }
        return r;
    }

    public int Price
    {
        get
        {
            return price;
        }
    }

    public void SetRoutePath(List<Vector3> _routePath, bool _normal)
    {
        routePath = _routePath;
        normal = _normal;
    }

    protected override void OnBorn()
    {
        moveAI = Tran.gameObject.AddComponent<MoveAI>();
        moveAI.moveSpeed = 3f;
        ControlMoveAI(false);
        moveAI_Refugees = Tran.gameObject.AddComponent<MoveAI_Refugees>();
        anim = tran.GetChild(0).GetChild(0).GetComponent<Animator>();

        // With even odds, the refugee squats and OnUpdate later waves on a timer; otherwise
        // RandomWave runs once here.
        isSame = Random.Range(0, 1f) > 0.5f;
        if (isSame)
        {
            ChangeAnim(AnimType.squat);
        }
        else
        {
            RandomWave();
        }
        // The integer Random.Range excludes its maximum, so an interval of {100,200} yields 100 to
        // 199.
        price = Random.Range(employeeRecruitmentPriceInterval[0], employeeRecruitmentPriceInterval[1]);
        ChangeSkin(true);
        if (normal)
        {
            startPathfinding = true;
            paths = new List<Vector3>();
            // Copies points 1 and 2 and targets point 1 at radius 3.75, leaving point 2 queued for
            // OnUpdate.
            for (int i = 1; i <= 2; i++)
            {
                paths.Add(routePath[i]);
            }
            moveAI_Refugees.ChangeTarget(paths[0], 3.75f, true);
            paths.RemoveAt(0);
            ChangeAnim(AnimType.run);
        }
    }


    public void RefreshAttribute(bool _isrefresh)
    {
        // Name IDs come from 2550–2624 for men and 2750–2824 otherwise.
        nameID = PublicFunction.GetUnitID(man ? Random.Range(2550, 2625) : Random.Range(2750, 2825));
        DebugGame.LogGreen("check ai RefreshAttribute " + _isrefresh.ToString() + " : " + AIManager.Inst.RefugeesCount.ToString());
        // Unless refreshing after guide timeline 19, the fixed first sets are used. Otherwise
        // three are picked from 1–8, and 6 is excluded when the hospital is missing or unbuilt.
        if (!_isrefresh && !GuideProp.Inst.Check_Timeline(19))
        {
            moccupations = GetOccupations_OnFirst();
        }
        else
        {
            moccupations = occupations;
            if (MapManagerProp.Inst.GetHospitalRoom() == null || !MapManagerProp.Inst.GetHospitalRoom().isBuildAchieve)
            {
                moccupations.Remove(6);
            }
            moccupations = PublicFunction.GetRandomListInList(moccupations, 3);            
        }
        // Each stat is 100 plus 50 times a value from 0 to 19, so 100 to 1050.
        fitness = 100 + Random.Range(0, 20) * 50;
        feedDegree = 100 + Random.Range(0, 20) * 50;
        mood = 100 + Random.Range(0, 20) * 50;
    }

    private List<int> GetOccupations_OnFirst()
    {
        // For example, a count of 5 is clamped to 3 and gives {4,8,5}.
        return GameFirstOccupations[Mathf.Clamp(AIManager.Inst.RefugeesCount, 0, 3)];           
    }

    /// <summary>
    /// Restores a saved refugee. The occupations are appended to the current list, so it is
    /// expected to be empty.
    /// </summary>
    public void RefreshAttribute(string _name, string _moccupations, float _fitness, float _feedDegree, float _mood)
    {
        nameID = long.Parse(_name);
        string[] str = _moccupations.Split('_');
        foreach (string s in str)
        {
            if (s != "")
            {
                int i = int.Parse(s);
                moccupations.Add(i);
            }
        }
        fitness = _fitness;
        feedDegree = _feedDegree;
        mood = _mood;
    }

    public void Change_Attr_Guide()
    {
        DebugGame.Log("check guide refugees ");
        price = 0;
    }

    private void RandomWave()
    {
        // The next wave comes 20 to 50 seconds later.
        queueTime = Random.Range(20f, 50f);
        ChangeState();
    }

    public override void HourToBroadcast(float _h)
    {
        if (PublicFunction.FloatIsInt(_h))
        {
            // Only whole hours count. At 18:00 or later, or before 8:00, the refugee leaves.
            if (_h >= 18f || _h < 8f)
            {
                DebugGame.LogError("难民Exit");
                LeaveRoutePath();
            }
        }
    }

    protected override void OnUpdate()
    {
        // Waving is only timed while the refugee is not path-finding.
        if(!startPathfinding && isSame && TimeManager.TimeTime - stateTime > queueTime)
        {
            ChangeAnim(AnimType.wave);
            RandomWave();
        }
        else
        {
            // The first arrival of a normal refugee sends it to the queued point at radius 3.25.
            // Clearing the flag makes this happen once.
            if (moveAI_Refugees.isArrived && normal && startPathfinding)
            {
                moveAI_Refugees.ChangeTarget(paths[0], 3.25f, true);
                startPathfinding = false;
            }
            else if (moveAI_Refugees.isArrived)
            {
                // Any later arrival removes a leaving refugee, and otherwise just stands it.
                if (leave)
                {
                    Die();
                    Exit();
                }
                else
                {
                    ChangeAnimOnce(AnimType.stand);
                }
            }
        }
    }

    /// <summary>
    /// A refresh removes the refugee at once. Otherwise the route is reversed, point 1 then 0, and
    /// leave is set so the final arrival removes it.
    /// </summary>
    public void LeaveRoutePath(bool _isRefresh = false)
    {
        if (_isRefresh)
        {
            Die();
            Exit();
        }
        else
        {
            startPathfinding = true;
            paths = new List<Vector3>();
            for (int i = 1; i >= 0; i--)
            {
                paths.Add(routePath[i]);
            }
            moveAI_Refugees.ChangeTarget(paths[0], 3.25f, true);
            paths.RemoveAt(0);
            ChangeAnim(AnimType.run);
            leave = true;
        }
    }

    /// <summary>
    /// Destroys the object, returns it to the manager and clears occupations so a reused instance
    /// starts empty.
    /// </summary>
    protected override void OnExit()
    {
        Object.Destroy(Tran.gameObject);
        AIManager.Inst.RecyleAIRefugees(this);
        moccupations.Clear();
    }
}
