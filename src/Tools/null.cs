namespace Tools
{
	/// <summary>An script action, defined as derive of TOKEN
	/// <para>This action does nothing. You may call the constructor for yourself</para>
	/// </summary>

	public class Null : TOKEN
	{
		/// <summary>constructing with parser or lexer</summary>
		
		public Null(Lexer yyl, string proxy)
			: base(yyl) { yytext = proxy; }
		/// <summary>constructing with parser or lexer</summary>
		
		public Null(Parser yyp, string proxy)
			: base(yyp) { yytext = proxy; }
		/// <summary>
		/// The name is the text the symbol was built with, so each Null reports its own proxy
		/// string.
		/// </summary>
		public override string yyname
		{
			get
			{
				return yytext;
			}
		}
	}
}
