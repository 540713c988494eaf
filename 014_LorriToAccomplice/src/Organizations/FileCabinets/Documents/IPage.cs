/*
 * Describes one page: its number, a thumbnail, and a full rendering as an image, where
 * withannotations defaults to true in both rendering methods.
 */
namespace LorriTo.Accomplice.Organizations.FileCabinets.Documents
{
    using LorriTo.Accomplice.customs;
    using System.Drawing;

    public interface IPage : ILoadable
    {
        int PageNum { get; }
        System.Drawing.Image GetThumbNail();
        System.Threading.Tasks.Task<System.Drawing.Image> GetThumbNailAsync();

        Image GetPageAsImage(bool withannotations = true);
        System.Threading.Tasks.Task<Image> GetPageAsImageAsync(bool withannotations = true);
    }
}
