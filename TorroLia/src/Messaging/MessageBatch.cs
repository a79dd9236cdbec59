/*
 * Ordered list of Message objects that the controller's receive and send methods handle together.
 */
#region Using Directives


using TorroLia.Model;

#endregion

namespace TorroLia.Messaging
{
    public class MessageBatch : SimpleList<Message>
    {
    }

}
