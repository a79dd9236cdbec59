using System;
using System.Drawing;
using ObviRex.Cupcake;

namespace TorroLia.CommonUI
{
	/// <summary>
	/// A pot on the table: its chips and amount in its area, shown only while it holds money.
	/// </summary>
	public class Pot : INotifyAnimate
	{
		private Rectangle _target;
		private decimal _amount;
		private string _currencySymbol = string.Empty;
		private ChipStack _chipStack = new ChipStack();

		public string CurrencySymbol
		{
			get { return _currencySymbol; }
			set { _currencySymbol = value; }
		}

		public decimal Amount
		{
			get { return _amount; }
			set { _amount = value; }
		}

		public void Initialize(Rectangle target)
		{
			_target = target;
		}

		public void Animate(Graphics graphics)
		{
			if (_amount <= 0)
			{
				return;
			}

			_chipStack.Amount = _amount;
			_chipStack.CurrencySymbol = string.IsNullOrEmpty(_currencySymbol) ? '\0' : _currencySymbol[0];
			_chipStack.Draw(graphics, _target);
		}
	}
}
