// Stand-in for the device's share sheet (a native share plug-in): there is no OS sheet to open, so
// Share reports what it was given (the files and text) to the log.
using System.Collections.Generic;
using UnityEngine;

public class NativeShare
{
    private readonly List<string> files = new List<string>();
    private string text = "";

    public NativeShare AddFile(string filePath)
    {
        files.Add(filePath);
        return this;
    }

    public NativeShare SetText(string text)
    {
        this.text = text;
        return this;
    }

    public void Share()
    {
        Debug.Log("Share sheet: files [" + string.Join(", ", files) + "], text \"" + text + "\"");
    }
}
