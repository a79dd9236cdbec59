/*
 * Records one one-way link from a named property on a source IBindable to a named property on a
 * target IBindable, and Bindings.Refresh copies the source value across. Fields are set only in
 * the constructor and exposed through getters.
 */
#region Using Directives

#endregion

namespace TorroLia.DataBinding
{
    internal class Binding
    {
        public Binding( IBindable source, string sourceProperty, IBindable target, string targetProperty)
        {
            m_Source = source;
            m_SourceProperty = sourceProperty;
            m_Target = target;
            m_TargetProperty = targetProperty;
        }

        public IBindable GetSource()
        {
            return m_Source;
        }

        public string GetSourcePropertyName()
        {
            return m_SourceProperty;
        }

        public IBindable GetTarget()
        {
            return m_Target;
        }

        public string GetTargetPropertyName()
        {
            return m_TargetProperty;
        }

        private IBindable m_Source;
        private IBindable m_Target;
        private string m_SourceProperty;
        private string m_TargetProperty;
    }
}
