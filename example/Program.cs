// The start: does the Unity engine's part on the stand-in. Registers the two scenes, loads scene 0
// (or the scene named by the second argument), then runs one command a line from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Text.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

Scenes.Register(args[0]);
if (args.Length > 1)
    SceneManager.LoadScene(args[1]);
else
    SceneManager.LoadScene(0);

Dictionary<Text, string> shown = new Dictionary<Text, string>();
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
    try
    {
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "wait":
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture), PrintTexts);
                break;
            case "call":
                Call(words[1], words[2], words.Skip(3).ToArray());
                break;
            case "click":
                if (EventSystem.current && !EventSystem.current.enabled)
                    Console.WriteLine("input is off");
                else
                    Named(words[1]).GetComponent<Button>().onClick.Invoke();
                break;
            case "tap":
                Engine.Tap(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "enable":
            case "disable":
                Named(words[1]).SetActive(words[0] == "enable");
                break;
            case "offline":
                Application.internetReachability = NetworkReachability.NotReachable;
                break;
            case "online":
                Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + (e.InnerException ?? e).Message);
    }
}

// Each Text whose text changed since the last frame, as NAME: text.
void PrintTexts()
{
    foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
    {
        if (!shown.TryGetValue(text, out string last) || last != text.text)
            Console.WriteLine(text.gameObject.name + ": " + text.text);
        shown[text] = text.text;
    }
}

GameObject Named(string name)
{
    return UnityEngine.Object.FindObjectsOfType<GameObject>(true).First(o => o.name == name);
}

// A public method of the component on the object that has it, or of the static class, its
// arguments converted to the parameter types, as a UI event wired in the editor would call it.
void Call(string target, string methodName, string[] values)
{
    object owner = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>(true).FirstOrDefault(c => c.gameObject.name == target && c.GetType().GetMethods().Any(m => m.Name == methodName));
    Type type = owner != null ? owner.GetType() : typeof(Adman).Assembly.GetType(target);
    MethodInfo method = type.GetMethods().First(m => m.Name == methodName && m.GetParameters().Length >= values.Length && m.GetParameters().Count(p => !p.IsOptional) <= values.Length);
    object[] arguments = method.GetParameters().Select((p, i) => i < values.Length ? Convert.ChangeType(values[i], p.ParameterType, CultureInfo.InvariantCulture) : p.DefaultValue).ToArray();
    object result = method.Invoke(owner, arguments);
    if (method.ReturnType != typeof(void))
        Console.WriteLine(JsonSerializer.Serialize(result, new JsonSerializerOptions { IncludeFields = true }));
}
