using System;

namespace LorriTo.Accomplice.RESTAgent
{
	internal static class DisposableExtensions
	{
		/// <summary>
		/// Swallows the two exceptions caught below. Any other exception from Dispose still
		/// propagates.
		/// </summary>
		public static void TryDispose(this IDisposable disposable)
		{
			try
			{
				disposable.Dispose();
			}
			catch (ObjectDisposedException)
			{
				// The disposable is already disposed so don't bother trying
			}
			catch (NullReferenceException)
			{
				// We don't want to hit the runtime with a catastrophic error
			}
		}
	}
}
