/*
 * UriBuilder that appends escaped name=value pairs to its query.
 */
using System;

namespace PrivoNo.Utils;

public class URL : UriBuilder
{
    public void AddQuery(string name, string value)
    {
        name = Uri.EscapeDataString(name);
        value = Uri.EscapeDataString(value);
        // Substring(1) drops the getter's leading '?', so "?a=1" becomes "a=1&b=2".
        if (Query != "")
            this.Query = this.Query.Substring(1) + "&" + name + "=" + value;
        else
            this.Query = name + "=" + value;
    }
}
