namespace Dialogue {
	/// <summary>
	/// The kinds of token the script tokenizer gives. Compare stands for EQ, NE, LT, LE, GT and GE
	/// (the word is in the token's stringval).
	/// </summary>
	public enum TokId
	{
		If,
		Once,
		Not,
		And,
		Goto,
		End,
		Animate,
		Emotion,
		Signal,
		Compare,
		Number,
		Percent,
		String,
		Identifier,
		Card,
		Comma,
		Newline,
		Eof,
		Error
	}
}
