using Xunit;

// The program's state is static (the database, the settings file, the current device) and
// WinForms wants one thread at a time, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
