/*
 * Describes one document section: content type, size, modified time, original file name and a
 * pager over its pages. Raw content goes in and out as a whole byte array.
 */
namespace LorriTo.Accomplice.Organizations.FileCabinets.Documents
{
    using LorriTo.Accomplice.customs;
    using System;

    public interface ISection : ILoadable
    {
        DateTime ContentModified { get; }
        string ContentType { get; }
        long FileSize { get; }
        string Id { get; }
        string OriginalFileName { get; }
        IPager Pages { get; }

        byte[] GetRawSectionData();

        void UpdateRawSectionData(byte[] updatedcontents);
    }
}
