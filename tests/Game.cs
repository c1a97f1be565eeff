using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, from a clean engine: every static of the stand-ins and the
/// scripts back to its first value (as in a new process), PlayerPrefs in a temporary folder, and
/// the console captured.
/// </summary>
static class Game
{
    public static StringWriter log;

    /// <summary>
    /// Pass the folder of an earlier start to start again on what it stored.
    /// </summary>
    public static string Fresh(string persistentDataPath = null)
    {
        foreach (Type type in new[] { typeof(Engine), typeof(Adman) }.SelectMany(t => t.Assembly.GetTypes()).Where(t => !t.ContainsGenericParameters && !t.Name.StartsWith("<")))
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly))
                field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            if (type.TypeInitializer != null)
            {
                // TypeInitializer.Invoke does nothing once it has run; a direct call runs it again.
                DynamicMethod rerun = new DynamicMethod("Rerun", null, null, type, true);
                rerun.GetILGenerator().Emit(OpCodes.Call, type.TypeInitializer);
                rerun.GetILGenerator().Emit(OpCodes.Ret);
                rerun.Invoke(null, null);
            }
        }
        Application.persistentDataPath = persistentDataPath ?? Directory.CreateTempSubdirectory().FullName;
        Console.SetOut(log = new StringWriter());
        return Application.persistentDataPath;
    }

    /// <summary>
    /// A published sheet in the layout AdmanReader reads; iOS: banner audienceNetwork_fillRate,
    /// mediation adsKraken ended by none.
    /// </summary>
    public static string Sheet(int version, string androidBanner = "admob", string androidMediation = "admob audienceNetwork_eCPM unityAds VIH", float time = 5)
    {
        string[][] rows = Enumerable.Range(0, 23).Select(row => new string[7]).ToArray();
        rows[1][0] = version.ToString();
        rows[1][2] = time.ToString(CultureInfo.InvariantCulture);
        rows[5][3] = androidBanner;
        rows[5][6] = "audienceNetwork_fillRate";
        string[] mediation = androidMediation.Split(' ');
        for (int i = 0; i < mediation.Length; i++)
            rows[10 + i][3] = mediation[i];
        rows[10][6] = "adsKraken";
        rows[11][6] = "none";
        string image = Path.Combine(Application.persistentDataPath, "kraken.png");
        File.WriteAllBytes(image, new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
        rows[21][3] = rows[21][6] = new Uri(image).AbsoluteUri;
        rows[22][3] = rows[22][6] = "https://example.com/kraken";
        string path = Path.Combine(Application.persistentDataPath, "sheet.tsv");
        File.WriteAllText(path, string.Join("\n", rows.Select(row => string.Join("\t", row))));
        return new Uri(path).AbsoluteUri;
    }

    public static void Start(string urlSheet, float seconds = 1)
    {
        Scenes.Register(urlSheet);
        SceneManager.LoadScene(0);
        Engine.Run(seconds);
    }

    /// <summary>
    /// Active or not, as the example's commands find it.
    /// </summary>
    public static GameObject Named(string name)
    {
        return UnityEngine.Object.FindObjectsOfType<GameObject>(true).First(o => o.name == name);
    }

    public static T Named<T>(string name)
    {
        return Named(name).GetComponent<T>();
    }

    /// <summary>
    /// What was logged since the last call.
    /// </summary>
    public static string TakeLog()
    {
        string text = log.ToString();
        log.GetStringBuilder().Clear();
        return text;
    }
}
