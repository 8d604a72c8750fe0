/*
 * Callbacks that write an object to a JsonWriter: untyped for internal use, typed for public use.
 */
namespace LitJson
{
	internal delegate void ExporterFunc (object obj, JsonWriter writer);
	public delegate void ExporterFunc<T> (T obj, JsonWriter writer);
}
