using System;
using System.Windows;

namespace LorriTo.REST.NotificationManagement
{
    static class ExtensionMethods
    {
        private static Action EmptyDelegate = delegate () { };

        /// <summary>
        /// Lets a control show a change at once: waits until the dispatcher has run the queued
        /// work at Render priority, rendering included.
        /// </summary>
        public static void Refresh(this UIElement uiElement)
        {
            uiElement.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Render, EmptyDelegate);
        }
    }
}
