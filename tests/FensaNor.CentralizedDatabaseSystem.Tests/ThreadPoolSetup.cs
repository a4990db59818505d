using System.Runtime.CompilerServices;

namespace FensaNor.CentralizedDatabaseSystem.Tests;

/// <summary>
/// The bUnit waits block pool threads while the in-process gateway and the renderer need others; on a
/// busy machine the pool grew too slowly and waits timed out before their check ever ran.
/// </summary>
internal static class ThreadPoolSetup
{
    [ModuleInitializer]
    internal static void RaiseMinimum() => ThreadPool.SetMinThreads(64, 64);
}
