using Xunit;

// The programs share files on disk (the document store, application data): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
