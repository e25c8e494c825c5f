using Xunit;

// Mono's Windows Forms and libgdiplus are not safe to drive from two UI threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
