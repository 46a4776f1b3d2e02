using Xunit;

// The game's data folder and PlayerPrefs are process-wide, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
