using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using Game;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The host's part of a level: the scene a level file describes, built in code the way a scene file
/// would be. A level file (given with --level FILE, any number of times) has one element a line:
///   TYPE X Y Z [FACING] [FIELD=VALUE ...]
/// TYPE is a component class (Game.* by default) put on its own GameObject at (X, Y, Z) inside the
/// level's graph block; FACING is N, E, S, W or an angle around the vertical axis; each FIELD=VALUE
/// sets a serialized field, VALUE written as JSON (a bare word is a string, which loads an asset
/// from Resources for an object field), or child(X,Y,Z[,SX,SY,SZ]) for a child object at that local
/// offset (and scale), given to a component field as a component of that type on it.
/// TYPE may instead be the path of a prefab in Resources (e.g. Props/Box): a copy of it is put there,
/// and the fields are those of its puzzle element (Effects/DoorEffect, Level/CameraArea: none).
/// "scene NAME" names the scene (by default the file's name), "flow NAME" the flow asset of its
/// GameFlow (by default GameFlow); "ui PATH" adds the screen overlay of that view in Resources (its
/// positions in screen pixels); '#' starts a comment.
/// Elements are named TYPE@X,Y,Z (e.g. Surface@2,0.5,0). The scene gets the level's camera and its
/// GameFlow and an EventSystem too; the player's node and the mission's objectives are logged as
/// they change, and each turn the elements that moved.
/// </summary>
public static class LevelScene
{
    private const string GAME_FLOW = "GameFlow";
    private static Player loggedPlayer;
    private static readonly Dictionary<PuzzleElement, Vector3> watched = new Dictionary<PuzzleElement, Vector3>();
    private static GlobalEvents watchedEvents;
    private static MissionObjectiveService loggedObjectives;

