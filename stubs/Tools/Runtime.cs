// A small replacement, written for this project, for the parser-generator runtime the token
// classes in src/PreflopParserNode.cs were generated for. It holds only the members that
// src/PreflopParserNode.cs, src/Tools/null.cs and src/Tools/sfactory.cs call. No lexer or parser
// tables are written: nothing in the project holds a grammar to run.
using System;
using System.Collections;

namespace Tools
{
	/// <summary>Builds a symbol for a parser; registered by name through Sfactory.</summary>
	public delegate object SCreator(Parser yyp);

	/// <summary>A grammar symbol with a value.</summary>
	public class SYMBOL
	{
		/// <summary>The symbol's value.</summary>
		public object m_dollar;

		public SYMBOL(Lexer yyl)
		{
		}

		public SYMBOL(Parser yyp)
		{
		}

		/// <summary>The token's value. Same storage as m_dollar: setting one sets the other.</summary>
		public object yylval
		{
			get { return m_dollar; }
			set { m_dollar = value; }
		}

		public virtual string yyname
		{
			get { return "SYMBOL"; }
		}

		public virtual int yynum
		{
			get { return 0; }
		}
	}

	/// <summary>A terminal symbol, carrying the text the lexer matched.</summary>
	public class TOKEN : SYMBOL
	{
		/// <summary>The matched text, taken from the lexer when the token is made.</summary>
		public string yytext;

		public TOKEN(Lexer yyl)
			: base(yyl)
		{
			if (yyl != null)
				yytext = yyl.yytext;
		}

		/// <summary>Takes the text of the parser's lexer, if it has one.</summary>
		public TOKEN(Parser yyp)
			: base(yyp)
		{
			if (yyp != null && yyp.m_lexer != null)
				yytext = yyp.m_lexer.yytext;
		}

		public override string yyname
		{
			get { return "TOKEN"; }
		}
	}

	/// <summary>A lexer reduced to its current match; no scanning is done.</summary>
	public class Lexer
	{
		/// <summary>The text of the current match.</summary>
		public string yytext = "";
	}

	/// <summary>A parser reduced to its symbol table and lexer; no parsing is done.</summary>
	public class Parser
	{
		public YyParser m_symbols = new YyParser();
		public Lexer m_lexer;
	}

	/// <summary>The symbol table: creators by name, and the error handler.</summary>
	public class YyParser
	{
		/// <summary>Symbol name to SCreator; a missing name reads as null.</summary>
		public Hashtable types = new Hashtable();
		public ErrorHandler erh = new ErrorHandler();
	}

	/// <summary>Counts errors and writes them to standard error, then returns.</summary>
	public class ErrorHandler
	{
		/// <summary>How many errors were reported.</summary>
		public int counter;

		public virtual void Error(CSToolsException e)
		{
			counter++;
			Console.Error.WriteLine(e.Message);
		}
	}

	/// <summary>A numbered runtime error.</summary>
	public class CSToolsException : Exception
	{
		public int nExceptionNumber;
		public Lexer lexer;

		public CSToolsException(int number, Lexer lexer, string message)
			: base(message)
		{
			nExceptionNumber = number;
			this.lexer = lexer;
		}
	}
}
