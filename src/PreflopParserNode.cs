/*
 * Defines one token class per lexical kind for the Tools lexer. Each class deriving directly from
 * TOKEN reports a fixed name through yyname and a fixed number through yynum. Each numbered
 * subclass, built from a Lexer, fills yylval from the matched yytext. Subclasses inherit yyname
 * and yynum unchanged, so several subclasses of one base, such as OR_1 to OR_4, all report the
 * same kind. Most subclasses keep the matched text as it is, while Percent_1 drops its last
 * character.
 */
using Tools;
using UnityEngine;

/// <summary>
/// Base kind: its constructor only passes the Lexer to TOKEN, and the name and number below are
/// what identify the kind.
/// </summary>
public class Card : TOKEN
{
    /// <summary>
    /// Sets no yylval; the value is filled in by the Card_1 subclass, not here.
    /// </summary>
    public Card(Lexer lexer) : base(lexer)
    {
    }

    /// <summary>
    /// Returns a constant, so every Card or Card_1 instance reports the same name.
    /// </summary>
    public override string yyname
    {
        get { return "Card"; }
    }

    /// <summary>
    /// The yynum values shown rise in declaration order and no two kinds share one, so changing a
    /// value can make two kinds indistinguishable.
    /// </summary>
    public override int yynum
    {
        get { return 3; }
    }
}

/// <summary>
/// Concrete token for the Card kind; it inherits yyname and yynum from Card.
/// </summary>
public class Card_1 : Card
{
    public Card_1(Lexer lexer) : base(lexer)
    {
        // By the time this runs, the base constructor has finished, so yytext holds the matched
        // text. Clone returns object, which yylval stores directly.
        yylval = yytext.Clone();
    }
}

/// <summary>
/// Same pattern as Card, with its own name and number.
/// </summary>
public class Card169 : TOKEN
{
    public Card169(Lexer lexer) : base(lexer)
    {
    }

    public override string yyname
    {
        get { return "Card169"; }
    }

    public override int yynum
    {
        get { return 5; }
    }
}

