using Xunit;

// Every test drives the one static engine stand-in, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
