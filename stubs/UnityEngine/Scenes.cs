// Stand-in for Unity's scene management (UnityEngine.SceneManagement): a scene is built by the game's
// own code in src/Scenes (a static class Scenes.<Name>Scene with a static Build method, the
// counterpart of a Unity scene file). Loading a scene replaces the objects of the old one except
// DontDestroyOnLoad ones; AsyncOperation honours allowSceneActivation.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;

        internal void Complete()
        {
            progress = 1f;
            isDone = true;
        }
    }

    static class SceneRegistry
    {
        static int nextHandle = 1;
        internal static readonly Scene DontDestroyOnLoad = new Scene(-1, "DontDestroyOnLoad");
        internal static Scene Active = new Scene(0, string.Empty);
        internal static Scene ForNewObjects => Active;
        internal static bool BuildingAsset;
        static string pending;
        static AsyncOperation pendingAsync;

        internal static void Load(string name)
        {
            MethodInfo build = Type.GetType("Scenes." + name + "Scene")?.GetMethod("Build", BindingFlags.Public | BindingFlags.Static);
            // An unknown scene throws here, on the frame the load runs; Unity's
            // SceneManager.LoadScene logs this error instead and carries on.
            if (build == null) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            foreach (GameObject root in Engine.SceneRoots(Active)) Engine.DestroyNow(root);
            Active = new Scene(nextHandle++, name);
            var roots = new List<GameObject>();
            using (Engine.Suspend())
            {
                try
                {
                    build.Invoke(null, null);
                }
                catch (TargetInvocationException ex)
                {
                    throw ex.InnerException;
                }
                roots.AddRange(Engine.SceneRoots(Active));
                foreach (GameObject root in roots) SceneKit.Fill(root);
            }
            foreach (GameObject root in roots) Engine.Activate(root);
        }

        internal static void LoadNextFrame(string name) => pending = name;

        internal static AsyncOperation LoadAsync(string name)
        {
            pendingAsync = new AsyncOperation { sceneName = name };
            return pendingAsync;
        }

        /// <summary>Called at the start of each frame: completes the loads asked for in the last one.</summary>
        internal static void Progress()
        {
            if (pending != null)
            {
                string name = pending;
                pending = null;
                Load(name);
            }
            AsyncOperation op = pendingAsync;
            if (op == null) return;
            if (op.progress < 0.9f)
            {
                // Progress climbs 0.3 a frame, from 0 to 0.3, 0.6, then 0.9, so the scene loads no
                // sooner than the fourth frame after the request; Unity's progress follows the
                // real loading.
                op.progress = Mathf.Min(0.9f, op.progress + 0.3f);
                return;
            }
            if (!op.allowSceneActivation) return;
            pendingAsync = null;
            Load(op.sceneName);
            op.Complete();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly int handle;

        internal Scene(int handle, string name)
        {
            this.handle = handle;
            this.name = name;
        }

        public string name { get; }

        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;

        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;

        public override bool Equals(object obj) => obj is Scene s && s == this;

        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => SceneRegistry.Active;

        public static void LoadScene(string sceneName) => SceneRegistry.LoadNextFrame(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName) => SceneRegistry.LoadAsync(sceneName);
    }
}
