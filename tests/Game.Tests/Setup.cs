using Xunit;

// The engine stand-in and the game keep their state in statics, as Unity does: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
