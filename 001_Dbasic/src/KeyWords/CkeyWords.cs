/*
 * Keyword handlers derive from this base. Each holds the shared CRunner and implements Method,
 * which Run calls directly; the parameterless constructor leaves CRunner null.
 */
using Dbasic.Other;
using System.Windows.Forms;

namespace Dbasic.KeyWords
{
    public abstract class CkeyWords
    {

        protected const bool MATH = false;
        protected const bool STRING = true;

        protected CRunner CRunner;
        public abstract MethodReturn Method(Place place,ref Locals locals);

        public CkeyWords()
        { }
        public CkeyWords(CRunner CRunner)
        {
            this.CRunner = CRunner;
        }

        public MethodReturn Run(Place place,ref Locals locals)
        {
            return Method(place, ref locals);
        }

    }//CkeyWords

    
}
