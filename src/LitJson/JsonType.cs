/*
 * Kinds of value a JSON node can hold, with None meaning unset.
 */
namespace LitJson
{
	public enum JsonType
	{
		None,

		Object,
		Array,
		String,
		Natural,
		Real,
		Boolean
	}
}
