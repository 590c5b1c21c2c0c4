/*
 * Keeps one exclusive open handle on a file, so other programs cannot open it meanwhile. Locking a
 * new path closes the previous handle first.
 */
using System.IO;

namespace CyveVik.Tool.Wall.DesktopUI.Services;

internal class FileLockService
{
    private readonly static FileLockService _instance = new();
    private FileStream? _fileLock;

    internal static FileLockService GetInstance()
    {
        return _instance;
    }

    internal void LockFile(string path)
    {
        _fileLock?.Dispose();
        // FileMode.Open fails if the file does not exist, and FileShare.None refuses any other
        // opener.
        _fileLock = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
    }

    internal void UnlockFile()
    {
        if (_fileLock != null)
        {
            _fileLock.Dispose();
            _fileLock = null;
        }
    }
}
