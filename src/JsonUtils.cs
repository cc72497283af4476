using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

/// <summary>
/// Reads JSON into plain objects: an array becomes a List&lt;object&gt;, an object a
/// Dictionary&lt;string, object&gt;, and a value its string, long, double or bool.
/// </summary>
public static class JsonUtils
{
    public static object ReadFromString(byte[] data) => ToPlain(JToken.Parse(Encoding.UTF8.GetString(data)));

    public static object ReadFromFile(string path) => ToPlain(JToken.Parse(File.ReadAllText(path)));

    private static object ToPlain(JToken token)
    {
        switch (token)
        {
            case JObject o: return o.Properties().ToDictionary(p => p.Name, p => ToPlain(p.Value));
            case JArray a: return a.Select(ToPlain).ToList();
            default: return ((JValue)token).Value;
        }
    }
}