    public static void Register(string[] args)
    {
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--level")
            {
                string file = args[i + 1];
                string[] lines = File.ReadAllLines(file);
                string name = lines.Select(l => l.Split('#')[0].Trim()).Where(l => l.StartsWith("scene "))
                    .Select(l => l.Substring(6).Trim()).FirstOrDefault() ?? Path.GetFileNameWithoutExtension(file);
                SceneManager.RegisterSceneBuilder(name, () => Build(lines));
            }
        }
    }

    public static void Build(string[] lines)
    {
        var level = new GameObject("Level");
        level.SetActive(false);
        var block = new GameObject("Block");
        block.transform.SetParent(level.transform, false);

        var positions = new List<Vector3>();
        foreach (string raw in lines)
        {
            string[] parts = raw.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 2 && parts[0] == "ui")
            {
                // A screen overlay of the scene (e.g. an on-screen joystick), from its view in Resources.
                UnityEngine.Object.Instantiate(Resources.Load<GameObject>(parts[1])).name = Path.GetFileName(parts[1]);
            }
            if (parts.Length < 4 || parts[0] == "scene")
            {
                continue;
            }
            Vector3 position = new Vector3(Number(parts[1]), Number(parts[2]), Number(parts[3]));
            positions.Add(position);
            AddElement(block, parts[0], position, parts.Skip(4).ToList());
        }
        block.AddComponent<GraphBlock>();
        level.AddComponent<GraphCreator>();

        AddCamera(positions);
        new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
        // "flow NAME" gives the level's GameFlow another flow asset (e.g. one with an intro walk).
        string flowData = lines.Select(l => l.Split('#')[0].Trim()).Where(l => l.StartsWith("flow "))
            .Select(l => l.Substring(5).Trim()).FirstOrDefault() ?? GAME_FLOW;
        var flow = new GameObject(GAME_FLOW);
        JsonUtility.FromJsonOverwrite("{\"stateMachine\":{\"stateMachineData\":\"" + flowData + "\"}}", flow.AddComponent<GameFlow>());

        level.SetActive(true);
        LogPlayerNode();
        LogMovedElements(level);
    }

    private static void AddElement(GameObject block, string typeName, Vector3 position, List<string> rest)
    {
        string name = typeName.Substring(typeName.LastIndexOf('/') + 1) + "@" + string.Join(",", new[] { position.x, position.y, position.z }.Select(c => c.ToString(CultureInfo.InvariantCulture)));
        bool prefab = typeName.Contains("/");
        GameObject element = prefab ? UnityEngine.Object.Instantiate(Resources.Load<GameObject>(typeName), block.transform) : new GameObject(name);
        element.name = name;
        element.transform.SetParent(block.transform, false);
        element.transform.position = position;
        if (rest.Count > 0 && !rest[0].Contains("="))
        {
            element.transform.rotation = Quaternion.Euler(0f, Facing(rest[0]), 0f);
            rest.RemoveAt(0);
        }

        Component component = prefab ? element.GetComponent<PuzzleElement>() : element.AddComponent(Type.GetType(typeName + ", Game") ?? Type.GetType("Game." + typeName + ", Game")
            ?? throw new ArgumentException("Unknown element type " + typeName));
        var json = new List<string>();
        foreach (string assignment in rest)
        {
            string field = assignment.Substring(0, assignment.IndexOf('='));
            string value = assignment.Substring(field.Length + 1);
            if (value.StartsWith("child"))
            {
                SetChild(component, field, value);
            }
            else
            {
                json.Add(JsonSerializer.Serialize(field) + ":" + (IsJson(value) ? value : JsonSerializer.Serialize(value)));
            }
        }
        if (component != null)
        {
            JsonUtility.FromJsonOverwrite("{" + string.Join(",", json) + "}", component);
        }
    }

    private static void SetChild(Component component, string fieldName, string value)
    {
        float[] offset = value.Length > 5 ? value.Substring(6).TrimEnd(')').Split(',').Select(Number).ToArray() : new float[3];
        var child = new GameObject(fieldName);
        child.transform.SetParent(component.transform, false);
        child.transform.localPosition = new Vector3(offset[0], offset[1], offset[2]);
        if (offset.Length == 6)
        {
            child.transform.localScale = new Vector3(offset[3], offset[4], offset[5]);
        }

        FieldInfo field = null;
        for (Type t = component.GetType(); field == null && t != null; t = t.BaseType)
        {
            field = t.GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        if (field == null)
        {
            throw new ArgumentException(component.GetType().Name + " has no field " + fieldName);
        }
        field.SetValue(component, field.FieldType == typeof(GameObject) ? (object)child
            : field.FieldType == typeof(Transform) ? child.transform : child.AddComponent(field.FieldType));
    }

    /// <summary>
    /// The level is seen from the south and above, so a swipe up goes north (+z) and a swipe right
    /// goes east (+x).
    /// </summary>
    private static void AddCamera(List<Vector3> positions)
    {
        Vector3 center = positions.Count == 0 ? Vector3.zero
            : new Vector3(positions.Average(p => p.x), positions.Average(p => p.y), positions.Average(p => p.z));
        var camera = new GameObject("LevelCamera");
        camera.transform.position = center + new Vector3(0f, 10f, -10f);
        camera.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
        camera.AddComponent<Camera>();
        camera.AddComponent<LevelCamera>();
        camera.AddComponent<AudioListener>();
    }

    private static void LogPlayerNode()
    {
        Player player = GlobalServiceLocator.Instance.Get<Player>();
        if (player != loggedPlayer)
        {
            loggedPlayer = player;
            player.OnNodeEntered += node => Debug.Log("Player node: " + node.SourceElement.name + " at " + node.SurfacePosition);
        }
        MissionObjectiveService objectives = GlobalServiceLocator.Instance.Get<MissionObjectiveService>();
        if (objectives != loggedObjectives)
        {
            loggedObjectives = objectives;
            objectives.ObjectiveProgressEvent += (objective, progress) => Debug.Log("Objective " + objective.GetType().Name + ": " + objective.CurrentValue + " of " + objective.TargetValue);
        }
    }

    /// <summary>
    /// Each turn, the level's elements that moved since the last (robots, patrols) are logged.
    /// </summary>
    private static void LogMovedElements(GameObject level)
    {
        watched.Clear();
        foreach (PuzzleElement element in level.GetComponentsInChildren<PuzzleElement>().Where(e => !(e is PlayerStartLocation)))
        {
            watched[element] = element.transform.position;
        }
        GlobalEvents events = GlobalServiceLocator.Instance.Get<GlobalEvents>();
        if (events != watchedEvents)
        {
            watchedEvents = events;
            events.Subscribe<WaitingForInputEvent>(e =>
            {
                foreach (PuzzleElement element in watched.Keys.ToList().Where(k => k && k.transform.position != watched[k]))
                {
                    watched[element] = element.transform.position;
                    Debug.Log(element.name + " moved to " + element.transform.position);
                }
            });
        }
    }

    private static float Facing(string facing)
    {
        switch (facing.ToUpperInvariant())
        {
            case "N": return 0f;
            case "E": return 90f;
            case "S": return 180f;
            case "W": return 270f;
            default: return Number(facing);
        }
    }

    private static bool IsJson(string value)
    {
        try
        {
            using (JsonDocument.Parse(value)) return true;
        }
        catch (JsonException)
        {
            return false;
        }
    }

    private static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }
}
