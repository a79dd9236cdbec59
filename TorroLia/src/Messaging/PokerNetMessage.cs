/*
 * Declares an internal class that has no members.
 */
#region Using Directives


#endregion

namespace TorroLia.Messaging
{
    internal class PokerNetMessage
    {
      
    }
}
