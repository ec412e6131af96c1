using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game's singletons (Game.Global, Database.Global, ...) and the stand-in's scene are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tallowmere2.Tests
{
    /// <summary>
    /// Base of every test: an empty scene, no game singletons, and a fresh folder for
    /// Application.persistentDataPath, removed afterwards. Web requests go to a proxy on a closed
    /// port of this machine, so they fail here, before any name lookup.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

        protected GameTest()
        {
            PlayerLoop.Reset();
            foreach (Type type in typeof(Game).Assembly.GetTypes())
            {
                FieldInfo global = type.GetField("Global", BindingFlags.Public | BindingFlags.Static);
                if (global != null && !global.IsLiteral && !global.IsInitOnly && global.FieldType == type) { global.SetValue(null, null); }
            }
            Application.persistentDataPath = dataPath;
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
        }

        public void Dispose()
        {
            PlayerLoop.Reset();
            if (Directory.Exists(dataPath)) { Directory.Delete(dataPath, true); }
        }
    }
}
