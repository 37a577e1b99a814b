using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example afresh for each test, with its own PlayerPrefs folder, and reads its log.
/// </summary>
public abstract class GameTest
{
    private readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        // A fresh folder per test keeps PlayerPrefs.txt from carrying over.
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
        // Game output goes to the console, so each test reads it from this log.
        Console.SetOut(log);
        // Static, so it must be reset for every test.
        GameController.showFullStats = false;
        Host.Start(1);
    }

    protected string Run(params string[] commands)
    {
        // Only text written by these commands is returned.
        int from = log.GetStringBuilder().Length;
        foreach (string command in commands)
        {
            Host.Run(command);
        }
        return log.ToString().Substring(from);
    }

    protected static GameObject Player => GameObject.FindGameObjectWithTag("Player");

    protected static Room Room(string kind) => RoomController.instance.rooms.First(r => r.gameObject.name == kind);

    protected Room Enter(string kind)
    {
        Room room = Room(kind);
        Run($"enter {room.X} {room.Y}");
        return room;
    }

    protected static T[] All<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();
}
