/*
 * Models the table state that the controller binds to the view, keeping the community cards and
 * the dealer button as named properties. Process reads only TableState messages and updates those
 * two properties from the first two parameters. Other message types are ignored.
 */
#region Using Directives

using System;

using TorroLia.Messaging;

#endregion

namespace TorroLia.Model
{
    internal class PokerTable : ModelObject
    {
        /// <summary>
        /// These names match TopDownView's constants so the bindings connect them. Only the
        /// community cards and dealer button names are read or written in this class.
        /// </summary>
        public const string PROPERTY_COMMUNITY_CARDS = "CommunityCards";
        public const string PROPERTY_DEALER_BUTTON = "DealerButton";
        public const string PROPERTY_POTS = "Pots";
        public const string PROPERTY_RAKE = "Rake";

        // dealer actions
        public const string PROPERTY_DEALER_ACTION = "DealerAction";
        public const string PROPERTY_TOURNAMENT_STATE = "TournamentState";

        // seconds left for dealer to act
        public const string PROPERTY_SECONDS = "Seconds";

        // player whose turn it is 
        public const string PROPERTY_CURRENT_TURN_SEAT = "CurrentTurnSeat";
        
        // what is the "decision extension time left" for the current player
        public const string PROPERTY_PLAYER_DET_SECONDS = "PlayerDETSeconds";
        
        // indicates whether the player is on a waitlist for this table
        public const string PROPERTY_WAITLIST_SIZE = "WaitlistSize";

        public PokerTable()
        {
            // Seeding both properties keeps the getters from unboxing a null, and -1 is the button
            // value held until a TableState supplies one.
            SetDealerButton(-1);
            SetCommunityCards(string.Empty);
        }

        public override void Process(Message message)
        {
            if (message.GetMessageType() == PokerMessageType.TableState)
            {
                string[] content = message.GetContent();
                if (content != null)
                {
                    if (content.Length > 0)
                    {
                        // Any string, including an empty one, replaces the cards, so "200,,4"
                        // clears them and sets the button to 4.
                        SetCommunityCards(content[0]);
                    }
                    
                    // An empty or missing second parameter keeps the current button, and a
                    // non-numeric one makes Convert.ToInt32 throw FormatException.
                    if (content.Length > 1 && !string.IsNullOrEmpty(content[1]))
                    {
                        SetDealerButton(Convert.ToInt32(content[1]));
                    }
                }
            }
        }

        public int GetDealerButton()
        {
            // The unboxing cast relies on this class storing only int values under this name.
            return (int)GetProperty(PROPERTY_DEALER_BUTTON);
        }

        public void SetDealerButton( int value )
        {
            SetProperty(PROPERTY_DEALER_BUTTON, value);
        }

        public string GetCommunityCards()
        {
            return (string)GetProperty(PROPERTY_COMMUNITY_CARDS);
        }

        public void SetCommunityCards( string text )
        {
            SetProperty(PROPERTY_COMMUNITY_CARDS, text);
        }

   }
}
