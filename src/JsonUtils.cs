using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json.Linq;

/// <summary>
/// Reads JSON into plain objects: an array becomes a List&lt;object&gt;, an object a
/// Dictionary&lt;string, object&gt;, and a value its string, long, double or bool.
/// </summary>
public static class JsonUtils
{
    public static object ReadFromString(byte[] data)
    {
        return ToPlain(JToken.Parse(Encoding.UTF8.GetString(data)));
    }

    public static object ReadFromFile(string path)
    {
        return ToPlain(JToken.Parse(File.ReadAllText(path)));
    }

    private static object ToPlain(JToken token)
    {
        JObject obj = token as JObject;
        if (obj != null)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            foreach (JProperty property in obj.Properties())
            {
                dict.Add(property.Name, ToPlain(property.Value));
            }
            return dict;
        }

        JArray array = token as JArray;
        if (array != null)
        {
            List<object> list = new List<object>();
            foreach (JToken item in array)
            {
                list.Add(ToPlain(item));
            }
            return list;
        }

        return ((JValue)token).Value;
    }
}
