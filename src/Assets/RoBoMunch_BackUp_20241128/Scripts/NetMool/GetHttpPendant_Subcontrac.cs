/*
 * Downloads a list of bundle files one at a time with UnityWebRequest and writes each to its local
 * path from BaseConfig, creating the folder first. Born adds up the file lengths into BigMB and
 * starts the coroutine. progress counts files done, not bytes. After each write the file is
 * removed from SubcontractDownProp for the tag; when that call returns true, the tag leaves the
 * pending list and the loop ends. A failed request logs and ends the coroutine. Die stops it and
 * removes the component.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// 分包下载：挂在 Main 上，逐个下载一个分包标签的 AB 文件，下完一个从待下列表移除，全部完成后继续下一个标签
/// </summary>
public class GetHttpPendant_Subcontrac : MonoBehaviour
{
    //下载的总mb
    public float BigMB;
    public float progress;

    private SubcontractDownProp.TagEnum tag;
    private List<MD5Message> files;

    public void Born(SubcontractDownProp.TagEnum _tag, List<MD5Message> _files)
    {
        tag = _tag;
        files = _files;
        long allfilesLength = 0;
        foreach (MD5Message msg in files)
        {
            allfilesLength += long.Parse(msg.fileLength);
        }
        // For example, 3145728 bytes / 1024 / 1024 = 3 MB. long.Parse throws if a length is not a
        // whole number.
        BigMB = allfilesLength * 1.0f / 1024 / 1024;
        progress = 0;
        StartCoroutine(DownLoadBundleFiles());
    }

    System.Collections.IEnumerator DownLoadBundleFiles()
    {
        int count = 0;
        int total = files.Count;
        foreach (MD5Message msg in files)
        {
            UnityWebRequest request = UnityWebRequest.Get(BaseConfig.Inst.HttpDownLoadUrl(msg.file));
            yield return request.SendWebRequest();
            if (request.result != UnityWebRequest.Result.Success)
            {
                DebugGame.LogError("分包下载失败 " + msg.file + " " + request.error);
                yield break;
            }
            string path = BaseConfig.Inst.PathUrl(msg.file);
            string folder = System.IO.Path.GetDirectoryName(path);
            if (!System.IO.Directory.Exists(folder))
                System.IO.Directory.CreateDirectory(folder);
            System.IO.File.WriteAllBytes(path, request.downloadHandler.data);
            count++;
            // For example, with 4 files, progress is 0.75 after the third write.
            progress = count * 1.0f / total;
            if (SubcontractDownProp.Inst.RemoveABRoot(tag, msg))
            {
                SubcontractDownProp.Inst.RemoveGetList(tag);
                yield break;
            }
        }
    }

    public void Die()
    {
        StopAllCoroutines();
        Destroy(this);
    }
}
