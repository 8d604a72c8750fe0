/*
 * Parameterless object-creation callbacks: untyped for internal use, generic for public use.
 */
namespace LitJson
{
	internal delegate object FactoryFunc ();
	public delegate T FactoryFunc<T> ();
}
