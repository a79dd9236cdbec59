/*
 * Keeps a single process-wide list of Binding objects. Refresh walks the list in insertion order
 * and copies each source property value to its target.
 */
#region Using Directives

using System.Diagnostics;

using TorroLia.Model;

#endregion

namespace TorroLia.DataBinding
{
    internal class Bindings :SimpleList<Binding>
    {
        private static Bindings m_Instance = new Bindings();

        private Bindings()
        {
        }

        [DebuggerStepThrough]
        public static Bindings GetInstance()
        {
            return m_Instance;
        }

        /// <summary>
        /// The target's SetProperty ignores a value equal to the stored one, so an unchanged source
        /// raises no change notification. A missing source property copies null.
        /// </summary>
        public void Refresh()
        {
            for (int i = 0; i < GetCount(); i++)
            {
                Binding binding = GetAt(i);
                binding.GetTarget().SetProperty(binding.GetTargetPropertyName(),
                                               binding.GetSource().GetProperty(binding.GetSourcePropertyName()));
            }
        }

    }

}
