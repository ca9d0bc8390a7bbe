using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// PlayerPrefs helpers: booleans kept as ints (1 is true), and the level stage and skin lists kept
/// as XML strings, so that every field of every entry survives a save.
/// </summary>
public static class ConvertList
{
    public static bool GetBool(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue) == 1;
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static string LevelStageToStr<T>(T list)
    {
        return ToStr(list);
    }

    public static T StrToLevelStage<T>(string str)
    {
        return FromStr<T>(str);
    }

    public static string SkinStatToStr<T>(T list)
    {
        return ToStr(list);
    }

    public static T StrToSkinStat<T>(string str)
    {
        return FromStr<T>(str);
    }

    static string ToStr<T>(T list)
    {
        StringWriter writer = new StringWriter();
        new XmlSerializer(typeof(T)).Serialize(writer, list);
        return writer.ToString();
    }

    static T FromStr<T>(string str)
    {
        return (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(str));
    }
}
