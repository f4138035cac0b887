/*
 * Assembly-level attribute holding a build folder path, which GetExecutingDirectory returns when
 * the assembly Location is empty.
 */
using System;

namespace PrivoNo.Settings;

[AttributeUsage(AttributeTargets.Assembly)]
public class BuildPathAttribute : Attribute
{
    public string Path { get; }

    public BuildPathAttribute(string path)
    {
        Path = path;
    }
}
