using Xunit;

// One page, one UI thread for the whole run: the tests take turns on it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
