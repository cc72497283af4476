/*
 * Delegate that writes an object of type T into a JsonWriter.
 */
namespace LitJson
{

    public delegate void ExporterFunc<T>(T obj, JsonWriter writer);


}
