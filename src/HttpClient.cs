/*
 * Sends requests to a server and builds the JSON bodies and MD5 signatures they carry. Each
 * endpoint path is two HttpEnum names appended to a base url. The synchronous Get/Post overloads
 * hand the request to HttpGet/HttpPost and pick a callback from the returned code. The
 * callback-based overloads instead start coroutines on the shared MonoBehaviourRuntime; these
 * attach an Authorization header and report failure as an empty string. GetSign and ParsingClass
 * both append the secret held in key, which the write-only Key property replaces.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

public partial class HttpClient
{
    /// <summary>
    /// Returns the one shared instance held by Singleton&lt;HttpClient&gt;, so a secret set through
    /// Key is seen by every caller.
    /// </summary>
    public static HttpClient Inst
    {
        get
        {
            return Singleton<HttpClient>.Inst;
        }
    }

    /// <summary>
    /// Base address; every request appends "&lt;module&gt;/&lt;key&gt;" from the two HttpEnum
    /// names, e.g. modules A and B give url + "A/B".
    /// </summary>
    public string url = "https://203.0.113.10:8102/zombie-manage/";
    /// <summary>
    /// Secret appended to the parameter string before hashing in GetSign and ParsingClass; it is
    /// never sent as its own field.
    /// </summary>
    private string key = "YOUR_SIGN_KEY";
    private readonly int outTime = 10000;
    public string Key { set { key = value; } }

    /// <summary>
    /// 组合字典的方法集合
    /// </summary>
    public string IntegrationDic(Dictionary<string, string> _dic)
    {
        // Builds a flat JSON object of string values by joining "key":"value" pairs with commas.
        // _dic needs at least one entry, since on an empty dictionary Substring is given length -1
        // and throws ArgumentOutOfRangeException.
        string xx = "";
        foreach (var item in _dic)
        {
            xx = xx + "\"" + item.Key + "\":\"" + item.Value + "\",";
        }
        xx = xx.Substring(0, xx.Length - 1);
        xx = "{" + xx + "}";
        return xx;
    }




    public int Get(HttpEnum _module, HttpEnum _key, out string _reslut, Action _callback, Action _errorAc)
    {
        // A return of -1 from HttpGet runs _errorAc; any other value runs _callback, and the code
        // is returned either way.
        var a = HttpGet(url + _module.ToString() + "/" + _key.ToString(), out _reslut);
        if (a == -1)
        {
            _errorAc();
            return a;
        }
        _callback();

        return a;
    }


    public int Post(Dictionary<string, string> _dic, HttpEnum _module, HttpEnum _key, out string _reslut, Action _callback)
    {
        var a = HttpPost(url + _module.ToString() + "/" + _key.ToString(), IntegrationDic(_dic), out _reslut);
        // Unlike the string overload, a -1 here only logs, so callers of this overload get no
        // error callback.
        if (a == -1)
        {
            DebugGame.Log("Post error");
            return a;
        }
        _callback();
        return a;
    }



    public int Post(string _str, HttpEnum _module, HttpEnum _key, out string _reslut, Action _callback, Action _errorAc)
    {
        var a = HttpPost(url + _module.ToString() + "/" + _key.ToString(), _str, out _reslut);
        if (a == -1)
        {
            _errorAc();
            return a;
        }
        _callback();
        return a;
    }

    /// <summary>
    /// Hashes the UTF-8 bytes of the string and returns 32 lowercase hex characters. On an
    /// exception it returns the literal "Md5 Error" instead of throwing.
    /// </summary>
    public string GetMD5HashFromFile(string strToHash)
    {
        try
        {
            MD5CryptoServiceProvider md5Hasher = new MD5CryptoServiceProvider();
            byte[] arrbytHashValue = md5Hasher.ComputeHash(Encoding.UTF8.GetBytes(strToHash));
            md5Hasher.Clear();
            string str = "";
            for (int i = 0; i < arrbytHashValue.Length; i++)
            {
                // PadLeft keeps two digits per byte: byte 10 gives "a", padded to "0a".
                str += Convert.ToString(arrbytHashValue[i], 16).PadLeft(2, '0');
            }
            return str;
        }
        catch (Exception ex)
        {
            Console.WriteLine("Message " + DateTime.Now.ToLongTimeString() + " :" + ex.Message + "");
            return "Md5 Error";
        }
    }
    #region 加密类

    public string GetSign(Dictionary<string, string> _xmlMap)
    {
        string sign = "";
        // Entries are sorted by key and empty values are skipped. For example {b:"2", a:"1", c:""}
        // becomes "a=1&b=2" before the secret is appended.
        foreach (var item in _xmlMap.OrderBy(o => o.Key).ToDictionary(o => o.Key, p => p.Value))
        {
            if (!string.IsNullOrEmpty(item.Value))
            {
                sign = sign + item.Key + "=" + item.Value + "&";
            }
        }

        // Drops the trailing '&'. If every value is empty, sign is "" here and Substring throws.
        sign = sign.Substring(0, sign.Length - 1);

        DebugGame.Log("signBefore:" + sign);
        sign += key;

        // The signature is the uppercase hex MD5 of the parameter string followed by the secret.
        sign = GetMD5HashFromFile(sign).ToUpper();


        return sign;
    }

    public string GetSign()
    {
        string sign = "";
        DebugGame.Log("signBefore:" + sign);
        // With no parameters, the signature is the MD5 of the secret alone.
        sign += key;
        sign = GetMD5HashFromFile(sign).ToUpper();
        return sign;
    }


    #endregion





    #region  解析类并且进行组合参数  不组合sign参数
    public string ParsingClass(object _obj, out string _json)
    {
        string sign = "";
        _json = "";
        // Uses public properties in the order GetProperties returns them, without sorting. Every
        // property except "sign" goes into both the signing string and the JSON.
        foreach (PropertyInfo item in _obj.GetType().GetProperties())
        {
            DebugGame.Log(item.Name + "  " + _obj.GetType().GetProperty(item.Name).GetValue(_obj, null));
            if (item.Name != "sign")
            {
                sign = sign + item.Name + "=" + _obj.GetType().GetProperty(item.Name).GetValue(_obj, null) + "&";
                _json = _json + "\"" + item.Name + "\"" + ":" + "\"" + _obj.GetType().GetProperty(item.Name).GetValue(_obj, null) + "\",";
            }
        }
        DebugGame.Log("signBefore:" + "   " + sign);
        // The trailing '&' stays in place here, so properties id=5 and name="x" are hashed as
        // "id=5&name=x&" plus the secret.
        sign += key;
        sign = GetMD5HashFromFile(sign).ToUpper();

        // The computed signature is added as the last JSON field, e.g.
        // {"id":"5","name":"x","sign":"..."}. That same signature is also the return value.
        _json = "{" + _json + "\"" + "sign" + "\"" + ":" + "\"" + sign + "\"}";


        return sign;
    }

    #endregion




    public void Get(HttpEnum _module, HttpEnum _key, CallBack<string> _callback, Action _errorAc, bool _isNet = false)
    {
        if (_isNet)
        {
            UIManager.Show<UINet>();


        }

        MonoSingleton<MonoBehaviourRuntime>.Instance.StartCoroutine(

            UnityGet(url + _module.ToString() + "/" + _key.ToString(), _get =>
                {
                    if (_isNet)
                    {
                        UIManager.Hide<UINet>();

                    }
                    // An empty string marks failure, so a successful response with an empty body
                    // also reaches _errorAc.
                    if (_get != "")
                    {
                        if (_callback != null)
                        {
                            _callback?.Invoke(_get);
                        }
                    }
                    else
                    {
                        if (_errorAc != null)
                        {
                            _errorAc?.Invoke();
                        }

                    }
                }));
    }

    IEnumerator UnityGet(string _url, CallBack<string> _ac)
    {

        using (UnityWebRequest request = UnityWebRequest.Get(_url))
        {

            // The Authorization header is read again for each request.
            request.SetRequestHeader("Authorization", ReadWrite.Inst.Authorization.Read());
             yield return request.SendWebRequest();

            if (request.result != UnityWebRequest.Result.Success)
            {
                
                if (_ac != null)
                { 
                    _ac?.Invoke("");
                }
                
            }
            else
            {
                string _get = request.downloadHandler.text;
                if (_ac != null)
                {
                    _ac?.Invoke(_get);
                }
            }
        }

    }

    public void Post(string _str, HttpEnum _module, HttpEnum _key, CallBack<string> _callback, Action _errorAc, bool _isNet = false)
    {
       
        DebugGame.Log("check ttt Post " + GameProp.Inst.FunModule + "  " + _module + "   " + _key);
        // Keeps the module that was active before the request so it can be restored. If the module
        // is already Net, the restore target stays Main.
        FunModuleEnum _fun = FunModuleEnum.Main;

        if (GameProp.Inst.FunModule != FunModuleEnum.Net)
        {
            _fun = GameProp.Inst.FunModule;
        }

        if (_isNet)
        {
            // Switches to Net only while _isNet requests are in flight. The callback below puts
            // back the saved module and hides the overlay.
            GameProp.Inst.FunModule = FunModuleEnum.Net;

            UIManager.Show<UINet>();
        }

        MonoSingleton<MonoBehaviourRuntime>.Instance.StartCoroutine(

            UnityPost(url + _module.ToString() + "/" + _key.ToString(), _str, _get =>
                {
                    if (_isNet) {
                        GameProp.Inst.FunModule = _fun;

                        UIManager.Hide<UINet>(); }
                    if (_get != "")
                    {
                        if (_callback != null)
                        {
                            _callback?.Invoke(_get);
                        }

                    }
                    else
                    {
                        if (_errorAc != null)
                        {
                            _errorAc?.Invoke();
                        }


                    }
                }));

    }

    IEnumerator UnityPost(string _url, string _postStr, CallBack<string> _ac)
    {
        // The body is sent as raw UTF-8 bytes labelled as JSON, and the response is buffered so
        // its text can be read after SendWebRequest completes.
        byte[] postBytes = System.Text.Encoding.UTF8.GetBytes(_postStr);

        using (UnityWebRequest request = new UnityWebRequest(_url, "POST")
        {
            uploadHandler = new UploadHandlerRaw(postBytes),
            downloadHandler = new DownloadHandlerBuffer()
        })
        {
            request.SetRequestHeader("Authorization", ReadWrite.Inst.Authorization.Read());
            request.SetRequestHeader("Content-Type", "application/json;charset=utf-8");
            yield return request.SendWebRequest();
            if (request.result != UnityWebRequest.Result.Success)
            {
                Debug.Log(request.error);
                if (_ac != null)
                {
                    _ac?.Invoke("");
                }
            }
            else
            {
                string _get = request.downloadHandler.text;

                if (_ac != null)
                {
                    _ac?.Invoke(_get);
                }
            }
        }

    }

}
