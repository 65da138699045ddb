using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine (no objects, time at 0, empty PlayerPrefs) with the game's
/// static flags as at launch, and the host started on the splash scene.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Engine.Reset();
        foreach (FieldInfo f in typeof(GameManager).Assembly.GetTypes()
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly && !f.FieldType.ContainsGenericParameters))
            f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        Host.Start();
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands) Host.Run(command);
    }

    /// <summary>From the splash into the game scene, its level built.</summary>
    protected static void EnterGame() => Run("wait 4.2");

    protected static Obstacle[] Obstacles => UnityEngine.Object.FindObjectsOfType<Obstacle>();

    protected static Color Html(string html)
    {
        ColorUtility.TryParseHtmlString(html, out Color c);
        return c;
    }

    /// <summary>The distance between two columns or rows, for the host's 1080x1920 view of size 7.</summary>
    protected static float Step => (7 * 2 * 1080f / 1920 - 6.8250003f) / 13 + 0.52500004f;
}
