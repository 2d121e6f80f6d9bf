using System;

namespace TalraLio.Audio.Container.Native
{
    /// <summary>
    /// Contains the STGC enumeration.
    /// </summary>
    [Flags]
    public enum STGC
    {
        /// <summary><para>No flags specified.</para></summary>
        STGC_DEFAULT = 0x000,

        /// <summary><para>Allows the commit operation to overwrite existing data.</para></summary>
        STGC_OVERWRITE = 0x001,

        /// <summary><para>If the storage has not been changed, the method will fail with STG_E_NOTCURRENT and the storage will not be committed.</para></summary>
        STGC_ONLYIFCURRENT = 0x002,

        /// <summary><para>Commits the changes to the disk cache only.</para></summary>
        STGC_DANGEROUSLYCOMMITMERELYTODISKCACHE = 0x004,

        /// <summary><para>Consolidates the storage after it is committed.</para></summary>
        STGC_CONSOLIDATE = 0x008,
    }

    /// <summary>
    /// Contains the STGM enumeration.
    /// </summary>
    [Flags]
    public enum STGM
    {
        /// <summary>
        /// Indicates that, in direct mode, each change to a storage or stream element is written as it occurs.
        /// </summary>
        STGM_DIRECT = 0x00000000,

        /// <summary>
        /// Indicates that, in transacted mode, changes are buffered and written only if an explicit commit operation is called.
        /// </summary>
        STGM_TRANSACTED = 0x00010000,

        /// <summary>
        /// Indicates that, in simple mode, a compound file is implemented as a single stream with limited functionality
        /// </summary>
        STGM_SIMPLE = 0x08000000,

        /// <summary>
        /// Indicates that the storage object is to be opened for read access.
        /// </summary>
        STGM_READ = 0x00000000,

        /// <summary>
        /// Indicates that the storage object is to be opened for write access.
        /// </summary>
        STGM_WRITE = 0x00000001,

        /// <summary>
        /// Indicates that an object is to be opened for both read and write access.
        /// </summary>
        STGM_READWRITE = 0x00000002,

        /// <summary>
        /// Indicates that subsequent openings of the object are not denied read or write access.
        /// </summary>
        STGM_SHARE_DENY_NONE = 0x00000040,

        /// <summary>
        /// Indicates that subsequent openings of the object are denied read access.
        /// </summary>
        STGM_SHARE_DENY_READ = 0x00000030,

        /// <summary>
        /// Indicates that subsequent openings of the object are denied write access.
        /// </summary>
        STGM_SHARE_DENY_WRITE = 0x00000020,

        /// <summary>
        /// Indicates that there is no sharing of the object.
        /// </summary>
        STGM_SHARE_EXCLUSIVE = 0x00000010,

        /// <summary>
        /// Opens a storage object with exclusive access. In transacted mode, this value applies only to the Commit operation for the root storage object.
        /// </summary>
        STGM_PRIORITY = 0x00040000,

        /// <summary>
        /// Indicates that the underlying object is destroyed when it is released for the final time.
        /// </summary>
        STGM_DELETEONRELEASE = 0x04000000,

        /// <summary>
        /// Indicates that buffers are not to use the system scratch buffer pool.
        /// </summary>
        STGM_NOSCRATCH = 0x00100000,

        /// <summary>
        /// Indicates that, in transacted mode, no snapshot copy of the object is made.
        /// </summary>
        STGM_NOSNAPSHOT = 0x00200000,

        /// <summary>
        /// Supports direct mode within a single-writer, multi-reader model.
        /// </summary>
        STGM_DIRECT_SWMR = 0x00400000,

        /// <summary>
        /// Creates the object. If an object with the given name already exists, its contents are overwritten with a new empty object.
        /// </summary>
        STGM_CREATE = 0x00001000,

        /// <summary>
        /// Indicates that the object currently exists in the file, but a new object will be created in the file that will receive all subsequent changes up until the next commit.
        /// </summary>
        STGM_CONVERT = 0x00020000,

        /// <summary>
        /// Causes creation to fail if an object with the given name already exists.
        /// </summary>
        STGM_FAILIFTHERE = 0x00000000,
    }

    /// <summary>
    /// Unlike STGC and STGM, this is not a Flags enum. Its values overlap as bits: STGTY_LOCKBYTES
    /// (3) equals STGTY_STORAGE | STGTY_STREAM (1 | 2). Test these values with equality, not
    /// HasFlag or bit masks. The numbers start at 1, so default(STGTY), which is 0, matches no
    /// named member. The numbers follow the Windows STGTY element types, so keep them unchanged if
    /// values are exchanged with native structured storage.
    /// </summary>
    public enum STGTY
    {
        STGTY_STORAGE = 1,                  // element is a storage object
        STGTY_STREAM = 2,                   // element is a stream object
        STGTY_LOCKBYTES = 3,                // element is an ILockBytes object
        STGTY_PROPERTY = 4,                 // element is an IPropertyStorage object
    }
}
