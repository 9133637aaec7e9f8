// Part of the Office stand-in: what an export writes in place of a rendered PDF.
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Office
{
    /// <summary>
    /// Writes a small text file that names the source, each page exported and every option received.
    /// </summary>
    internal static class FixedFormatFile
    {
        /// <summary>
        /// options holds name, value pairs in the order the export method declares them.
        /// </summary>
        internal static void Write(string path, string source, IEnumerable<string> pages, params object[] options)
        {
            var lines = new List<string> { "Source: " + source };
            lines.AddRange(pages);
            for (int i = 0; i + 1 < options.Length; i += 2)
            {
                lines.Add("Option " + options[i] + ": " + (options[i + 1] ?? "null"));
            }
            File.WriteAllLines(path, lines);
        }
    }
}
