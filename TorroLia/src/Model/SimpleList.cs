/*
 * Thin generic wrapper over List<T> that exposes only append, clear, indexed read and count. The
 * message batch, the binding list and the card and pot collections derive from it.
 */
#region Using Directives

using System.Collections.Generic;
using System.Diagnostics;

#endregion

namespace TorroLia.Model
{
    public class SimpleList<T>
    {
        private List<T> m_Items = new List< T >();

        public void Add(T item)
        {
            m_Items.Add(item);
        }

        public void Clear()
        {
            m_Items.Clear();
        }

        [DebuggerStepThrough]
        public T GetAt(int index)
        {
            // An index outside 0 to GetCount() minus 1 throws ArgumentOutOfRangeException from
            // List<T>.
            return m_Items[index];
        }

        public int GetCount()
        {
            return m_Items.Count;
        }
       
    }

        
}
