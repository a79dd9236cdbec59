/*
 * Holds the single controller that owns the model and view lists, links model properties to view
 * properties, and feeds incoming message batches through the models. Construction adds a
 * PokerTable and a TopDownView, then registers two bindings between them. Each received message is
 * handed to every model, and then all bindings are refreshed so the view picks up the changed
 * values.
 */
#region Using Directives

using System.Collections.Generic;
using System.Diagnostics;

using TorroLia.Model;
using TorroLia.Messaging;
using TorroLia.DataBinding;
using TorroLia.Views;

#endregion

namespace TorroLia.Controller
{
    public class ControllerObject
    {
        /// <summary>
        /// Created by the static initializer, so the constructor and the bindings it registers run
        /// once per process.
        /// </summary>
        private static ControllerObject m_Instance = new ControllerObject();

        private List<ViewObject> m_Views = new List < ViewObject >();
        private List<ModelObject> m_Model= new List <ModelObject >();

        ControllerObject()
        {
            m_Model.Add(new PokerTable());
            
            m_Views.Add( new TopDownView ());

            // Must follow both Add calls, since EstablishBindings reads m_Model[0] and m_Views[0].
            EstablishBindings();
        }
 
        [DebuggerStepThrough]
        public static ControllerObject GetInstance()
        {
            return m_Instance;
        }

        public void ReceiveMessageBatch(MessageBatch batch)
        {
            for (int i = 0; i < batch.GetCount(); i++)
            {
                for (int j = 0; j < m_Model.Count; j++)
                {
                    m_Model[j].Process(batch.GetAt(i));
                }
                // Refreshing inside the outer loop pushes values to the view after each message,
                // not once per batch.
                Bindings.GetInstance().Refresh();
            }
        }

        /// <summary>
        /// Only writes each message's text to debug output; nothing is transmitted here.
        /// </summary>
        public void SendMessage(MessageBatch batch)
        {
            for (int i = 0; i < batch.GetCount(); i++)
            {
                Debug.WriteLine("Sending message to server: " + batch.GetAt(i));
            }
        }

        void EstablishBindings()
        {
            Bindings.GetInstance().Add( new Binding(m_Model[0], PokerTable.PROPERTY_DEALER_BUTTON, m_Views[0], TopDownView.PROPERTY_DEALER_BUTTON));
            Bindings.GetInstance().Add( new Binding(m_Model[0], PokerTable.PROPERTY_COMMUNITY_CARDS, m_Views[0], TopDownView.PROPERTY_COMMUNITY_CARDS));
        }

        public ViewObject GetView( int index )
        {
            return m_Views[index];
        }
    }
}
