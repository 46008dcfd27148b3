// Stand-in for EasyStorage's FileAction delegate (the Xbox 360 save-device library).
using System.IO;

namespace EasyStorage
{
    /// <summary>
    /// Reads or writes an open save file.
    /// </summary>
    public delegate void FileAction(Stream stream);
}
