/*
 * Evaluates Not: negates the condition that follows and returns "true" or "false"; when the next
 * word has a negative Level, its negation is the word index to resume at afterwards.
 */
namespace Dbasic.KeyWords;

public class CkwNot : CkeyWords

{
    public CkwNot(CRunner CRunner)
        : base(CRunner)
	{
	}
	
	public override MethodReturn Method(Place place, ref Locals locals)
	{
		int orLevel = -CRunner.nextWord(true, ref place).Level;
		
		bool res = !CRunner.Condition(ref place, ref locals);
		
        if (orLevel > 0)
        {
            place.WordI = orLevel;
        }

        return new MethodReturn(place, res.ToString( CRunner.cul).ToLower(CRunner.cul), 0.0);
	}
}//CkwNot
