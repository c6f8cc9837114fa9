/*
 * Blocking GET and JSON POST helpers. Each builds a request, and HttpSend adds the Authorization
 * header, sends the request on one shared client with a timeout, and returns the status code with
 * the body, or -1.
 */
using System;
using System.Net.Http;
using System.Text;

/// <summary>
/// 同步请求（Get/Post 带 out 结果的重载使用）：返回状态码，失败返回 -1
/// </summary>
public partial class HttpClient
{
    private static readonly System.Net.Http.HttpClient syncClient = new System.Net.Http.HttpClient();

    public int HttpGet(string _url, out string _reslut)
    {
        return HttpSend(new HttpRequestMessage(HttpMethod.Get, _url), out _reslut);
    }

    public int HttpPost(string _url, string _postStr, out string _reslut)
    {
        var request = new HttpRequestMessage(HttpMethod.Post, _url);
        request.Content = new StringContent(_postStr, Encoding.UTF8, "application/json");
        return HttpSend(request, out _reslut);
    }

    private int HttpSend(HttpRequestMessage _request, out string _reslut)
    {
        _reslut = "";
        try
        {
            // The header is added without format validation, so a token outside the standard
            // scheme form is still sent.
            _request.Headers.TryAddWithoutValidation("Authorization", ReadWrite.Inst.Authorization.Read());
            using (var cts = new System.Threading.CancellationTokenSource(outTime))
            using (HttpResponseMessage response = syncClient.Send(_request, cts.Token))
            {
                // A non-success status returns -1 and leaves the result empty, just like an
                // exception or a timeout.
                if (!response.IsSuccessStatusCode)
                {
                    return -1;
                }
                _reslut = response.Content.ReadAsStringAsync().Result;
                return (int)response.StatusCode;
            }
        }
        catch (Exception e)
        {
            DebugGame.LogError("HttpSend " + e.Message);
            return -1;
        }
    }
}
