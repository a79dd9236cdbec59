/*
 * Ordered list of Card objects built on SimpleList, adding no members.
 */
#region Using Directives.


#endregion

namespace TorroLia.Model
{
    internal class CardCollection : SimpleList <Card >
    {
    }
}