/// <summary>
/// Keeps the text matched for this kind as its value.
/// </summary>
public class Card169_1 : Card169
{
    public Card169_1(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

/// <summary>
/// A kind separate from Card169; the two differ only in name and number here, so any difference in
/// accepted input is decided elsewhere.
/// </summary>
public class Card169Wild : TOKEN
{
    public Card169Wild(Lexer lexer) : base(lexer)
    {
    }

    public override string yyname
    {
        get { return "Card169Wild"; }
    }

    public override int yynum
    {
        get { return 7; }
    }
}

/// <summary>
/// Stores the matched text unchanged as yylval.
/// </summary>
public class Card169Wild_1 : Card169Wild
{
    public Card169Wild_1(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

/// <summary>
/// Reports kind number 9 whether the instance is Percent or Percent_1.
/// </summary>
public class Percent : TOKEN
{
    public Percent(Lexer lexer) : base(lexer)
    {
    }

    public override string yyname
    {
        get { return "Percent"; }
    }

    public override int yynum
    {
        get { return 9; }
    }
}

/// <summary>
/// The only subclass here that reshapes its text instead of storing it whole.
/// </summary>
public class Percent_1 : Percent
{
    public Percent_1(Lexer lexer) : base(lexer)
    {
        // Drops the final character of the match; for "25%" yylval becomes "25". This needs yytext
        // to have at least one character, because Substring with a length of -1 throws
        // ArgumentOutOfRangeException.
        yylval = yytext.Substring(0, yytext.Length - 1);
    }
}

/// <summary>
/// Number kind; any parsing of the text into a numeric value is not done in these classes.
/// </summary>
public class Number : TOKEN
{
    public Number(Lexer lexer) : base(lexer)
    {
    }

    public override string yyname
    {
        get { return "Number"; }
    }

    public override int yynum
    {
        get { return 11; }
    }
}

public class Number_1 : Number
{
    /// <summary>
    /// yylval keeps the text form of the number, for example "12" stays the string "12".
    /// </summary>
    public Number_1(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

/// <summary>
/// Kind with its own name and number 13, following the same construction pattern.
/// </summary>
public class Any : TOKEN
{
    public Any(Lexer lexer) : base(lexer)
    {
    }

    public override string yyname
    {
        get { return "Any"; }
    }

    public override int yynum
    {
        get { return 13; }
    }
}

public class Any_1 : Any
{
    public Any_1(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

/// <summary>
/// Gapped, Gapped1, Gapped2 and Gapped3 are four distinct kinds with different numbers, not
/// subclasses of one another.
/// </summary>
public class Gapped : TOKEN
{
    public Gapped(Lexer lexer) : base(lexer)
    {
    }

    public override string yyname
    {
        get { return "Gapped"; }
    }

    public override int yynum
    {
        get { return 15; }
    }
}

/// <summary>
/// Keeps the matched text as the value.
/// </summary>
public class Gapped_1 : Gapped
{
    public Gapped_1(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

/// <summary>
/// Separate kind reporting 17; it does not derive from Gapped.
/// </summary>
public class Gapped1 : TOKEN
{
    public Gapped1(Lexer lexer) : base(lexer)
    {
    }

    public override string yyname
    {
        get { return "Gapped1"; }
    }

    public override int yynum
    {
        get { return 17; }
    }
}

public class Gapped1_1 : Gapped1
{
    public Gapped1_1(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

/// <summary>
/// Reports 19 as its own kind.
/// </summary>
public class Gapped2 : TOKEN
{
    public Gapped2(Lexer lexer) : base(lexer)
    {
    }

    public override string yyname
    {
        get { return "Gapped2"; }
    }

    public override int yynum
    {
        get { return 19; }
    }
}

public class Gapped2_1 : Gapped2
{
    public Gapped2_1(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

/// <summary>
/// Reports 21; like the others, its subclass stores text unchanged.
/// </summary>
public class Gapped3 : TOKEN
{
    public Gapped3(Lexer lexer) : base(lexer)
    {
    }

    public override string yyname
    {
        get { return "Gapped3"; }
    }

    public override int yynum
    {
        get { return 21; }
    }
}

public class Gapped3_1 : Gapped3
{
    public Gapped3_1(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

/// <summary>
/// One kind with three subclasses; all three report "To" and 23.
/// </summary>
public class To : TOKEN
{
    public To(Lexer lexer) : base(lexer)
    {
    }

    public override string yyname
    {
        get { return "To"; }
    }

    public override int yynum
    {
        get { return 23; }
    }
}

/// <summary>
/// Construction is identical in To_1, To_2 and To_3. Only the class chosen when the token is built
/// separates them.
/// </summary>
public class To_1 : To
{
    public To_1(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

public class To_2 : To
{
    public To_2(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

public class To_3 : To
{
    public To_3(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

/// <summary>
/// Next number after To is 27 rather than 24. The numbers shown go up by one for each declared
/// class, subclasses included, in the order declared.
/// </summary>
public class Pair : TOKEN
{
    public Pair(Lexer lexer) : base(lexer)
    {
    }

    public override string yyname
    {
        get { return "Pair"; }
    }

    public override int yynum
    {
        get { return 27; }
    }
}

public class Pair_1 : Pair
{
    public Pair_1(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

/// <summary>
/// Kind with two concrete subclasses, Not_1 and Not_2, that report the same name and number.
/// </summary>
public class Not : TOKEN
{
    public Not(Lexer lexer) : base(lexer)
    {
    }

    public override string yyname
    {
        get { return "Not"; }
    }

    public override int yynum
    {
        get { return 29; }
    }
}

public class Not_1 : Not
{
    public Not_1(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

/// <summary>
/// Identical in behavior to Not_1 apart from its class identity.
/// </summary>
public class Not_2 : Not
{
    public Not_2(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

/// <summary>
/// Number 32 follows 29 because Not_1 and Not_2 are declared between the two.
/// </summary>
public class But : TOKEN
{
    public But(Lexer lexer) : base(lexer)
    {
    }

    public override string yyname
    {
        get { return "But"; }
    }

    public override int yynum
    {
        get { return 32; }
    }
}

public class But_1 : But
{
    public But_1(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

/// <summary>
/// Its own kind; Connected_1 stores the matched text.
/// </summary>
public class Connected : TOKEN
{
    public Connected(Lexer lexer) : base(lexer)
    {
    }

    public override string yyname
    {
        get { return "Connected"; }
    }

    public override int yynum
    {
        get { return 34; }
    }
}

public class Connected_1 : Connected
{
    public Connected_1(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

/// <summary>
/// Suited and Offsuit are separate kinds with numbers 36 and 38.
/// </summary>
public class Suited : TOKEN
{
    public Suited(Lexer lexer) : base(lexer)
    {
    }

    public override string yyname
    {
        get { return "Suited"; }
    }

    public override int yynum
    {
        get { return 36; }
    }
}

public class Suited_1 : Suited
{
    public Suited_1(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

public class Offsuit : TOKEN
{
    public Offsuit(Lexer lexer) : base(lexer)
    {
    }

    public override string yyname
    {
        get { return "Offsuit"; }
    }

    public override int yynum
    {
        get { return 38; }
    }
}

public class Offsuit_1 : Offsuit
{
    public Offsuit_1(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

/// <summary>
/// LE, LT, GE and GT each report their own constant, so a consumer can tell the four comparisons
/// apart by yynum alone.
/// </summary>
public class LE : TOKEN
{
    public LE(Lexer lexer) : base(lexer)
    {
    }

    public override string yyname
    {
        get { return "LE"; }
    }

    public override int yynum
    {
        get { return 40; }
    }
}

/// <summary>
/// Keeps the matched operator text as yylval.
/// </summary>
public class LE_1 : LE
{
    public LE_1(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

public class LT : TOKEN
{
    public LT(Lexer lexer) : base(lexer)
    {
    }

    public override string yyname
    {
        get { return "LT"; }
    }

    public override int yynum
    {
        get { return 42; }
    }
}

public class LT_1 : LT
{
    public LT_1(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

public class GE : TOKEN
{
    public GE(Lexer lexer) : base(lexer)
    {
    }

    public override string yyname
    {
        get { return "GE"; }
    }

    public override int yynum
    {
        get { return 44; }
    }
}

public class GE_1 : GE
{
    public GE_1(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

public class GT : TOKEN
{
    public GT(Lexer lexer) : base(lexer)
    {
    }

    public override string yyname
    {
        get { return "GT"; }
    }

    public override int yynum
    {
        get { return 46; }
    }
}

public class GT_1 : GT
{
    public GT_1(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

/// <summary>
/// Four concrete subclasses share this one kind. Whichever one is built, yyname is "OR" and yynum
/// is 48.
/// </summary>
public class OR : TOKEN
{
    public OR(Lexer lexer) : base(lexer)
    {
    }

    public override string yyname
    {
        get { return "OR"; }
    }

    public override int yynum
    {
        get { return 48; }
    }
}

public class OR_1 : OR
{
    public OR_1(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

/// <summary>
/// Same construction as OR_1; only the class differs.
/// </summary>
public class OR_2 : OR
{
    public OR_2(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

public class OR_3 : OR
{
    public OR_3(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

public class OR_4 : OR
{
    public OR_4(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

/// <summary>
/// Number 53 follows OR because the four OR subclasses are declared in between.
/// </summary>
public class AND : TOKEN
{
    public AND(Lexer lexer) : base(lexer)
    {
    }

    public override string yyname
    {
        get { return "AND"; }
    }

    public override int yynum
    {
        get { return 53; }
    }
}

public class AND_1 : AND
{
    public AND_1(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

public class AND_2 : AND
{
    public AND_2(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

/// <summary>
/// IN is declared between AND_2 and AND_3, but it stays a distinct kind with number 56.
/// </summary>
public class IN : TOKEN
{
    public IN(Lexer lexer) : base(lexer)
    {
    }

    public override string yyname
    {
        get { return "IN"; }
    }

    public override int yynum
    {
        get { return 56; }
    }
}

public class IN_1 : IN
{
    public IN_1(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

/// <summary>
/// Derives from AND, so despite being declared after IN it reports "AND" and 53.
/// </summary>
public class AND_3 : AND
{
    public AND_3(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

/// <summary>
/// Reports 59, two past IN, because IN_1 and AND_3 are declared in between.
/// </summary>
public class LParen : TOKEN
{
    public LParen(Lexer lexer) : base(lexer)
    {
    }

    public override string yyname
    {
        get { return "LParen"; }
    }

    public override int yynum
    {
        get { return 59; }
    }
}

public class LParen_1 : LParen
{
    public LParen_1(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

/// <summary>
/// RParen is a separate kind from LParen, and each subclass stores its own matched text.
/// </summary>
public class RParen : TOKEN
{
    public RParen(Lexer lexer) : base(lexer)
    {
    }

    public override string yyname
    {
        get { return "RParen"; }
    }

    public override int yynum
    {
        get { return 61; }
    }
}

public class RParen_1 : RParen
{
    public RParen_1(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

/// <summary>
/// The Group kinds run from Group8 down to Group1 with rising numbers, so yynum order does not
/// follow the digit in the name.
/// </summary>
public class Group8 : TOKEN
{
    public Group8(Lexer lexer) : base(lexer)
    {
    }

    public override string yyname
    {
        get { return "Group8"; }
    }

    public override int yynum
    {
        get { return 63; }
    }
}

public class Group8_1 : Group8
{
    public Group8_1(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

/// <summary>
/// Reports 65 as its own kind.
/// </summary>
public class Group7 : TOKEN
{
    public Group7(Lexer lexer) : base(lexer)
    {
    }

    public override string yyname
    {
        get { return "Group7"; }
    }

    public override int yynum
    {
        get { return 65; }
    }
}

public class Group7_1 : Group7
{
    public Group7_1(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

public class Group6 : TOKEN
{
    public Group6(Lexer lexer) : base(lexer)
    {
    }

    public override string yyname
    {
        get { return "Group6"; }
    }

    public override int yynum
    {
        get { return 67; }
    }
}

public class Group6_1 : Group6
{
    public Group6_1(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

public class Group5 : TOKEN
{
    public Group5(Lexer lexer) : base(lexer)
    {
    }

    public override string yyname
    {
        get { return "Group5"; }
    }

    public override int yynum
    {
        get { return 69; }
    }
}

public class Group5_1 : Group5
{
    public Group5_1(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

/// <summary>
/// Reports 71 as its own kind.
/// </summary>
public class Group4 : TOKEN
{
    public Group4(Lexer lexer) : base(lexer)
    {
    }

    public override string yyname
    {
        get { return "Group4"; }
    }

    public override int yynum
    {
        get { return 71; }
    }
}

public class Group4_1 : Group4
{
    public Group4_1(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

public class Group3 : TOKEN
{
    public Group3(Lexer lexer) : base(lexer)
    {
    }

    public override string yyname
    {
        get { return "Group3"; }
    }

    public override int yynum
    {
        get { return 73; }
    }
}

public class Group3_1 : Group3
{
    public Group3_1(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

public class Group2 : TOKEN
{
    public Group2(Lexer lexer) : base(lexer)
    {
    }

    public override string yyname
    {
        get { return "Group2"; }
    }

    public override int yynum
    {
        get { return 75; }
    }
}

public class Group2_1 : Group2
{
    public Group2_1(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

/// <summary>
/// Reports 77, the highest value among Group1 to Group8.
/// </summary>
public class Group1 : TOKEN
{
    public Group1(Lexer lexer) : base(lexer)
    {
    }

    public override string yyname
    {
        get { return "Group1"; }
    }

    public override int yynum
    {
        get { return 77; }
    }
}

public class Group1_1 : Group1
{
    public Group1_1(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

/// <summary>
/// Declared after Group1 and numbered 79, above all the other Group kinds.
/// </summary>
public class Group9 : TOKEN
{
    public Group9(Lexer lexer) : base(lexer)
    {
    }

    public override string yyname
    {
        get { return "Group9"; }
    }

    public override int yynum
    {
        get { return 79; }
    }
}

/// <summary>
/// Group9_1 and Group9_2 both report "Group9" and 79. They are built the same way and differ only
/// in class.
/// </summary>
public class Group9_1 : Group9
{
    public Group9_1(Lexer lexer) : base(lexer)
    {
        yylval = yytext.Clone();
    }
}

public class Group9_2 : Group9
{
    public Group9_2(Lexer lexer) : base(lexer)
    {
        // Stores the matched text unchanged, as Group9_1 does.
        yylval = yytext.Clone();
    }
}
