/*
 * A serializable record of four strings that start empty, not null.
 */
using System;

[Serializable]
public class VersionUpdate
{
    public string Name = string.Empty;
    public string Content = string.Empty;
    public string Link = string.Empty;
    public string Title = string.Empty;
}
