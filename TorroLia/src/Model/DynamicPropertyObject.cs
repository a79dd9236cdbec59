/*
 * Stores properties by name in a dictionary and reports each actual change through the overridable
 * OnPropertyChanged hook, which subclasses such as views use to react to binding updates. Reading
 * an unknown name returns null.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using TorroLia.DataBinding;

#endregion

namespace TorroLia.Model
{
    public class DynamicPropertyObject : IBindable
    {
        private Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        public virtual void SetProperty(string name, object value )
        {
            object originalValue = null;
            bool success = m_Properties.ContainsKey(name);

            // The first assignment of a name always notifies, with null as the original value.
            if (!success)
            {
                m_Properties[name] = value;
                OnPropertyChanged(name, null, value);
            }
            else
            {
                // Within this branch the key exists, so success means the new value equals the
                // stored one per object.Equals. Boxed ints 3 and 3 compare equal, so setting the
                // dealer button to 3 again raises nothing.
                success = !m_Properties.ContainsKey(name) || object.Equals(m_Properties[name], value);
                 if (!success )
                 {
                     originalValue = m_Properties[name];
                     m_Properties[name] = value;
                     OnPropertyChanged(name, originalValue, value);
                 }
            }
        }
        
        public virtual object GetProperty( string name )
        {
            if (m_Properties.ContainsKey(name) )
            {
                return m_Properties[name];
            }
            return null;
        }

        public virtual void OnPropertyChanged(string name, object originalValue, object newValue)
        {
        }

        
    }
}
