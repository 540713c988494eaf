/*
 * Describes a stored document: its id, size, dates, title, page count, index fields and sections,
 * with thumbnail, download and index-update operations. ILockInfo holds an interval and an
 * operation as strings. The document hands out preset lock infos through Create20SecondLock and
 * CreateLockRelease, and LockDocument applies any lock info passed to it.
 */
namespace LorriTo.Accomplice.Organizations.FileCabinets.Documents
{
    using LorriTo.Accomplice.Organizations.FileCabinets.Metadata;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Threading.Tasks;

    public interface IDocument : LorriTo.Accomplice.customs.ILoadable
    {
        int Id { get; }
        string ContentType { get; }
        bool IsDbRecord { get; }
        DateTime CreatedAt { get; }
        List<IIndexField> Fields { get; }
        /// <summary>
        /// Indexer keyed by the database field name string, not by list position, and it can both
        /// read and replace a field.
        /// </summary>
        IIndexField this[string dbfieldname] { get; set; }

        ILockInfo Create20SecondLock();
        ILockInfo CreateLockRelease();

        void LockDocument(ILockInfo info);

        Task<FileDownloadResult> GetFileDownload(FileDownload request);

        long FileSize { get; }
        DateTime LastModified { get; }
        List<ISection> Sections { get; }
        string Title { get; }
        int TotalPages { get; }
        Image GetThumbNail();
        Task<Image> GetThumbNailAsync();
        /// <summary>
        /// Takes only the fields to change as a list of IIndexField, not the whole Fields list.
        /// </summary>
        void UpdateIndexFields(List<IIndexField> fieldstoupdate);
        Task UpdateIndexFieldsAsync(List<IIndexField> fieldstoupdate);

        T TryGetInternalAs<T>();
    }

    public interface ILockInfo
    {
        string Interval { get; set; }
        string Operation { get; set; }

        /// <summary>
        /// Presets that fill Interval and Operation; the custom one takes its interval as a string
        /// like the property itself.
        /// </summary>
        void DefaultFor20SecLock();
        void DefaultForReleaseLock();
        void DefaultOperationForCustomInterval(string interval);
    }
}
