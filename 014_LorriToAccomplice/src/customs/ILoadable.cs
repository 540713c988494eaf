/*
 * Lets an object report whether it is loaded and load itself, blocking or as a Task.
 */
namespace LorriTo.Accomplice.customs
{
    using System.Threading.Tasks;

    public interface ILoadable
    {
        bool IsLoaded { get; }

        void LoadSelf();
        Task LoadSelfAsync();
    }
}
