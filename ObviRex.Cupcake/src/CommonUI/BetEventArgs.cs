using System;

namespace TorroLia.CommonUI
{
	/// <summary>
	/// Carries the bet label chosen in the bet panel.
	/// </summary>
	public class BetEventArgs : EventArgs
	{
		private string _bet;

		public BetEventArgs(string bet)
		{
			_bet = bet;
		}

		public string Bet
		{
			get { return _bet; }
		}
	}
}
