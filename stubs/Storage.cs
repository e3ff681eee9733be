// Stand-in for the Xbox storage service of Microsoft.Xna.Framework.Storage, which MonoGame does not
// have. The one local device is chosen at once; a container is the folder SavedGames/<name> under the
// user's local application data (XDG_DATA_HOME on Linux), with real file I/O there.
using System;
using System.IO;
using System.Threading;

namespace Microsoft.Xna.Framework.Storage
{
    class StorageResult : IAsyncResult
    {
        public object AsyncState { get; set; }
        public WaitHandle AsyncWaitHandle { get { return null; } }
        public bool CompletedSynchronously { get { return true; } }
        public bool IsCompleted { get { return true; } }
        public string ContainerName;
    }

    public sealed class StorageDevice
    {
        /// <summary>
        /// Always true here, whereas the XNA device reports false once its storage is removed.
        /// </summary>
        public bool IsConnected { get { return true; } }

        public static IAsyncResult BeginShowSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            StorageResult result = new StorageResult { AsyncState = state };
            if (callback != null)
                callback(result);
            return result;
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return new StorageDevice();
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            StorageResult result = new StorageResult { AsyncState = state, ContainerName = displayName };
            if (callback != null)
                callback(result);
            return result;
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return new StorageContainer(((StorageResult)result).ContainerName);
        }
    }

    public sealed class StorageContainer : IDisposable
    {
        string folder;

        internal StorageContainer(string name)
        {
            folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "SavedGames", name);
            Directory.CreateDirectory(folder);
        }

        public bool FileExists(string file) { return File.Exists(Path.Combine(folder, file)); }

        public void DeleteFile(string file) { File.Delete(Path.Combine(folder, file)); }

        public Stream CreateFile(string file) { return File.Create(Path.Combine(folder, file)); }

        public Stream OpenFile(string file, FileMode mode) { return File.Open(Path.Combine(folder, file), mode); }

        /// <summary>
        /// Does nothing here, whereas in XNA disposing closes the container.
        /// </summary>
        public void Dispose() { }
    }
}
