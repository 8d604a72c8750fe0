namespace LitJson
{
	/// <summary>
	/// Numbered above every char value so that a single character can stand for itself as a token
	/// without clashing with these.
	/// </summary>
	internal enum ParserToken
	{
		// Lexer tokens
		None			= System.Char.MaxValue + 1,
		Number,
		True,
		False,
		Null,
		CharSeq,

		// Single char
		Char,

		// Parser Rules
		Text,
		Object,
		ObjectPrime,
		Pair,
		PairRest,
		Array,
		ArrayPrime,
		Value,
		ValueRest,
		String,

		// End of input
		End,

		// The empty rule
		Epsilon
	}
}
