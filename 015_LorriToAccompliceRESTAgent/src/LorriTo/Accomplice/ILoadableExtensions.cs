/*
 * Lets a caller get an ILoadable, or the result of a task that yields one, with its LoadSelfAsync
 * already awaited. Each method returns the same instance it was given, not a copy. A null
 * loadable, a null task or a null task result passes through without loading. The typed overloads
 * repeat the generic Task<T> logic for specific interface types; a call on a task of exactly that
 * type binds to them.
 */
using LorriTo.Accomplice.customs;
using LorriTo.Accomplice.Organizations;
using LorriTo.Accomplice.Organizations.Baskets;
using LorriTo.Accomplice.Organizations.FileCabinets;
using LorriTo.Accomplice.Organizations.FileCabinets.Dialogs;
using LorriTo.Accomplice.Organizations.FileCabinets.Documents;
using LorriTo.Accomplice.Organizations.FileCabinets.Query;
using System.Threading.Tasks;

namespace LorriTo.Accomplice
{
    public static class ILoadableExtensions
    {
        /// <summary>
        /// Awaits LoadSelfAsync on the instance and returns it; a null loadable is returned as is.
        /// </summary>
        public static async Task<T> GetLoadedAsync<T>(this T loadable) where T : ILoadable
        {
            if (loadable != null)
            {
                await loadable.LoadSelfAsync();
            }

            return loadable;
        }

        /// <summary>
        /// Returns default for a null task. Awaiting rethrows a fault or cancellation, so the
        /// status check is reached only after the task has completed and its Result can be read
        /// without blocking.
        /// </summary>
        public static async Task<T> GetLoadedAsync<T>(this Task<T> task) where T : ILoadable
        {
            if (task != null)
            {
                await task;
                if (task.Status.Equals(TaskStatus.RanToCompletion))
                {
                    T loadable = task.Result;
                    if (loadable != null)
                    {
                        await loadable.LoadSelfAsync();
                    }

                    return loadable;
                }
            }

            return default;
        }

        /// <summary>
        /// Returns null rather than throwing when the task is null; the loaded organization comes
        /// back otherwise.
        /// </summary>
        public static async Task<IOrganization> GetLoadedAsync(this Task<IOrganization> task)
        {
            if (task != null)
            {
                await task;
                if (task.Status.Equals(TaskStatus.RanToCompletion))
                {
                    IOrganization loadable = task.Result;
                    if (loadable != null)
                    {
                        await loadable.LoadSelfAsync();
                    }

                    return loadable;
                }
            }

            return null;
        }

        /// <summary>
        /// Same flow for a cabinet task: await the task, load the result if non-null, return it.
        /// </summary>
        public static async Task<ICabinet> GetLoadedAsync(this Task<ICabinet> task)
        {
            if (task != null)
            {
                await task;
                if (task.Status.Equals(TaskStatus.RanToCompletion))
                {
                    ICabinet loadable = task.Result;
                    if (loadable != null)
                    {
                        await loadable.LoadSelfAsync();
                    }

                    return loadable;
                }
            }

            return null;
        }

        public static async Task<IBasket> GetLoadedAsync(this Task<IBasket> task)
        {
            if (task != null)
            {
                await task;
                if (task.Status.Equals(TaskStatus.RanToCompletion))
                {
                    IBasket loadable = task.Result;
                    if (loadable != null)
                    {
                        await loadable.LoadSelfAsync();
                    }

                    return loadable;
                }
            }

            return null;
        }

        public static async Task<IQueryResult> GetLoadedAsync(this Task<IQueryResult> task)
        {
            if (task != null)
            {
                await task;
                if (task.Status.Equals(TaskStatus.RanToCompletion))
                {
                    IQueryResult loadable = task.Result;
                    if (loadable != null)
                    {
                        await loadable.LoadSelfAsync();
                    }

                    return loadable;
                }
            }

            return null;
        }

        /// <summary>
        /// Same flow for a document task; a null document result is returned without a load call.
        /// </summary>
        public static async Task<IDocument> GetLoadedAsync(this Task<IDocument> task)
        {
            if (task != null)
            {
                await task;
                if (task.Status.Equals(TaskStatus.RanToCompletion))
                {
                    IDocument loadable = task.Result;
                    if (loadable != null)
                    {
                        await loadable.LoadSelfAsync();
                    }

                    return loadable;
                }
            }

            return null;
        }

        public static async Task<ISection> GetLoadedAsync(this Task<ISection> task)
        {
            if (task != null)
            {
                await task;
                if (task.Status.Equals(TaskStatus.RanToCompletion))
                {
                    ISection loadable = task.Result;
                    if (loadable != null)
                    {
                        await loadable.LoadSelfAsync();
                    }

                    return loadable;
                }
            }

            return null;
        }

        public static async Task<IPage> GetLoadedAsync(this Task<IPage> task)
        {
            if (task != null)
            {
                await task;
                if (task.Status.Equals(TaskStatus.RanToCompletion))
                {
                    IPage loadable = task.Result;
                    if (loadable != null)
                    {
                        await loadable.LoadSelfAsync();
                    }

                    return loadable;
                }
            }

            return null;
        }

        /// <summary>
        /// Same flow for a dialog task.
        /// </summary>
        public static async Task<IDialog> GetLoadedAsync(this Task<IDialog> task)
        {
            if (task != null)
            {
                await task;
                if (task.Status.Equals(TaskStatus.RanToCompletion))
                {
                    IDialog loadable = task.Result;
                    if (loadable != null)
                    {
                        await loadable.LoadSelfAsync();
                    }

                    return loadable;
                }
            }

            return null;
        }

        /// <summary>
        /// Same flow for a store-dialog task; returns null for a null task.
        /// </summary>
        public static async Task<IStoreDialog> GetLoadedAsync(this Task<IStoreDialog> task)
        {
            if (task != null)
            {
                await task;
                if (task.Status.Equals(TaskStatus.RanToCompletion))
                {
                    IStoreDialog loadable = task.Result;
                    if (loadable != null)
                    {
                        await loadable.LoadSelfAsync();
                    }

                    return loadable;
                }
            }

            return null;
        }
    }
}
