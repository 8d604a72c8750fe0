/*
 * Token kinds a JSON reader reports, with None meaning no token.
 */
namespace LitJson
{
	public enum JsonToken
	{
		None,

		Null,
		ObjectStart,
		PropertyName,
		ObjectEnd,
		ArrayStart,
		ArrayEnd,
		Real,
		Natural,
		String,
		Boolean
	}
}
