using Xunit;

// One UI thread for the run (Mono's Windows Forms), and the settings and servers are shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
