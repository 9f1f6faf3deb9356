// Each test plays a fresh game. The game keeps its state in statics, so a test's body runs inside a
// new load context holding its own copy of the game (and of this assembly), on a new empty data folder.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Fresh
{
    /// <summary>Runs the body (a lambda that captures nothing) in a fresh game on the given data folder,
    /// or on a new empty one that is removed afterwards.</summary>
    public static void Run(Action body, string dataFolder = null)
    {
        string folder = dataFolder ?? NewFolder();
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", folder);
        var context = new GameContext();
        Assembly tests = context.LoadFromAssemblyPath(typeof(Fresh).Assembly.Location);
        MethodBase method = tests.ManifestModule.ResolveMethod(body.Method.MetadataToken);
        Type owner = method.DeclaringType;
        object target = method.IsStatic ? null
            : owner.GetField("<>9", BindingFlags.Static | BindingFlags.Public)?.GetValue(null) ?? Activator.CreateInstance(owner);
        using (context.EnterContextualReflection())
        {
            try
            {
                method.Invoke(target, null);
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
            finally
            {
                if (dataFolder == null) Directory.Delete(folder, true);
            }
        }
    }

    /// <summary>A new empty data folder.</summary>
    public static string NewFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    sealed class GameContext : AssemblyLoadContext
    {
        protected override Assembly Load(AssemblyName name)
        {
            if (name.Name == "Game" || name.Name == "System.Runtime.Serialization.Formatters" || name.Name == typeof(Fresh).Assembly.GetName().Name)
                return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
            return null;
        }
    }
}
