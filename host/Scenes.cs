// The scene builders the host registers: each public static parameterless method of Scenes is one scene,
// named after the method (e.g. Logo, Main), and builds the GameObjects as the Unity scene would.
using System.Reflection;
using UnityEngine;

namespace AudioGameHub.Host
{
    public static partial class Scenes
    {
        /// <summary>Registers every scene builder declared on Scenes with the engine.</summary>
        public static void RegisterAll()
        {
            foreach (var method in typeof(Scenes).GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly))
            {
                if (method.Name == nameof(RegisterAll) || method.GetParameters().Length != 0 || method.ReturnType != typeof(void)) continue;
                var m = method;
                Engine.RegisterScene(m.Name, () => m.Invoke(null, null));
            }
        }
    }
}
