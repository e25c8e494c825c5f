using Xunit;

// The tests start processes and a local HTTP server; run them one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
