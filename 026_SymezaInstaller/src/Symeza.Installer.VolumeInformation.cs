/*
 * Reads the label of the drive that holds a given path by calling the Win32 GetVolumeInformation
 * function on that path's root.
 */
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace Symeza.Installer
{
    public class VolumeInformation
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool GetVolumeInformation(
            string lpRootPathName, StringBuilder lpVolumeNameBuffer,
            [MarshalAs(UnmanagedType.U4)] int nVolumeNameSize,
            [MarshalAs(UnmanagedType.U4)] ref int lpVolumeSerialNumber,
            [MarshalAs(UnmanagedType.U4)] ref int lpMaximumComponentLength,
            [MarshalAs(UnmanagedType.U4)] ref int lpFileSystemFlags,
            StringBuilder lpFileSystemNameBuffer,
            [MarshalAs(UnmanagedType.U4)] int nFileSystemNameSize);

        public VolumeInformation()
        {
        }

        /// <summary>
        /// Directory.GetDirectoryRoot reduces the path to its drive root, such as "D:\" for a path
        /// on drive D, which is the form the API takes.
        /// </summary>
        public static string GetVolumeName(string path)
        {
            // Obtem o disco que possui o caminho informado
            path = Directory.GetDirectoryRoot(path);

            // Declara os stringbuilder para obter os dados
            StringBuilder volName = new StringBuilder(255);
            // Capacity 255 is passed as the buffer size for both the label and the file system
            // name.
            StringBuilder format = new StringBuilder(255);
            // The serial number, maximum component length and flags all land in this one variable,
            // and none of them is returned.
            int output = 0;

            // Chama o método que obtem as informações do volume
            VolumeInformation.GetVolumeInformation(path, volName, volName.Capacity,
                ref output, ref output, ref output, format, format.Capacity);

            return volName.ToString();
        }
    }
}
