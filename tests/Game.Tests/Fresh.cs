/*
 * Resets the shared state between tests that run in one process. Statics clears the engine,
 * empties the public static collections of four game types, and nulls their other reference
 * fields, leaving strings, constants and value types as they are. It then reinitialises the main
 * player, zeroes the error count and points streaming assets at the source tree.
 */
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>A new game process for each test: an empty scene and the game's statics as at start.</summary>
    public static class Fresh
    {
        public static void Statics()
        {
            Engine.Clear();
            foreach (System.Type type in new[] { typeof(_BaseData.BaseData), typeof(_BaseConfig.GameData), typeof(Globe), typeof(PublicStaticFunction) })
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public))
                {
                    object value = f.GetValue(null);
                    // Collections are cleared in place rather than replaced, so any references
                    // already held elsewhere see them empty.
                    if (value is IDictionary) ((IDictionary)value).Clear();
                    else if (value is IList) ((IList)value).Clear();
                    else if (!f.IsLiteral && !f.FieldType.IsValueType && f.FieldType != typeof(string)) f.SetValue(null, null);
                }
            MainPlayer.mainPlayer.Init();
            Debug.errorCount = 0;
            Application.streamingAssetsPath = Path.Combine(Player.Host.Root, "src", "Assets", "StreamingAssets");
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Engine.Frame();
        }
    }
}
