/*
 * Base for models that update their named properties from incoming messages through Process.
 */
#region Using Directives


using TorroLia.Messaging;

#endregion

namespace TorroLia.Model 
{
    abstract internal class ModelObject : DynamicPropertyObject
    {
        public abstract void Process(Message message);
    }
}
