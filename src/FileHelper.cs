/*
 * Recursive directory helpers built on System.IO that collect every file path under a folder,
 * empty a folder while keeping the folder itself, and copy a folder tree.
 */
using System.Collections.Generic;
using System.IO;

public static class FileHelper
{
    /// <summary>
    /// Appends to the caller's list without clearing it, adding each folder's own files before
    /// descending into its subfolders, depth first.
    /// </summary>
    public static void GetAllFiles(List<string> files, string dir)
    {
        var filePaths = Directory.GetFiles(dir);
        foreach (var filePath in filePaths)
        {
            files.Add(filePath);
        }
        
        foreach (var childDir in Directory.GetDirectories(dir))
        {
            GetAllFiles(files, childDir);
        }
    }
    
    public static void CleanDirectory(string dir)
    {
        foreach (var subdir in Directory.GetDirectories(dir))
        {
            Directory.Delete(subdir, true);
        }

        foreach (var subFile in Directory.GetFiles(dir))
        {
            File.Delete(subFile);
        }
    }
    
    /// <summary>
    /// Copies files and subfolders into tgtDir and overwrites files of the same name; files already
    /// in the target that are not in the source are kept.
    /// </summary>
    public static void CopyDirectory(string srcDir, string tgtDir)
    {
        var source = new DirectoryInfo(srcDir);
        var target = new DirectoryInfo(tgtDir);

        // A target at or inside the source (case-insensitive, by whole folder names, so "save_bak"
        // is not inside "save") is refused; copying would descend into its own output.
        var separator = Path.DirectorySeparatorChar;
        if ((target.FullName.TrimEnd(separator) + separator).StartsWith(source.FullName.TrimEnd(separator) + separator, System.StringComparison.CurrentCultureIgnoreCase))
        {
            throw new System.Exception("父目录不能拷贝到子目录！");
        }

        // The containment check runs before this, so a bad target throws even when the source is
        // missing; a missing source then copies nothing.
        if (!source.Exists)
        {
            return;
        }

        if (!target.Exists)
        {
            target.Create();
        }

        FileInfo[] files = source.GetFiles();

        for (int i = 0; i < files.Length; i++)
        {
            File.Copy(files[i].FullName, Path.Combine(target.FullName, files[i].Name), true);
        }

        DirectoryInfo[] dirs = source.GetDirectories();

        for (int j = 0; j < dirs.Length; j++)
        {
            CopyDirectory(dirs[j].FullName, Path.Combine(target.FullName, dirs[j].Name));
        }
    }
}
