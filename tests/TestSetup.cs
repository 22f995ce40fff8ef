using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The tests share the engine's static state, so they run one at a time, with the saved files in a
// folder of their own.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestSetup
{
    [ModuleInitializer]
    internal static void PointDataPathAtTempFolder()
    {
        string path = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Environment.ProcessId);
        UnityEngine.Application.persistentDataPath = path;
    }
}
