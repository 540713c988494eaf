/*
 * A text block that switches to the "rclickBlockEnter" style while the mouse is over it and back
 * to "rclickBlock" when it leaves, and carries an object type, action and ID.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LorriTo.REST.Stapler.StapleObject;

namespace LorriTo.REST.Stapler
{
    public class PopupTextBlock : TextBlock
    {
        public PopupTextBlock()
        {
            this.MouseEnter += PopupTextBlock_MouseEnter;
            this.MouseLeave += PopupTextBlock_MouseLeave;
        }

        public ObjectType Object
        {
            get;
            set;
        }

        public ActionType Action
        {
            get;
            set;
        }

        public int ObjectID
        {
            get;
            set;
        }

        private void PopupTextBlock_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Style = (Style)FindResource("rclickBlock");
        }

        private void PopupTextBlock_MouseEnter(object sender, MouseEventArgs e)
        {
            // FindResource throws if the key is not found in the element's or application
            // resources, so both style keys must exist.
            this.Style = (Style)FindResource("rclickBlockEnter");
        }
    }
}
