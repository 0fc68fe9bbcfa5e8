/*
 * Creates UI and puzzle objects from prefabs under Resources. Every named helper goes through the
 * two-argument overload, which instantiates only when no scene object already has that name. So
 * repeat calls return null instead of duplicating a window, and the created object is renamed so
 * later lookups find it.
 */
using UnityEngine;

[System.Serializable]
public class LoadingPrefabsUtil
{
    public LoadingPrefabsUtil()
    {
    }


    public static GameObject createGameObjectFromPrefab(string path)
    {
        // Unlike the named overload, this one always instantiates and keeps Unity's default clone
        // name.
        return Object.Instantiate(Resources.Load(path)) as GameObject;
    }

    public static GameObject createGameObjectFromPrefab(string path, string name)
    {
        // GameObject.Find only sees active objects, so an inactive object with that name does not
        // block creation.
        GameObject gameObjectFromScene = GameObject.Find(name);
        if (!gameObjectFromScene)
        {
            GameObject createdGameObject = Object.Instantiate(Resources.Load(path)) as GameObject;
            createdGameObject.name = name;
            return createdGameObject;
        }
        // A null return means the object already existed, not that loading failed.
        return null;
    }

    public static GameObject instantiateChooseLevelPrefab()
    {
        return createGameObjectFromPrefab(@"Core/prefabs/UI/ChooseLevel", "ChooseLevel");
    }

    public static GameObject instantiateMainMenuPrefab()
    {
        // Also creates GameInterface, but its result is dropped and only the MainMenu object is
        // returned.
        createGameObjectFromPrefab(@"Core/prefabs/UI/GameInterface", "GameInterface");
        return createGameObjectFromPrefab(@"Core/prefabs/UI/MainMenu", "MainMenu");
    }

    public static GameObject instantiateChooseEpisodePrefab()
    {
        return createGameObjectFromPrefab(@"Core/prefabs/UI/ChooseEpisode", "ChooseEpisode");
    }

    public static GameObject instantiateActivationEpisodePrefab()
    {
        return createGameObjectFromPrefab(@"Core/prefabs/UI/ActivationOfTheEpisode", "ActivationOfTheEpisode");
    }

    public static GameObject instantiatePazzleContainer()
    {
        return createGameObjectFromPrefab(@"Core/prefabs/Pazzle/PazzleContainer", "PazzleContainer");
    }

    public static GameObject instantiateJigsawPuzzle()
    {
        return createGameObjectFromPrefab(@"Core/prefabs/Pazzle/JigsawPuzzleBoard", "JigsawPuzzleBoard");
    }

    public static GameObject instantiateBankWindow()
    {
        return createGameObjectFromPrefab(@"Core/prefabs/UI/Bank", "Bank");
    }

    public static GameObject instantiateIdolsBankWindow()
    {
        return createGameObjectFromPrefab(@"Core/prefabs/UI/IdolsBank", "IdolsBank");
    }

    public static GameObject instantiateFinishPazzleWindow()
    {
        return createGameObjectFromPrefab(@"Core/prefabs/UI/PazzleFinishWindow", "PazzleFinishWindow");
    }

    public static GameObject instantiateLoaderBackground(string backgroundName)
    {
        // Every background shares the name LoaderBackground, so a second background cannot be
        // created while one is active, whichever prefab it uses.
        return createGameObjectFromPrefab(@"Core/prefabs/UI/Backgrounds/" + backgroundName, "LoaderBackground");
    }

    public static GameObject instantiateWarningPuzzleWindow()
    {
        return createGameObjectFromPrefab(@"Core/prefabs/UI/PuzzleWarningWindow", "PuzzleWarningWindow");
    }
}
