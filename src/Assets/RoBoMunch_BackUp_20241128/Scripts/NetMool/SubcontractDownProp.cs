/*
 * Keeps, per tag, a list of asset-bundle file records (name, md5, length) in memory and in
 * PlayerPrefs, and downloads them one tag at a time. Start loads the saved lists and queues every
 * tag that has one, unless SaveABTootJudge has already filled them. DownFunction then adds a
 * GetHttpPendant_Subcontrac component for the tag at the head of the queue. RemoveGetList drops a
 * tag and starts the next one. ChangeDownTag moves a tag to the second place in the queue, and
 * GrtShowStr builds the progress text from the running download plus nextBigMB.
 */
using DG.Tweening;
using Spine;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class SubcontractDownProp
{
    public static readonly SubcontractDownProp Inst = Singleton<SubcontractDownProp>.Inst;

    private readonly string rootName = "saveAB";

    /// <summary>
    /// Size in MB set by ChangeDownTag, or 0 when it refuses; GrtShowStr adds it to the running
    /// total.
    /// </summary>
    private float nextBigMB;
    public string GrtShowStr()
    {
        //获得前面的数据
        //获得后面的数据
        //显示
        if (httpSub==null) 
        {
            if (nextBigMB<=0)
            {
                return "end";
            }
            else
            {
                // Example: nextBigMB 1.5 gives "1.5MB:1.5MB".
                return nextBigMB + "" + "MB:"+ nextBigMB + "" + "MB";
            }
        }
        // Downloaded part over the total, both to two decimals. Example: BigMB 10, progress 0.25
        // and nextBigMB 1.5 give "2.50MB:11.50MB".
        return (httpSub.BigMB * httpSub.progress).ToString("f2") + "MB:" + (httpSub.BigMB + nextBigMB ).ToString("f2") + "MB";
    }
    public enum TagEnum
    {
        /// <summary>
        /// 实例港口 Instance port
        /// </summary>
        instanceport,
        /// <summary>
        /// 临时营地 base
        /// </summary>
        tempcamp,
    }
    /// <summary>
    /// Download queue. Index 0 is the tag being downloaded, or the next one to download.
    /// </summary>
    private List<TagEnum> getList = new List<TagEnum>();
    public void RemoveGetList(TagEnum _tag)
    {
        getList.Remove(_tag);
        // Restarts with the new head of the queue. If the queue is now empty, this only stops the
        // running download.
        DownFunction();
    }
    private Dictionary<TagEnum, List<MD5Message>> saveABRootDic=new Dictionary<TagEnum, List<MD5Message>>();
    public List<MD5Message> GetMD5MessageList(TagEnum _tag)
    {
        if (saveABRootDic.ContainsKey(_tag)==false)
        {
            // Returns the live list, not a copy, so changes made through it reach what gets saved
            // later.
            return null;
        }
        return saveABRootDic[_tag];
    }
    /// <summary>
    /// 程序调用这个 开始 开始往下载缓存路上走
    /// 开始下载
    /// </summary>
    public void Start()
    {
        DebugGame.LogError("AB包默开始了"+isJudge.ToString ());
        // Does nothing if SaveABTootJudge already ran, so the lists it set are kept.
        ReadABRootAll();
        Debug.Log("AB Last:" + saveABRootDic.Count.ToString());
        foreach (var item in saveABRootDic)
        {
            getList.Add(item.Key);
        
            Debug.LogError( item.Key.ToString () +"  :  " + item.Value.Count.ToString ());
            foreach (var itemTwo in item.Value)
            {
                DebugGame.Log(itemTwo.file + " : " + itemTwo.fileLength);
            }
        }
        DownFunction();
    }
    /// <summary>
    /// Any running download is killed first, so at most one component exists at a time. If the head
    /// tag has no list or an empty one, nothing starts and the tag stays at the head.
    /// </summary>
    public void DownFunction()
    {
        if (httpSub != null)
        {
            httpSub.Die();
            httpSub = null;
        }
        if (getList.Count <= 0)
        {
            return;
        }
        TagEnum oneTag = getList[0];
        if (saveABRootDic.ContainsKey(oneTag) == false)
        {
            return;
        } 
        if (saveABRootDic[oneTag].Count <= 0)
        {
            return;
        }
        httpSub = Main.MainScript.gameObject.AddComponent<GetHttpPendant_Subcontrac>();
        // The component gets its own copy of the list. Later removals from the stored list, for
        // example by RemoveABRoot, don't change what it was given.
        List<MD5Message> newOne= saveABRootDic[oneTag]; 
        List<MD5Message> newOneTwo = new List<MD5Message>();
        foreach (var item in newOne)
        {
            newOneTwo.Add(item);
        }
        DebugGame.Log("大默认" + oneTag.ToString() + ":  " + newOneTwo.Count.ToString());
        httpSub.Born(oneTag, newOneTwo);
    }
    private GetHttpPendant_Subcontrac httpSub;
    /// <summary>
    /// Returns false and zeroes nextBigMB when the queue is empty, when _tag isn't queued, when
    /// _tag is already at the head, or when the head tag has no entries.
    /// </summary>
    public bool ChangeDownTag(TagEnum _tag)
    {
        if (getList.Count<=0)
        {
            nextBigMB = 0;
            return false;
        }
        if (getList.Contains(_tag) == false)
        {
            nextBigMB = 0;
            return false;
        }
        if (getList[0] == _tag)
        {
            nextBigMB = 0;
            return false;
        }
          
        TagEnum nextTag = getList[0];
        if (saveABRootDic.ContainsKey(nextTag) == false)
        {
            nextBigMB = 0;
            return false;
        }
        if (saveABRootDic[nextTag].Count <= 0)
        {
            nextBigMB = 0;
            return false;
        }
        // Keeps the head in place and puts _tag right after it. Example: [A, B, C] with _tag C
        // becomes [A, C, B].
        List<TagEnum> newList = new List<TagEnum>();
        for (int i = 0; i < getList.Count; i++)
        {
            TagEnum item = getList[i];
            if (item!=_tag)
            {
                newList.Add(item);
            }
            if (i==0)
            {
                newList.Add(_tag);
            }
        }
        getList = newList;
        float newBigMB;
        //下一个包的大小
        newBigMB = 0;
        // Sums the byte lengths of the head tag's files. fileLength must be an integer string, or
        // int.Parse throws.
        foreach (var item in saveABRootDic[nextTag])
        {
            newBigMB += int.Parse(item.fileLength);
        }
        // Bytes to MB. Example: 1048576 plus 524288 bytes gives 1.5.
        nextBigMB=newBigMB * 1.0f / 1024 / 1024;
        return true;
    }
    public bool IsNeedDown(TagEnum _tag)
    {
        if (getList.Contains(_tag) == false)
        {
            return false;
        }
        if (saveABRootDic.ContainsKey(_tag) == false)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Once set, it stops ReadABRootAll from loading the lists saved in PlayerPrefs.
    /// </summary>
    private bool isJudge=false;
    /// <summary>
    /// 如果这个文件存在
    /// 首先存储
    /// </summary>
    public void SaveABTootJudge(List<MD5Message> _list)
    {
        isJudge = true;
        DebugGame.LogError("新包体包存在");
        var stawTaglist = GetEnumList();
        foreach (var items in stawTaglist)
        {
            List<MD5Message> newStallList = new List<MD5Message>();
            // The loop runs backwards so removing an item doesn't skip the next one. The new list
            // therefore comes out in reverse order.
            for (int i = _list.Count-1; i >=0 ; i--)
            {
                MD5Message onep = _list[i];
                if (onep.file.Contains(items.ToString ()))
                {
                    DebugGame.Log("新老保优：" + onep.file);
                    _list.Remove(onep);
                    newStallList.Add(onep);
                }
            }
            if (newStallList.Count>0)
            {
                SaveABRootStatr(items, newStallList);
            }
        }
        isJudge = true;
    }
    /// <summary>
    /// 保存
    /// </summary>
    /// <param name="_tag"></param>
    /// <param name="_list"></param>
    public void SaveABRootStatr(TagEnum _tag, List<MD5Message> _list)
    {
        // Saves to PlayerPrefs first, then replaces the tag's list in memory. Clearing the old
        // list also empties it for anyone who got it from GetMD5MessageList.
        SaveABRoot(_tag, _list);
        if (saveABRootDic.ContainsKey(_tag))
        {
            saveABRootDic[_tag].Clear();
            saveABRootDic[_tag] = _list;
        }
        else
        {
            saveABRootDic.Add(_tag, _list);
        }
    }
  
    /// <summary>
    /// Stored as "file,md5,length" records joined by ";". An empty list is stored as an empty
    /// string.
    /// </summary>
    private void SaveABRoot(TagEnum _tag,List<MD5Message> _list)
    {
        string _text = "";
        foreach (var item in _list)
        {
            string textLine = item.file + "," + item.md5 + "," + item.fileLength;
            if (_text == "")
            {
                _text = _text + textLine;
            }
            else
            {
                _text = _text + ";" + textLine;
            }
        }
        
        PlayerPrefs.SetString(GetTagEnumStr(_tag) , _text); 
    }
    private string GetTagEnumStr(TagEnum _tag)
    {
        return rootName + _tag.ToString();
    }
    /// <summary>
    /// Removes one record and saves what is left. Returns true when the tag has nothing left,
    /// either because this was its last record (its key is then deleted) or because the tag had no
    /// entry at all.
    /// </summary>
    public bool RemoveABRoot(TagEnum _tag,MD5Message _md5M)
    {
        if (saveABRootDic.ContainsKey(_tag))
        {
            if (saveABRootDic[_tag].Contains(_md5M))
            {
                saveABRootDic[_tag].Remove(_md5M);
                if (saveABRootDic[_tag].Count == 0)
                {
                    saveABRootDic.Remove(_tag);
                    PlayerPrefs.DeleteKey(GetTagEnumStr(_tag));
                    return true;
                }
                else
                {
                    SaveABRoot(_tag, saveABRootDic[_tag]);
                }
            }
            return false;

        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// 这个方法只会走一次
    /// </summary>
    public void ReadABRootAll()
    {
        if (isJudge==true)
        {
            return;
        }
        List<TagEnum> stawTaglist= GetEnumList();
        foreach (var item in stawTaglist)
        {
            DebugGame.LogError("开始来读取老的旧默认："+ item .ToString ());
            ReadABRoot(item);
        }
    }
    private void ReadABRoot(TagEnum _tag)
    {
        string key = GetTagEnumStr(_tag); 
        if (PlayerPrefs.HasKey(key)==false)
        {
            return;
        }
        string _text = PlayerPrefs.GetString(key);
        List<MD5Message> _list = new List<MD5Message>();
        // Reverses the format written by SaveABRoot. It expects at least three comma-separated
        // fields in every record.
        string[] line= _text.Split(";");
        foreach (var item in line)
        {
            string[] line1= item.Split(",");
            MD5Message _mD5 = new MD5Message();
            _mD5.file = line1[0];
            _mD5.md5 = line1[1];
            _mD5.fileLength = line1[2];
            _list.Add(_mD5);
        }
        if (_list.Count > 0)
        {
            // A tag is added only when its list has entries, so Start queues only tags with stored
            // records.
            saveABRootDic.Add(_tag, _list);
        }
    }
    private List<TagEnum> GetEnumList()
    {
        List<TagEnum> _nameList = new List<TagEnum>();
        foreach (TagEnum item in Enum.GetValues(typeof(TagEnum)))
        {
            _nameList.Add(item);
        }
        return _nameList;
    }
    /// <summary>
    /// Single pending callback. A new OpenTips call replaces the old one.
    /// </summary>
    private Action callback;
    public void OpenTips(Action _ac)
    {
        callback = _ac;
    } 
    /// <summary>
    /// The callback runs only when _isEffect is true, but it is cleared in both cases.
    /// </summary>
    public void CloseTips(bool _isEffect)
    {
        if (_isEffect)
        {
            callback?.Invoke();
        }
        callback = null;
    }
}
