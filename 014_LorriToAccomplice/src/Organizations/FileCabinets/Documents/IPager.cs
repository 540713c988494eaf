/*
 * Walks a section's pages by number, from the first, one step at a time or all at once, each in
 * blocking and Task forms. GetNextPage takes no argument, so its result rests on state the pager
 * keeps between calls.
 */
namespace LorriTo.Accomplice.Organizations.FileCabinets.Documents
{
    using System.Collections.Generic;

    public interface IPager
    {
        int TotalPages { get; }
        int CurrentPage { get; }
        IPage GetPage(int pagenumber);
        System.Threading.Tasks.Task<IPage> GetPageAsync(int pagenumber);
        IPage GetFirstPage();
        System.Threading.Tasks.Task<IPage> GetFirstPageAsync();
        IPage GetNextPage();
        System.Threading.Tasks.Task<IPage> GetNextPageAsync();
        List<IPage> GetAllPages();
        System.Threading.Tasks.Task<List<IPage>> GetAllPagesAsync();
    }
}
