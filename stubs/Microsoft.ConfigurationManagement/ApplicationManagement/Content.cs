// Stand-in for the site server SDK's content: the files of a source folder that a deployment type installs from.
using System.Collections.Generic;
using System.IO;

namespace Microsoft.ConfigurationManagement.ApplicationManagement
{
    public sealed class Content
    {
        public string Location { get; set; }

        /// <summary>The files' paths, relative to the location.</summary>
        public List<string> Files { get; } = new List<string>();
    }

    /// <summary>Points an installer at one of its contents.</summary>
    public sealed class ContentRef
    {
        public ContentRef(Content content)
        {
            Content = content;
        }

        public Content Content { get; }
    }

    public static class ContentImporter
    {
        /// <summary>The content of a folder and its subfolders; null when the folder holds no file.</summary>
        public static Content CreateContentFromFolder(string folder)
        {
            var root = Path.GetFullPath(folder);
            var content = new Content { Location = root };
            foreach (var file in Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories))
            {
                content.Files.Add(file.Substring(root.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
            }

            return content.Files.Count == 0 ? null : content;
        }
    }
}
