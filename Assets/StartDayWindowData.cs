/*
 * Serializable title and description pair, set once in the constructor, that Shop adds to the
 * game's StartDayWindows list for completed tasks and treasure hunter missions.
 */
using System;
using UnityEngine;

[Serializable]
public class StartDayWindowData
{
    [SerializeField]
    private string title;
    [SerializeField]
    private string description;

    public StartDayWindowData(string title, string description)
    {
        this.title = title;
        this.description = description;
    }

    public string Title => title;
    public string Description => description;
}
