/*
 * Tracks texture load requests by name, where each LoadingHelpData holds a name, a phase and a
 * Texture2D callback. A task starts in Wait and moves to Loading through StartLoad or UpdateTask,
 * and to Unload through UnloadTask. ActionTask passes a texture to the callbacks, and ClearTask
 * drops tasks. Names need not be unique: most calls act on every task with the name, while
 * GetPhase reads only the first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LoadingHelpManager
{
    public List<LoadingHelpData> taskList = new List<LoadingHelpData>();

    public LoadingHelpManager()
    {
        taskList = new List<LoadingHelpData>();
    }

    /// <summary>
    /// Adds without checking IsInTaskList, so the same name can be queued more than once.
    /// </summary>
    public void AddTask(string textureName, Action<Texture2D> callback)
    {
        taskList.Add(new LoadingHelpData(textureName, callback));
    }

    public void UpdateTask(string textureName, Action<Texture2D> callback)
    {
        foreach(LoadingHelpData data in taskList)
        {
            if (!data.IsTextureName(textureName))
            {
                continue;
            }

            // Replaces the callback and also sets the phase to Loading.
            data.UpdateAction(callback);
        }
    }

    public void StartLoad(string textureName)
    {
        foreach (LoadingHelpData data in taskList)
        {
            if (!data.IsTextureName(textureName))
            {
                continue;
            }

            data.SetPhase(LoadingHelpPhase.Loading);
        }
    }

    public void UnloadTask()
    {
        foreach (LoadingHelpData data in taskList)
        {
            data.SetPhase(LoadingHelpPhase.Unload);
        }
    }

    public void ClearTask(string textureName)
    {
        // Walks backward so that RemoveAt never shifts an unvisited item into an index already
        // passed.
        for(int i = taskList.Count - 1 ; i >= 0 ; i--)
        {
            if (!taskList[i].IsTextureName(textureName))
            {
                continue;
            }

            // CleanData empties the name and the callback, so a reference held elsewhere no longer
            // matches or fires.
            taskList[i].CleanData();
            taskList.RemoveAt(i);
        }
    }

    public void ActionTask(string textureName, Texture2D texture)
    {
        foreach (LoadingHelpData data in taskList)
        {
            if (!data.IsTextureName(textureName))
            {
                continue;
            }

            // Callbacks run in list order. A callback that adds or removes tasks would make this
            // foreach throw.
            data.Action(texture);
        }
    }

    public bool IsInTaskList(string textureName)
    {
        foreach (LoadingHelpData data in taskList)
        {
            if (data.IsTextureName(textureName))
            {
                return true;
            }
        }

        return false;
    }

    public LoadingHelpPhase GetPhase(string textureName)
    {
        foreach (LoadingHelpData data in taskList)
        {
            if (data.IsTextureName(textureName))
            {
                return data.NowPhase;
            }
        }

        // Error is also the result for a name with no task.
        return LoadingHelpPhase.Error;
    }
}

public class LoadingHelpData
{
    public LoadingHelpPhase loadingPhase;
    public string textureName;
    public Action<Texture2D> callback;

    public LoadingHelpData(string name, Action<Texture2D> callback)
    {
        this.loadingPhase = LoadingHelpPhase.Wait;
        this.textureName = name;
        this.callback = callback;
    }

    public void SetPhase(LoadingHelpPhase phase)
    {
        loadingPhase = phase;
    }

    public void Action(Texture2D texture)
    {
        // A null callback is skipped silently.
        if (callback != null)
        {
            callback(texture);
        }
    }

    public void UpdateAction(Action<Texture2D> callback)
    {
        this.callback = callback;
        this.loadingPhase = LoadingHelpPhase.Loading;
    }

    public void CleanData()
    {
        loadingPhase = LoadingHelpPhase.Wait;
        textureName = string.Empty;
        callback = null;
    }

    public bool IsTextureName(string name)
    {
        return textureName == name;
    }

    public LoadingHelpPhase NowPhase
    {
        get
        {
            return loadingPhase;
        }
    }
}
