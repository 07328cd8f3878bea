// Tests drive the engine stand-in's static player loop: they must not run in parallel.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
