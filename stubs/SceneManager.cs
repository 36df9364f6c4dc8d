// Part of the plain stand-in for the Unity engine (see UnityEngine.cs): scene loading.
using System;

namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    // Stand-in only: the scenes that the start builds, by build index.
    public static Action[] scenes = new Action[0];
    internal static int pending = -1;

    // The scene loads at the end of the frame (Engine.Frame).
    public static void LoadScene(int sceneBuildIndex)
    {
        if (sceneBuildIndex >= 0 && sceneBuildIndex < scenes.Length)
            pending = sceneBuildIndex;
        else
            Console.WriteLine("No scene has build index " + sceneBuildIndex);
    }
}
