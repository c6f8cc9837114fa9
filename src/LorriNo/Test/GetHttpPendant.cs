/*
 * Runs the login hot update. Born stores the progress text, bar image and both callbacks, then
 * starts VersionUpdate. VersionUpdate parses the file list in BaseConfig.Inst.loginBundle, drops
 * the entries ReviseMD5List excludes, and queues each file whose local MD5 is empty or differs.
 * DownLoadBundleFiles then fetches the queued files one after another and reports progress to
 * OpenLodingShow. OnDestroyPendant ends the update by invoking a callback and removing this
 * component; meanwhile Update swaps a login hint every 5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
public class GetHttpPendant : MonoBehaviour
{
    Text txt;
    private Image amountImg;
    private System.Action loginAc;
    private System.Action loginAcError;
    /// <summary>
    /// Total bytes of the queued files, summed from fileLength.
    /// </summary>
    private int allfilesLength;
    float bigMB;    //下载的总mb
    float startTime;
    /// <summary>
    /// Share of queued files written, 0 to 1; set to 1 up front when at most one file is queued.
    /// </summary>
    public float progress;
    /// <summary>
    /// Equality and hash use Url only, so two entries with the same Url but different paths count
    /// as equal.
    /// </summary>
    public struct BundleInfo
    {
        public string Path { get; set; }
        public string Url { get; set; }
        public override bool Equals(object obj)
        {
            if (obj is BundleInfo b)
                return Url == b.Url;
            return false;
        }
        public override int GetHashCode()
        {
            return Url.GetHashCode();
        }
    }

    //指定文本,图片，下载完成回调
    public void Born(Text _txt, Image _amountImg, System.Action _ac, System.Action _errorAc)
    {
        amountImg = _amountImg;
        loginAc = _ac;
        loginAcError = _errorAc;
        txt = _txt;

        SDKManager.inst.BuryThePointOnce(1);

        StartCoroutine(VersionUpdate());
    }

    System.Collections.IEnumerator VersionUpdate()
    {
        string _txt = BaseConfig.Inst.loginBundle;
        yield return new WaitForSeconds(0.1f);
        List<BundleInfo> infos = new List<BundleInfo>();
        MD5Message[] newFiles = JsonUtility.FromJson<FileMD5>(_txt).files;    //从http获取到的最新MD5信息
        List<MD5Message> fromNetList = ReviseMD5List(newFiles);
        DebugGame.LogError("need list count :" + fromNetList.Count);
        BaseConfig.Inst.DeleteOtherBundles(newFiles);
        for (int i = 0; i < fromNetList.Count; i++)
        {
            MD5Message serverMsg = fromNetList[i];  //服务器信息
            string bundlePath = serverMsg.file; //http中没有路径配置
            //路径直接拼http:///fileName
            string path = BaseConfig.Inst.PathUrl(bundlePath);  //本地路径
            string md5 = BaseConfig.Inst.GetMD5HashFromFile(path);  //本地信息
            //配置和http不一样，更新
            if (string.IsNullOrEmpty(md5) || md5 != serverMsg.md5)
            {
                // Reached when the local MD5 is empty or differs from the server's; fileLength
                // must parse as an int or int.Parse throws.
                infos.Add(new BundleInfo { Url = BaseConfig.Inst.HttpDownLoadUrl(bundlePath), Path = path});
                int bundleLength = int.Parse(serverMsg.fileLength);
                allfilesLength += bundleLength;
            }
        }
        Debug.LogError(allfilesLength);
        // The login animation and the bar's parent appear only when there is something to
        // download.
        if (allfilesLength > 0)
        {
            GameObject bg = GameProp.Inst.CreatObj("Prefabs", "loginAnim");
            bg.transform.SetParent(GameObject.Find("Login").transform.Find("spine"));
            bg.transform.localScale = Vector3.one;
            amountImg.transform.parent.gameObject.SetActive(true);
        }
            
        startTime = Time.time;
        // Example: 3145728 bytes / 1024 / 1024 = 3 MB.
        bigMB = allfilesLength * 1.0f / 1024 / 1024;
        DebugGame.LogError("list count :" + infos.Count);
        if (infos.Count <= 1)
        {
            progress = 1;
        }
        if (infos.Count > 0)
        {
            StartCoroutine(DownLoadBundleFiles(infos,
            (progress) =>
            {
                OpenLodingShow("updateing...", progress, allfilesLength);
            },
            (bool isfinish) =>
            {
                // isfinish is true only when every queued file was written; otherwise
                // VersionUpdate starts over and rebuilds the queue.
                if (isfinish)
                {
                    OnDestroyPendant(true);
                }
                else
                {
                    //协程重试
                    StartCoroutine(VersionUpdate());
                }
            }));
        }
        else
        {
            DebugGame.LogError("*************");
            OnDestroyPendant(true);
        }
    }

    /// <summary>
    /// 下载（回调是不是线程中的任务完成）
    /// </summary>
    /// <param name="infos"></param>
    /// <param name="LoopCallBack"></param>
    /// <param name="CallBack"></param>
    /// <returns></returns>
    public System.Collections.IEnumerator DownLoadBundleFiles(List<BundleInfo> infos, System.Action<float> LoopCallBack = null, System.Action<bool> CallBack = null)
    {
        // count rises only for written files, so the final callback reports true only when it
        // equals infos.Count.
        int count = 0;
        for (int i = 0; i < infos.Count; i++)
        {
            BundleInfo info = infos[i];
            DebugGame.LogError(info.Url + "  ::::  " + i);
            string url = info.Url;
            UnityWebRequest request = UnityWebRequest.Get(url);
            yield return request.SendWebRequest();
            if (request.result == UnityWebRequest.Result.Success)
            {
                try
                {
                    string path = info.Path;
                    string folder = System.IO.Path.GetDirectoryName(path);
                    if (!System.IO.Directory.Exists(folder))
                        System.IO.Directory.CreateDirectory(folder);

                    System.IO.File.WriteAllBytes(path, request.downloadHandler.data);
                    count++;
                    if (LoopCallBack != null)
                        LoopCallBack(count * 1.0f / infos.Count);
                }
                catch (System.Exception e)
                {
                    // A write error or failed request passes its text to OnDestroyPendant, which
                    // invokes the error callback and removes this component.
                    OnDestroyPendant(false, e.ToString());
                }
            }
            else
            {
                OnDestroyPendant(false, request.result.ToString());
            }
        }

        if (CallBack != null)
            CallBack(count == infos.Count);
    }
    //进度提示
    public void OpenLodingShow(string text = "", float _progress = 0, long filealllength = 0)
    {
        DebugGame.LogError("OpenLodingShow:: " + text + "   " + _progress + "   " + filealllength);
        progress = _progress;
        // Example: bigMB 3 and progress 0.5 give 1.50Mb:3.00Mb.
        txt.text = (bigMB * _progress).ToString("f2") + "Mb" + ":" + bigMB.ToString("f2") + "Mb";
        LoginAmountProgress(_progress);
    }

    //进度条
    public void LoginAmountProgress(float _progress)
    {
        // Slides the bar from x = -1080 at 0 to x = 0 at 1 with y fixed at -810; at 0.25, x =
        // -1080 + 270 = -810.
        amountImg.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1080 + 1080 * _progress, -810) ;
    }
    /// <summary>
    /// 去掉不要更新的序列
    /// </summary>
    /// <returns></returns>
    public List<MD5Message> ReviseMD5List(MD5Message[] _list)
    {
        List<MD5Message> messages = new List<MD5Message>();
        foreach (MD5Message msg in _list)
        {
            // Only the last path segment is checked: names containing manifest and bundles
            // GameProp reports as local are skipped.
            string[] str = msg.file.Split('/');
            string newMsg = str[str.Length - 1];
            if (newMsg.Contains("manifest")||GameProp.Inst.IsLocalAB(newMsg))
                continue;
            messages.Add(msg);
        }
        DebugGame.Log("list count :" + messages.Count);
        SubcontractDownProp.Inst.SaveABTootJudge(messages);
        DebugGame.Log("list count :" + messages.Count + "   end");
        return messages;
    }

    //下载过程中opride释放,ab卸载中，坏境数值未监听，成功后回调
    private void OnDestroyPendant(bool _isSuccess, string _str = "")
    {
        DebugGame.LogError("Destory update");
        if (_isSuccess)
        {
  
            // Stores the applied file list under the loaclAB_bundle key.
            PlayerPrefs.SetString("loaclAB_bundle", BaseConfig.Inst.loginBundle);

            loginAc?.Invoke();

            SDKManager.inst.BuryThePointOnce(2);
            // Removes only this component, not its GameObject; the error callback is dropped after
            // success.
            DestroyImmediate(gameObject.GetComponent<GetHttpPendant>());

            loginAcError = null;
        }
        else
        {
            Debug.Log("updata error");
            loginAcError?.Invoke();
            DestroyImmediate(gameObject.GetComponent<GetHttpPendant>());
        }
    }

    float tabTime;
    void Update()
    {
        // tabTime starts at 0, so the first frame already shows a hint; each call sets the next
        // one 5 seconds later.
        if (tabTime < Time.time)
        {
            GetShowTabTxt();
        }
    }

    void GetShowTabTxt()
    {
        tabTime = Time.time + 5;
        try
        {
            // Int Random.Range excludes the maximum, giving ids 11500 to 11504; the empty catch
            // ignores a missing Login/showTabTxt.
            GameObject.Find("Login/showTabTxt").GetComponent<Text>().text = ReadText(Random.Range(11500, 11505));
        }
        catch { }
    }

    string ReadText(int _id)
    {
        // Records are split by # and fields by &; field 0 is the id, field 2 the text, and offline
        // the id becomes 3207.
        string _oj = Resources.Load<TextAsset>("longinText").text;
        string[] _otext = _oj.Split("#");

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            _id = 3207;
        }

        for (int i = 0; i < _otext.Length; i++)
        {
            string[] _a = _otext[i].Split("&");
            if (_a[0] == _id + "")
            {
                string _text = _a[2];
                return _text;
            }
        }
        // Empty when no record matches.
        return "";
    }
}
