/*
 * Checks model saving and loading and the event manager's rules without any scene. StartModels
 * builds a ModelManager that loads each model from the test's save folder. The upgrade test saves,
 * resets the engine, edits the version tag in the XML and loads again. The event tests add and
 * remove their own listeners before asserting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ModelAndEventRulesTests : GameTest
{
    static void StartModels()
    {
        EngineHost.Build(() => new GameObject("Models").AddComponent<ModelManager>());
    }

    [Fact]
    public void ASaveOfAnOlderVersionIsUpgradedIntoTheFreshModel()
    {
        StartModels();
        GameOverModel saved = (GameOverModel)ModelManager.instance.GetModel(GameOverModel.ID);
        saved.SetlastReachedCheckpoint(4);
        saved.SetWinState(true);
        ModelManager.instance.SaveData();
        EngineHost.Reset();
        string path = SavePath(GameOverModel.ID);
        // With the file marked version 0, the load yields version 1 and keeps checkpoint 4, but
        // not the win state.
        File.WriteAllText(path, File.ReadAllText(path).Replace("<version>1</version>", "<version>0</version>"));

        StartModels();
        GameOverModel loaded = (GameOverModel)ModelManager.instance.GetModel(GameOverModel.ID);

        Assert.Equal(1, loaded.GetVersion());
        Assert.Equal(4, loaded.GetLastReachedCheckpoint());
        Assert.False(loaded.PlayerWonGame());
    }

    [Fact]
    public void ASaveThatCannotBeReadGivesTheDefaults()
    {
        // The read failure this logs is filtered out of Dispose's error check. Each value comes
        // back as a fresh OptionsModel's default.
        File.WriteAllText(SavePath(OptionsModel.ID), "not a saved model");

        StartModels();
        OptionsModel options = (OptionsModel)ModelManager.instance.GetModel(OptionsModel.ID);

        Assert.Equal(new OptionsModel().GetMouseSensitivity(), options.GetMouseSensitivity());
        Assert.Equal(new OptionsModel().GetMusicVolume(), options.GetMusicVolume());
    }

    [Fact]
    public void ListenersGetTheArgumentsAsTriggeredAndALoneNullAsNull()
    {
        List<object[]> heard = new List<object[]>();
        Action<object[]> listener = heard.Add;
        EventManager.StartListening("testArguments", listener);
        // A lone null arrives as a null array and no arguments as an empty one. Nothing arrives
        // after StopListening, so the count is 3, not 4.
        EventManager.TriggerEvent("testArguments", 3, "three");
        EventManager.TriggerEvent("testArguments", null);
        EventManager.TriggerEvent("testArguments");
        EventManager.StopListening("testArguments", listener);
        EventManager.TriggerEvent("testArguments", 4);

        Assert.Equal(3, heard.Count);
        Assert.Equal(new object[] { 3, "three" }, heard[0]);
        Assert.Null(heard[1]);
        Assert.Empty(heard[2]);
    }

    [Fact]
    public void ListenersThatStartOrStopDuringARaiseDoNotBreakIt()
    {
        List<string> heard = new List<string>();
        Action<object[]> late = args => heard.Add("late");
        Action<object[]> second = args => heard.Add("second");
        Action<object[]> first = null;
        first = args =>
        {
            heard.Add("first");
            EventManager.StopListening("testRaise", first);
            EventManager.StartListening("testRaise", late);
        };
        EventManager.StartListening("testRaise", first);
        EventManager.StartListening("testRaise", second);

        // Changes made during a raise apply from the next raise on. The first raise calls first
        // and second, and the second raise calls second and late.
        EventManager.TriggerEvent("testRaise");
        EventManager.TriggerEvent("testRaise");
        EventManager.StopListening("testRaise", second);
        EventManager.StopListening("testRaise", late);

        Assert.Equal(new[] { "first", "second", "second", "late" }, heard);
    }
}
