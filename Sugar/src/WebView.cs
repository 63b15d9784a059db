using System.Collections.Generic;

namespace Sugar.Web
{
    /// <summary>
    /// Web arguments that every page load carries as query parameters; a name keeps its latest value.
    /// </summary>
    public static class WebView
    {
        internal static readonly Dictionary<string, string> Arguments = new Dictionary<string, string>();

        public static void SetArgument(string name, string value) => Arguments[name] = value;
    }
}
