using Xunit;

// Projection<T>.Instance is static: the tests share it, so they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
