/*
 * Lets JsonUtility handle top-level lists and arrays by wrapping them in Pack's single data field;
 * ToJson cuts the wrapper off and fromJson puts it back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class JsonUtil
{
    class Pack<T>
    {
        public T data;
    }
    public static string ToJson<T>(T obj)
    {
        if (obj == null)
        {
            return "null";
        }

        if (typeof(T).GetInterface("IList") != null)
        {
            string json = JsonUtility.ToJson(new Pack<T>() { data = obj });
            // Example: a List<int> of 1 and 2 gives {"data":[1,2]}; dropping the 8 characters of
            // {"data": and the last brace leaves [1,2].
            return json.Substring(8, json.Length - 9);
        }
        else
        {
            return JsonUtility.ToJson(obj);
        }
    }

    public static T fromJson<T>(string json)
    {
        // The literal null maps back to null only for reference types.
        if (json == "null" && typeof(T).IsClass)
        {
            return default(T);
        }

        if (typeof(T).GetInterface("IList") != null)
        {
            json = ("{\"data\":{data}}").Replace("{data}", json);
            return JsonUtility.FromJson<Pack<T>>(json).data;
        }
        else
        {
            return JsonUtility.FromJson<T>(json);
        }
    }
}
