/*
 * Conversion callbacks that turn an input value into another type, untyped or generic.
 */
namespace LitJson
{
	internal delegate object ImporterFunc (object input);
	public delegate TValue ImporterFunc<TJson, TValue> (TJson input);
}
