using System;
using System.Drawing;
using ObviRex.Cupcake;
using ObviRex.Cupcake.Resources;

namespace TorroLia.CommonUI
{
	/// <summary>
	/// A list of items drawn as a box at the lower right of its area, just above the soft keys,
	/// with the selected item outlined.
	/// </summary>
	public class PopupMenu : IDrawable
	{
		private const int _Padding = 4;
		private const int _Margin = 2;

		private static int _softKeyHeight = -1;

		private string[] _items;
		private Rectangle[] _itemBounds;
		private int _index = 0;
		private int _minLineHeight = 0;
		private int _maxWidth = 0;

		public PopupMenu(string[] items)
		{
			_items = items;
			_itemBounds = new Rectangle[items.Length];
		}

		public int Index
		{
			get { return _index; }
			set { _index = value; }
		}

		public int ItemCount
		{
			get { return _items.Length; }
		}

		public string GetItem(int index)
		{
			return _items[index];
		}

		/// <summary>
		/// The least height of a line; lines are never lower than the text.
		/// </summary>
		public int MinLineHeight
		{
			get { return _minLineHeight; }
			set { _minLineHeight = value; }
		}

		/// <summary>
		/// The widest the box may be; 0 means no limit.
		/// </summary>
		public int MaxWidth
		{
			get { return _maxWidth; }
			set { _maxWidth = value; }
		}

		/// <summary>
		/// Returns the text of the item drawn at the point, and selects it, or null when no item
		/// is there.
		/// </summary>
		public string IsMenuItemHit(int x, int y)
		{
			for (int i = 0; i < _itemBounds.Length; i++)
			{
				if (_itemBounds[i].Contains(x, y))
				{
					_index = i;
					return _items[i];
				}
			}
			return null;
		}

		/// <summary>
		/// The height of a soft-key button, the room left free at the bottom of the screen.
		/// </summary>
		internal static int SoftKeyHeight
		{
			get
			{
				if (_softKeyHeight < 0)
				{
					_softKeyHeight = new CustomButton(Statics.MenuLeave, (int)Lookups.SmallFontSize).GetLowerLeft().Height;
				}
				return _softKeyHeight;
			}
		}

		public void Draw(Graphics graphics, Rectangle destination)
		{
			int textWidth = 0;
			int lineHeight = _minLineHeight;
			foreach (string item in _items)
			{
				SizeF size = graphics.MeasureString(item, Statics.ButtonFont);
				textWidth = Math.Max(textWidth, (int)Math.Ceiling(size.Width));
				lineHeight = Math.Max(lineHeight, (int)Math.Ceiling(size.Height) + _Padding);
			}

			int width = textWidth + _Padding * 2;
			if (_maxWidth > 0)
			{
				width = Math.Min(width, _maxWidth);
			}
			width = Math.Min(width, destination.Width - _Margin * 2);
			int height = lineHeight * _items.Length + _Margin * 2;
			int x = destination.Right - width - _Margin;
			int y = destination.Bottom - SoftKeyHeight - height;

			graphics.FillRectangle(Statics.DefaultBackgroundBrush, x, y, width, height);

			using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
			{
				format.LineAlignment = StringAlignment.Center;
				format.Trimming = StringTrimming.EllipsisCharacter;
				for (int i = 0; i < _items.Length; i++)
				{
					Rectangle line = new Rectangle(x, y + _Margin + i * lineHeight, width, lineHeight);
					_itemBounds[i] = line;
					RectangleF text = new RectangleF(line.X + _Padding, line.Y, line.Width - _Padding * 2, line.Height);
					graphics.DrawString(_items[i], Statics.ButtonFont, Statics.ButtonTextBrush, text, format);
					if (i == _index)
					{
						graphics.DrawRectangle(Statics.ContextMenuHighlight, line.X + 1, line.Y, line.Width - 3, line.Height - 1);
					}
				}
			}
		}
	}
}
