using System.IO;
using UnityEngine;

/// <summary>
/// Recursive folder copy helpers.
/// </summary>
public static class DirectoryEX
{
    public static void CopyTo(this DirectoryInfo di, string destFolderName)
    {
        DirectoryEX.Copy(di.FullName, destFolderName, false);
    }
    public static void CopyTo(this DirectoryInfo di, string destFolderName, bool overwrite)
    {
        DirectoryEX.Copy(di.FullName, destFolderName, overwrite);
    }
    /// <summary>
    /// 源文件夹路径及名称--sourceFolderName, 目的文件夹路径及名称--destFolderName
    /// destFolderName 不保证正确覆盖源文件，建议使用 Copy(string sourceFolderName, string destFolderName, bool overwrite)
    /// </summary>
    /// <param name="sourceFolderName"></param>
    /// <param name="destFolderName"></param>
    public static void Copy(string sourceFolderName, string destFolderName)
    {
        DirectoryEX.Copy(sourceFolderName, destFolderName, false);
    }
    /// <summary>
    /// 源文件夹路径及名称--sourceDirPath, 目的文件夹路径及名称--saveDirPath
    /// </summary>
    /// <param name="sourceDirPath"></param>
    /// <param name="saveDirPath"></param>
    /// <param name="overwrite"></param>
    public static void Copy(string sourceDirPath, string saveDirPath, bool overwrite)
    {
        // Creates the target folder first so File.Copy has somewhere to write.
        if (!Directory.Exists(saveDirPath))
        {
            Directory.CreateDirectory(saveDirPath);
        }
        //获取所有文件名称
        string[] fileNames = Directory.GetFiles(sourceDirPath);
        foreach (string file in fileNames)
        {
            //直接复制文件到目的文件夹
            string destFile = saveDirPath + "/" + Path.GetFileName(file);
            // Existing files in the target are skipped unless overwriting.
            if (!overwrite && File.Exists(destFile))
                continue;
            File.Copy(file, destFile, overwrite);
        }

        //获取所有子文件夹名称
        string[] directoryNames = Directory.GetDirectories(sourceDirPath);

        foreach (string directoryName in directoryNames)
        {
            //目的子文件夹路径
            string directoryPath = saveDirPath + "/" + Path.GetFileName(directoryName);
            DirectoryEX.Copy(directoryName, directoryPath, overwrite);
        }
    }
}
