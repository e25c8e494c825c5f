// The licence clients keep their server address, HTTP client and mapper in static fields: run one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
