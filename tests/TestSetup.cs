using Xunit;

// The FTDI stand-in's adapters, its setting and the config folder are process-wide, so the tests
// run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
