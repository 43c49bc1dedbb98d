/*
 * Exporter delegates that write a value to a JsonWriter: an internal untyped form and a public
 * typed form.
 */
namespace LitJson
{
    internal delegate void ExporterFunc(object obj, JsonWriter writer);

    public delegate void ExporterFunc<T>(T obj, JsonWriter writer);
}
