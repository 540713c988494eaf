/*
 * Refresh() blocks until the element's dispatcher has run queued work down to Render priority, by
 * invoking an empty delegate there.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace LorriTo.REST.RemoteCapture
{
    static class ExtensionMethods
    {
        private static Action EmptyDelegate = delegate() { };

        public static void Refresh( this UIElement uiElement )
        {
            uiElement.Dispatcher.Invoke( DispatcherPriority.Render, EmptyDelegate );
        }
    }
}
