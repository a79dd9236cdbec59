/*
 * Declares a card type whose constructor takes a code string but stores nothing.
 */
#region Using Directives



#endregion

namespace TorroLia.Model
{
    internal class Card
    {
      
        public Card(string cardCode)
        {
        }
      
    }
}
