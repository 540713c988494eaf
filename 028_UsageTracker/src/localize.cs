/*
 * Gives typed access to the tamperedError string resource, creating the ResourceManager on first
 * use.
 */
namespace UsageTracker
{
    /// <summary>The usage tracker's messages, from localize.resx.</summary>
    internal class localize
    {
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// The manager is created on the first read and cached in resourceMan for later reads.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ?? (resourceMan = new global::System.Resources.ResourceManager("UsageTracker.localize", typeof(localize).Assembly));

        /// <summary>
        /// ResourceManager.GetString returns null when no resource has this name.
        /// </summary>
        internal static string tamperedError => ResourceManager.GetString("tamperedError");
    }
}
