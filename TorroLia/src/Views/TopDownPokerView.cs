/*
 * Declares the view base class and a top-down table view that raises OnViewChanged whenever a
 * bound property actually changes value.
 */
#region Using Directives

using System;
using System.Xml.Serialization;
using TorroLia.Model;

#endregion

namespace TorroLia.Views
{

    public class ViewObject : DynamicPropertyObject
    {
    }

    public class TopDownView : ViewObject
    {
        public const string PROPERTY_COMMUNITY_CARDS = "CommunityCards";
        public const string PROPERTY_DEALER_BUTTON = "DealerButton";

        public event EventHandler OnViewChanged;

        /// <summary>
        /// SetProperty calls this only when a value differs, so subscribers get one event with
        /// empty arguments per changed property. The handler is copied to a local before the null
        /// check.
        /// </summary>
        public override void OnPropertyChanged(string name, object originalValue, object newValue)
        {
            base.OnPropertyChanged(name, originalValue, newValue);
            EventHandler handler = OnViewChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        
    }
}
