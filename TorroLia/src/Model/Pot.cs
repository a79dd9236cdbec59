/*
 * Declares a pot whose constructor takes an amount but stores nothing.
 */
#region Using Directives

#endregion

namespace TorroLia.Model
{
    internal class Pot
    {
       

        public Pot(decimal amount )
      {
        }
    }
}
