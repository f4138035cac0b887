/*
 * Assembly-level attribute holding the version string; PluginVersion reads the first instance.
 */
using System;

namespace PrivoNo.Settings;

[AttributeUsage(AttributeTargets.Assembly)]
public class VersionAttribute : Attribute
{
    public string Version { get; }

    public VersionAttribute(string version)
    {
        Version = version;
    }
}
