using Xunit;

// The Hs100 module keeps its state in statics (heap, window table, machine manager): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
