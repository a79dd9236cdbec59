using System;

namespace TorroLia.CommonUI
{
	/// <summary>
	/// Carries the text of the menu item that was chosen.
	/// </summary>
	public class MenuEventArgs : EventArgs
	{
		private string _item;

		public MenuEventArgs(string item)
		{
			_item = item;
		}

		public string Item
		{
			get { return _item; }
		}
	}
}
