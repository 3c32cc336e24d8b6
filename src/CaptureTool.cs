/*
 * Copies the whole screen into a new texture and writes it as ShareTexture.jpg under
 * Application.persistentDataPath, replacing any earlier file, then returns that file's path.
 */
using UnityEngine;

public static class CaptureTool
{
    public static string ShareTexture(tk2dCamera camera)
    {
        Texture2D texture = new Texture2D(Screen.width, Screen.height);
        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        texture.Apply();
        string path = string.Format("{0}/ShareTexture.jpg", Application.persistentDataPath);
        System.IO.File.WriteAllBytes(path, texture.EncodeToJPG());
        return path;
    }
}
