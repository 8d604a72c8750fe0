/*
 * Internal JSON writing contexts: in array, in object, property, not a property, value.
 */
namespace LitJson
{
	internal enum Condition
	{
		InArray,
		InObject,
		NotAProperty,
		Property,
		Value
	}
}
