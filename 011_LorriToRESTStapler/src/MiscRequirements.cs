/*
 * Holds a helper that forces a WPF element's pending rendering to run, and an exception type for
 * required parameters not being set.
 */
using LorriTo.REST.Stapler.StapleObject;
using System;
using System.Windows;

namespace LorriTo.REST.Stapler
{
    /// <summary>
    /// https://stackoverflow.com/questions/8595655/whats-the-proper-way-to-update-the-ui-in-response-to-a-progress-event
    /// </summary>
    static class ExtensionMethods
    {
        private static Action EmptyDelegate = delegate () { };

        public static void Refresh(this UIElement uiElement)
        {
            // Invoking a no-op synchronously at Render priority waits until queued higher-priority
            // work, such as layout, has run.
            uiElement.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Render, EmptyDelegate);
        }
    }

    class RequiredParamsNotSet : Exception
    {
        public RequiredParamsNotSet() { }
        public RequiredParamsNotSet(string message) : base(message) { }
        public RequiredParamsNotSet(string message, Exception inner) : base(message, inner) { }
    }

}
