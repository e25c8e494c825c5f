/*
 * Wraps the machine-scoped isolated storage store for this assembly. Files are read and written
 * whole as byte arrays by name, and single files or the entire store can be deleted. The store is
 * opened once in the constructor and shared by every method.
 */
using System.IO;
using System.IO.IsolatedStorage;
using System.Security.Permissions;

namespace Dalrotia.SoftwareUpdater.Core
{
    [IsolatedStorageFilePermission(SecurityAction.Demand, Unrestricted = true)]
    public class IsoStorage
    {
        private readonly IsolatedStorageFile _isolatedStorageFile;

        public IsoStorage()
        {
            // This is the machine store, so the data is shared by all users on the machine for
            // this assembly's identity.
            _isolatedStorageFile = IsolatedStorageFile.GetMachineStoreForAssembly();
        }

        public IsolatedStorageFile IsolatedStorageFile
        {
            get { return _isolatedStorageFile; }
        }

        public byte[] RetrieveDataFromIsolatedFile(string filename)
        {
            // FileMode.Open throws if the file is missing. The whole file goes into one buffer
            // sized by its length, so the length must fit in an int.
            IsolatedStorageFileStream inStream = new IsolatedStorageFileStream(filename, FileMode.Open, _isolatedStorageFile);
            byte[] readBuffer = new byte[inStream.Length];
            inStream.Read(readBuffer, 0, (int) inStream.Length);
            inStream.Close();
            return readBuffer;
        }

        public void StoreDataInIsolatedFile(string filename, byte[] buffer)
        {
            // FileMode.Create replaces any existing file of the same name.
            IsolatedStorageFileStream outStream = new IsolatedStorageFileStream(filename, FileMode.Create, _isolatedStorageFile);
            outStream.Write(buffer, 0, buffer.Length);
            outStream.Flush();
            outStream.Close();
        }

        public void DeleteFileFromStorage(string filename)
        {
            _isolatedStorageFile.DeleteFile(filename);
        }

        public void DeleteIsolatedStorage()
        {
            // Remove deletes the whole store and everything in it, not only the files written
            // through this class.
            _isolatedStorageFile.Remove();
        }
    }
}
