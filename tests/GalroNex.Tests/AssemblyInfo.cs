using Xunit;

// The forms run on Mono's one Windows Forms message loop: test classes take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
