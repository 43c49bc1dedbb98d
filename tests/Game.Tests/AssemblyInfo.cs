using Xunit;

// The engine stand-in keeps one scene and one frame loop per process, as Unity does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
