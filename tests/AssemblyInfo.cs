// The game's statics and the engine stand-in are global: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
