using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The scene is static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the scene as the example does, with its own save folder and console.
public abstract class SceneTest
{
    protected readonly GameScene scene;
    protected readonly StringWriter output = new StringWriter();

    protected SceneTest()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "HoleGameTests", Guid.NewGuid().ToString());
        DataSaveManager.playerSaveData = null;
        DataSaveManager.dailyRewardData = null;
        Console.SetOut(output);
        scene = new GameScene();
    }

    protected static void Steps(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Host.Step();
        }
    }

    protected static T Get<T>(string name) => GameScene.Object(name).GetComponent<T>();

    protected static FieldInfo Field(string name) => typeof(HoleController).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
}
