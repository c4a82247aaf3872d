// Stand-in for the sharing plug-in: prints the text and writes the shared image as a PNG file, printing its path.
using System;
using System.IO;
using UnityEngine;

public static class UM_ShareUtility
{
    static void Share(string where, string text, Texture2D image)
    {
        Engine.Print("[share] " + where + ": " + text);
        if (image == null) return;
        string path = Path.Combine(Path.GetTempPath(), "shared-" + DateTime.Now.Ticks + ".png");
        File.WriteAllBytes(path, image.EncodeToPNG());
        Engine.Print("[share] image " + path);
    }

    public static void ShareMedia(string caption, string message) => Share(caption, message, null);
    public static void TwitterShare(string status, Texture2D texture) => Share("twitter", status, texture);
    public static void FacebookShare(string message, Texture2D texture) => Share("facebook", message, texture);
}
