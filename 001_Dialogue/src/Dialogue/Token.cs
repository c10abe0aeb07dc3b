namespace Dialogue {
	/// <summary>
	/// A token of a script: its kind, its text (a $string or #card without the sign, the word of a
	/// keyword, the message of an error) and, for a number, its value.
	/// </summary>
	public class Token
	{
		public TokId id;
		public string stringval;
		public float numval;

		public Token(TokId id, string stringval)
		{
			this.id = id;
			this.stringval = stringval;
		}

		public override string ToString()
		{
			return string.Format("{0} '{1}'", id, stringval);
		}
	}
}
