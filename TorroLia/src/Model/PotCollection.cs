/*
 * Ordered list of Pot objects built on SimpleList, adding no members.
 */
#region Using Directives

#endregion

namespace TorroLia.Model
{
    internal class PotCollection : SimpleList<Pot>
    {
    }
}
