// Stand-in for the MinoZa UI library's menu button lists (not served by any registry): owner-drawn
// lists of caption buttons that raise ListButtonChanged when a button is clicked or selected by key.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MinoZa.DevNet.Utils.UI.Listviews
{
    /// <summary>One button of a list: a caption, a key and the object it stands for.</summary>
    public class MenuListButton
    {
        public MenuListButton() { IsEnabled = true; }

        public MenuListButton(string caption, string key) : this()
        {
            Caption = caption;
            Key = key;
        }

        public string Caption { get; set; }
        public string Key { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsSelected { get; set; }
        public dynamic Item { get; set; }
    }

    /// <summary>Raised for a button that was clicked; Cancel undoes its change of selection.</summary>
    public class SelectedListButtonChanged : EventArgs
    {
        public SelectedListButtonChanged(MenuListButton item) { SelectedItem = item; }

        public MenuListButton SelectedItem { get; }
        public bool Cancel { get; set; }
    }

    /// <summary>The drawing, hit testing and selection shared by both lists.</summary>
    public abstract class MenuButtonsBase : ScrollableControl
    {
        private int _hover = -1;

        protected MenuButtonsBase()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<MenuListButton> Buttons { get; } = new List<MenuListButton>();

        public event EventHandler<SelectedListButtonChanged> ListButtonChanged;

        public bool AllowMultiSelect { get; set; }
        public short ItemSideSpacing { get; set; } = 2;
        public short ItemSpacing { get; set; } = 2;
        public Color MenuButtonBackColor { get; set; } = Color.DodgerBlue;
        public Cursor MenuButtonCursor { get; set; } = Cursors.Hand;
        public Color MenuButtonDisabledBackColor { get; set; } = Color.DimGray;
        public Color MenuButtonDisabledForeColor { get; set; } = Color.White;
        public Font MenuButtonFont { get; set; }
        public Color MenuButtonForeColor { get; set; } = Color.White;
        public Color MenuButtonMouseOverBackColor { get; set; } = Color.LightSlateGray;
        public Color MenuButtonSelectedBackColor { get; set; } = Color.SlateGray;
        public Color MenuButtonSelectedForeColor { get; set; } = Color.White;
        public ContentAlignment TextAlignment { get; set; } = ContentAlignment.MiddleCenter;

        protected int ButtonHeight => (MenuButtonFont ?? Font).Height + 10;

        /// <summary>The bounds of button i in content coordinates (before scrolling).</summary>
        protected abstract Rectangle GetButtonBounds(int index);

        public void Add(string caption, string key, object item)
        {
            Add(new MenuListButton(caption, key) { Item = item });
        }

        public void Add(MenuListButton button)
        {
            Buttons.Add(button);
            UpdateScrollSize();
            Invalidate();
        }

        public void Remove(MenuListButton button)
        {
            if (button == null) return;
            Buttons.Remove(button);
            UpdateScrollSize();
            Invalidate();
        }

        /// <summary>Selects the button with this key as a click would.</summary>
        public void Select(string key)
        {
            var button = Buttons.FirstOrDefault(b => string.Equals(b.Key, key, StringComparison.OrdinalIgnoreCase));
            if (button != null) Toggle(button);
        }

        private void Toggle(MenuListButton button)
        {
            if (!button.IsEnabled) return;
            var before = Buttons.ToDictionary(b => b, b => b.IsSelected);
            button.IsSelected = !button.IsSelected;
            if (button.IsSelected && !AllowMultiSelect)
                foreach (var other in Buttons.Where(b => b != button)) other.IsSelected = false;

            var args = new SelectedListButtonChanged(button);
            ListButtonChanged?.Invoke(this, args);
            if (args.Cancel)
                foreach (var pair in before.Where(p => Buttons.Contains(p.Key))) pair.Key.IsSelected = pair.Value;
            Invalidate();
        }

        private void UpdateScrollSize()
        {
            var bottom = Buttons.Count == 0 ? 0 : Enumerable.Range(0, Buttons.Count).Max(i => GetButtonBounds(i).Bottom) + ItemSpacing;
            AutoScrollMinSize = new Size(0, bottom);
        }

        private int HitTest(Point location)
        {
            var p = new Point(location.X - AutoScrollPosition.X, location.Y - AutoScrollPosition.Y);
            for (var i = 0; i < Buttons.Count; i++)
                if (GetButtonBounds(i).Contains(p)) return i;
            return -1;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            var hit = HitTest(e.Location);
            Cursor = hit >= 0 && Buttons[hit].IsEnabled ? MenuButtonCursor : Cursors.Default;
            if (hit != _hover) { _hover = hit; Invalidate(); }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            _hover = -1;
            Invalidate();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            var hit = HitTest(e.Location);
            if (e.Button == MouseButtons.Left && hit >= 0) Toggle(Buttons[hit]);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            var format = ToStringFormat(TextAlignment);
            var font = MenuButtonFont ?? Font;
            for (var i = 0; i < Buttons.Count; i++)
            {
                var b = Buttons[i];
                var r = GetButtonBounds(i);
                r.Offset(AutoScrollPosition);
                Color back, fore;
                if (!b.IsEnabled) { back = MenuButtonDisabledBackColor; fore = MenuButtonDisabledForeColor; }
                else if (b.IsSelected) { back = MenuButtonSelectedBackColor; fore = MenuButtonSelectedForeColor; }
                else if (i == _hover) { back = MenuButtonMouseOverBackColor; fore = MenuButtonForeColor; }
                else { back = MenuButtonBackColor; fore = MenuButtonForeColor; }
                using (var brush = new SolidBrush(back)) e.Graphics.FillRectangle(brush, r);
                using (var brush = new SolidBrush(fore)) e.Graphics.DrawString(b.Caption ?? "", font, brush, Rectangle.Inflate(r, -4, 0), format);
            }
        }

        private static StringFormat ToStringFormat(ContentAlignment a)
        {
            var f = new StringFormat { Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap };
            var s = a.ToString();
            f.Alignment = s.EndsWith("Left") ? StringAlignment.Near : s.EndsWith("Right") ? StringAlignment.Far : StringAlignment.Center;
            f.LineAlignment = s.StartsWith("Top") ? StringAlignment.Near : s.StartsWith("Bottom") ? StringAlignment.Far : StringAlignment.Center;
            return f;
        }
    }

    /// <summary>A vertical list of full-width buttons.</summary>
    public class MenuListButtons : MenuButtonsBase
    {
        protected override Rectangle GetButtonBounds(int index)
        {
            return new Rectangle(ItemSideSpacing, ItemSpacing + index * (ButtonHeight + ItemSpacing),
                Math.Max(0, ClientSize.Width - 2 * ItemSideSpacing), ButtonHeight);
        }
    }

    /// <summary>
    /// Buttons side by side (StackButtons) at most MaxButtonWidth wide, wrapping to the next row;
    /// without StackButtons a vertical list like MenuListButtons.
    /// </summary>
    public class MenuGridButtons : MenuButtonsBase
    {
        public int MaxButtonWidth { get; set; } = 80;
        public bool StackButtons { get; set; }

        protected override Rectangle GetButtonBounds(int index)
        {
            var width = Math.Max(0, ClientSize.Width - 2 * ItemSideSpacing);
            if (!StackButtons)
                return new Rectangle(ItemSideSpacing, ItemSpacing + index * (ButtonHeight + ItemSpacing), width, ButtonHeight);
            var w = Math.Min(MaxButtonWidth, width);
            var perRow = Math.Max(1, (width + ItemSpacing) / (w + ItemSpacing));
            var height = Math.Min(ButtonHeight, ClientSize.Height - 2 * ItemSpacing);
            return new Rectangle(ItemSideSpacing + (index % perRow) * (w + ItemSpacing),
                ItemSpacing + (index / perRow) * (height + ItemSpacing), w, Math.Max(height, 10));
        }
    }
}
