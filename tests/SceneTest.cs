using System;
using System.IO;
using System.Reflection;
using Core.Events;
using Evrario;
using UnityEngine;
using Xunit;

// The tests share the engine's static state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts as the app does: an empty scene, no event subscribers, its own save folder.
public abstract class SceneTest
{
    protected SceneTest()
    {
        PlayerLoop.Restart();
        foreach (Type channel in new[] { typeof(GeneralEvents), typeof(CurrencyEvents), typeof(InventoryEvents), typeof(EvrarioEvents) })
        {
            foreach (FieldInfo field in channel.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            {
                if (typeof(Delegate).IsAssignableFrom(field.FieldType))
                {
                    field.SetValue(null, null);
                }
            }
        }
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Application.platform = RuntimePlatform.LinuxEditor;
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            PlayerLoop.RunFrame(0.25f);
        }
    }
}
