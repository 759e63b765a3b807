/*
 * Loads scenes one at a time through a coroutine, optionally wrapped in the loading-transition UI,
 * and then raises the static onLevelLoaded event. Load refuses any request while m_isLoading is
 * set, and LoadInternal clears the flag only after the scene has loaded, listeners have run and
 * unused assets have been unloaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoaderManager : SingletonBehavior<LoaderManager>
{
    public delegate void LevelLoaded(string levelName);

    public static event LevelLoaded onLevelLoaded;

    private bool m_isLoading;

    public bool IsLoading
    {
        get { return m_isLoading; }
    }

    private bool _firstBoot = true;

    public bool FirstBoot
    {
        get { return _firstBoot; }
    }

    private void Load(string levelName, bool showTransition = true)
    {
        if (m_isLoading)
        {
            Debug.Log("WARNING: there is already a level loading in process!");
            return;
        }

        m_isLoading = true;
        StartCoroutine(LoadInternal(levelName, showTransition));
    }

    public void LoadMainMenu()
    {
        Load("Game", false);
    }

    public void LoadGame()
    {
        // The first-boot flag is cleared only here, so LoadMainMenu loads the same "Game" scene
        // without a transition and leaves FirstBoot true.
        _firstBoot = false;
        Load("Game");
    }

    IEnumerator LoadInternal(string levelName, bool showTransition)
    {
        // Load out transition
        if (showTransition)
        {
            UILoadingTransition.Instance.PlayEnter();

            // Waits a fixed 1.5 seconds after starting the enter transition, before the scene swap
            // begins.
            yield return new WaitForSeconds(1.5f);
        }

        // Actually load the next level
        AsyncOperation ao = SceneManager.LoadSceneAsync(levelName);

        yield return ao;
        yield return new WaitForEndOfFrame();

        if (showTransition)
        {
            UILoadingTransition.Instance.PlayExit();
        }

        if (onLevelLoaded != null)
        {
            onLevelLoaded(levelName);
        }

        Resources.UnloadUnusedAssets();

        m_isLoading = false;
    }
}
