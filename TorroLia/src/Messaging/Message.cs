/*
 * Defines the numeric message type codes and a message object holding one type and an optional
 * array of string parameters. Parse turns comma-separated text into a Message, taking the first
 * field as the numeric type and the rest as parameters. ToString renders the type name with the
 * parameters quoted in brackets, for logging.
 */
#region Using Directives

using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

#endregion

namespace TorroLia.Messaging
{
    /// <summary>
    /// Codes are grouped by hundreds: player to server, table from server, protocol, lobby, warden,
    /// encryption and errors. Parse casts the raw integer to this type, so a number with no named
    /// member still yields a value.
    /// </summary>
    public enum PokerMessageType
    {
        // Poker Messages
        // 100-199 messages are sent by Player to server
        //   101 - player chat to table
        //   102 - player disconnect table
        //   103 - player leave table

        // player message types
        PlayerConnect = 100,
        PlayerChat = 101,
        PlayerDisconnect = 102,
        PlayerLeaveTable = 103,
        PlayerReqSeat = 104,

        PlayerBuyIn = 105,
        PlayerSittingOut = 106,
        PlayerSittingIn = 107,

        // player betting actions
        PlayerFold = 108,
        PlayerCheck = 109,
        PlayerBet = 110,
        PlayerRaise = 111,
        PlayerAllIn = 112,
        PlayerCall = 113,
        PlayerShowCards = 114,

        PlayerSitOutNextHand = 115,

        PlayerUpdateState = 116,
        PlayerWaitBB = 117,



        PlayerReqTournamentInfo = 118,

        PlayerRebuyAddon = 119,

        PlayerCastVote = 120,
        PlayerUpdateVoteState = 121,


        // 200-299 messages originate from server side table 
        TableState = 200,
        TableSeatState = 201,
        TableChat = 202,
        TableUpdate = 203,

        TableConnected = 204,
        TablePlayerLeave = 205,
        TableSeatReserved = 206,
        TableReqSeatDenied = 207,

        TablePlayerTurn = 208,

        TablePlayerQueryMuck = 209,

        TableServerMessage = 210,


        TableHandStart = 211,
        TableDealCards = 212,
        TableShowDown = 213,
        TableDealerChat = 214,

        TablePlayerShowCards = 215,

        TableHandEnd = 216,

        TableStartShowDown = 217,

        TableError = 218,
        // 219 goodbye message is sent when disconnecting
        TableDisconnect = 219,

        TableTournamentInfo = 220,
        TableTournamentUpdate = 221,

        TableHello = 222,
       
        TablePlayerRoundBye = 223,
        TableWaitRoundStart = 224,
        TableWaitTournamentStart = 225,
        TableWaitBreakStart = 226,
        TableInBreak = 227,
        TablePlayerCPBalance = 228,
        TablePlayerRebuyStatus = 229,

       TableStatistics = 230,
       TableHandMuckedCards = 231,
       TableSwitchHost = 232,
       TableVoteState = 233,

       TableTournamentStatistics = 234,

        // 300-399 messages for the protocol 
       Ping = 300,
       Pong = 301,
       ServerNotification = 302,
       ProtocolCompoundMsg = 303,
       ProtocolOptions = 304,

       // 600-699 messages are lobby messages
       LobbyRequest = 600,
       LobbyResponseMore = 601,
       LobbyResponseLast = 602,
       LobbyDisconnect = 603, 
       LobbyError = 604,
       LobbyResponseProgress = 605,
       LobbyUpdateRequestLookupTable = 606,
       LobbyQuery = 700,
       LobbyQueryDelta = 701,
       LobbyResults = 702,
       LobbyDeletedNode = 703,
       LobbySubscribeView = 704,
       LobbyUnsubscribeView = 705,
       LobbySubscribeChat = 706,
       LobbyUnsubscribeChat = 707,
       LobbyChatFeed = 708,
       LobbyResultNodeList = 709,
       LobbyResultAlias = 710,




       // 750-799 messages are for the warden
       WardenCommand = 750,
       WardenResponseMore = 751,
       WardenResponseLast = 752,
       WardenAlert = 753,
       WardenCaptcha = 754,

       // 800-899 encryption related messages
       EncryptRequest = 800,
       ClientPublicKey = 801,
       ServerSessionKey = 802,
       ClientPublicKeyWithProtocolVersion = 803,

       // errors
       ErrorActionOutOfTurn = 900,
       ErrorInvalidAction = 901,
       ErrorInvalidBetAmount = 902,
       ErrorInvalidBuyInAmount = 903
      }

    public class Message
    {
        /// <summary>
        /// Leaves content null, and callers such as PokerTable.Process check for null.
        /// </summary>
        public Message( PokerMessageType messageType )
            : this ( messageType, null )
        {
        }

        public Message(PokerMessageType messageType, string[] content )
        {
            SetMessageType(messageType);
            SetContent(content);
        }

        // <messagetype>, <param1>, <param2>, ..., <paramN>
        public static Message Parse( string text )
        {
            // Example: "200,As Kd 7h,3" gives type TableState with content ["As Kd 7h", "3"]. A
            // parameter containing a comma must arrive as %2C, which is turned back into a comma
            // below.
            string[] tokens = text.Split(new char[] { ',' });

            if (tokens == null || tokens.Length < 1)
            {
                throw new FormatException();
            }

            // Convert.ToInt32 throws FormatException for a non-numeric first field and
            // OverflowException for one outside the int range, while surrounding spaces are
            // accepted.
            Message message = new Message((PokerMessageType)Convert.ToInt32(tokens[0]));

            // Text with no comma leaves content null, while "200," gives a content array holding
            // one empty string.
            if (  tokens.Length > 1 )
            {
                string[] content = new string[tokens.Length - 1];
                // transfer the contents to content array
                for (int i = 0; i < tokens.Length - 1; i++)
                {
                    content[i] = tokens[i + 1].Replace("%2C", ",");
                }
                // attach content array message
                message.SetContent(content);
            }

            return message;
        }

        public void SetMessageType( PokerMessageType messageType )
        {
            m_Type = messageType;
        }

        public PokerMessageType GetMessageType() 
        {
            return m_Type;
        }

        public void SetContent(string[] content)
        {
            m_Content = content;
        }

        public string[] GetContent()
        {
            return m_Content;
        }

        public override string ToString()
        {
            // example: PlayerFold["1","0","10"]
            StringBuilder sb = new StringBuilder();
            // A type number with no named member prints as the number itself.
            sb.Append(GetMessageType().ToString());
            sb.Append( '[');

            string[] content = GetContent();
            if (content != null && content.Length > 0)
            {
                foreach (string s in content)
                {
                    // Values are quoted but not escaped, so this output is not in the
                    // comma-separated form that Parse reads.
                    sb.AppendFormat(CultureInfo.InvariantCulture, "\"{0}\",", s);
                }
                // Drops the trailing comma left after the last parameter. This is skipped when
                // there are no parameters, giving for example Ping[].
                sb.Remove(sb.Length - 1, 1);
            }

            sb.Append(']');
            return sb.ToString();
        }


        private PokerMessageType m_Type;
        private string[] m_Content;
    }

}
