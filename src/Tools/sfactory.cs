using System;

namespace Tools
{
	/// <summary>Internal usage only. Install a symbol constructor in the parser </summary>
	public class Sfactory
	{
		/// <summary>Install a symbol constructor in the parser.<para>
		/// Called from automatically generated code only. </para></summary>
		public Sfactory(YyParser syms, string cls_name, SCreator cr)
		{
			// Registering a name that already exists replaces the earlier constructor.
			syms.types[cls_name] = cr;
		}
		/// <summary>Call the constructor for a given symbol name. </summary>
		public static object create(string cls_name, Parser yyp)
		{
			SCreator cr = (SCreator)yyp.m_symbols.types[cls_name];
			object rslt = null;
			bool failed = false;
			if (cr == null)
                yyp.m_symbols.erh.Error( new CSToolsException(16, yyp.m_lexer, "no factory for {"+cls_name+")") );
			try {
				rslt = cr(yyp);
			}
			catch(CSToolsException e) {
				yyp.m_symbols.erh.Error(e);
				failed = true;
			}
			catch(Exception e) {
                yyp.m_symbols.erh.Error(new CSToolsException(17, yyp.m_lexer, String.Format("Create of {0} failed ({1})", cls_name, e.Message)));
				failed = true;
			}
			if (!failed)
				return rslt;
			// On failure, retry with the name cut at its last underscore; a name with no
			// underscore, or one only at index 0, gets no fallback.
			int dotpos = cls_name.LastIndexOf('_');
			if(dotpos > 0) {
				cr = (SCreator)yyp.m_symbols.types[cls_name.Substring(0, dotpos)];
				if(cr != null) {
					SYMBOL sym = (SYMBOL)cr(yyp);
					// The fallback symbol has m_dollar reset to 0.
					sym.m_dollar = 0;
					return sym;
				}
			}
			// Null is returned when neither the full name nor its shortened form produced a
			// symbol.
			return null;
		}	// create
	}
}
