/*
 * Turns lists to and from JSON with Unity's JsonUtility, which handles objects but not a bare
 * list. Each call therefore wraps the list in a serializable object whose Items field holds it,
 * giving JSON of the form {"Items":[...]}. Both wrapper pairs write and read that same shape, and
 * T must be a type JsonUtility can serialize.
 */
using System.Collections.Generic;
using UnityEngine;

public static class JsonHelper
{
    public static List<T> FromJson<T>(string json)
    {
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
        return wrapper.Items;
    }
    public static string ToJson<T>(List<T> list)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Items = list;
        return JsonUtility.ToJson(wrapper);
    }
    /// <summary>
    /// prettyPrint true asks JsonUtility for indented output; false gives the same compact text as
    /// the overload above.
    /// </summary>
    public static string ToJson<T>(List<T> list, bool prettyPrint)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Items = list;
        return JsonUtility.ToJson(wrapper, prettyPrint);
    }
    [System.Serializable]
    private class Wrapper<T>
    {
        public List<T> Items;
    }



    public static List<T> FromJson1<T>(string json)
    {
        Wrapper1<T> wrapper = JsonUtility.FromJson<Wrapper1<T>>(json);
        return wrapper.Items;
    }
    public static string ToJson1<T>(List<T> list)
    {
        Wrapper1<T> wrapper = new Wrapper1<T>();
        wrapper.Items = list;
        return JsonUtility.ToJson(wrapper);
    }
    public static string ToJson1<T>(List<T> list, bool prettyPrint)
    {
        Wrapper1<T> wrapper = new Wrapper1<T>();
        wrapper.Items = list;
        return JsonUtility.ToJson(wrapper, prettyPrint);
    }
    [System.Serializable]
    private class Wrapper1<T>
    {
        public List<T> Items;
    }




}
