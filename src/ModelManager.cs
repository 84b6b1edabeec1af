using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using UnityEngine;

/// <summary>
/// Holds the saved models under their IDs and is kept across scenes. The models are loaded in Awake,
/// so they are ready before any Start reads them, and SaveData writes them to
/// Application.persistentDataPath, one file each.
/// </summary>
public class ModelManager : MonoBehaviour
{
    public static ModelManager instance;

    Dictionary<string, SaveModel> models;

    /// <summary>
    /// The first instance is kept. Any later copy destroys its whole GameObject.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            LoadData();
        }
        if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public SaveModel GetModel(string id)
    {
        return models[id];
    }

    public void SaveData()
    {
        foreach (KeyValuePair<string, SaveModel> model in models)
        {
            using (FileStream file = File.Create(GetPath(model.Key)))
            {
                new DataContractSerializer(model.Value.GetType()).WriteObject(file, model.Value);
            }
        }
    }

    void LoadData()
    {
        models = new Dictionary<string, SaveModel>();
        LoadModel(OptionsModel.ID, new OptionsModel());
        LoadModel(PlayerInfoModel.ID, new PlayerInfoModel());
        LoadModel(ProgressionModel.ID, new ProgressionModel());
        LoadModel(GameOverModel.ID, new GameOverModel());
        LoadModel(GraphicsModel.ID, new GraphicsModel());
    }

    /// <summary>
    /// A saved model of the fresh one's version is taken as it is; one of another version is carried
    /// into the fresh model by UpgradeModel. With nothing saved, or a save that can't be read, the
    /// fresh model keeps its constructor's defaults.
    /// </summary>
    void LoadModel(string id, SaveModel freshModel)
    {
        models[id] = freshModel;
        if (!File.Exists(GetPath(id)))
        {
            return;
        }
        try
        {
            SaveModel savedModel;
            using (FileStream file = File.OpenRead(GetPath(id)))
            {
                savedModel = (SaveModel)new DataContractSerializer(freshModel.GetType()).ReadObject(file);
            }
            if (savedModel.GetVersion() == freshModel.GetVersion())
            {
                models[id] = savedModel;
            }
            else
            {
                freshModel.UpgradeModel(savedModel);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Could not read the saved " + id + ", using its defaults: " + e.Message);
        }
    }

    string GetPath(string id)
    {
        return Path.Combine(Application.persistentDataPath, id + ".xml");
    }
}
