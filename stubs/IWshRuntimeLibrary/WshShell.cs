// Stand-in for the Windows Script Host shell (a COM server these machines lack), compiled into the
// launcher. CreateShortcut gives an IWshShortcut whose Save writes a Windows shortcut (.lnk, the
// Shell Link format) and which reads TargetPath and WorkingDirectory back from an existing one.
using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
    public class WshShell
    {
        /// <summary>
        /// Every path, including one ending in .url, gives a WshShortcut in this stub, unlike the
        /// Windows Script Host, which returns a URL shortcut object for a .url path.
        /// </summary>
        public object CreateShortcut(string pathLink)
        {
            return new WshShortcut(pathLink);
        }
    }

    public class WshShortcut : IWshShortcut
    {
        private const int HasLinkTargetIDList = 0x1;
        private const int HasLinkInfo = 0x2;
        private const int HasWorkingDir = 0x10;
        private const int IsUnicode = 0x80;
        private static readonly byte[] LinkClsid = new Guid("00021401-0000-0000-C000-000000000046").ToByteArray();

        public string FullName { get; private set; }
        public string TargetPath { get; set; } = "";
        public string WorkingDirectory { get; set; } = "";

        public WshShortcut(string fullName)
        {
            this.FullName = Path.GetFullPath(fullName);
            if (File.Exists(this.FullName))
            {
                this.Load(File.ReadAllBytes(this.FullName));
            }
        }

        /// <summary>
        /// This stub stores only the target path and the working directory, while the Windows
        /// Script Host shortcut also saves its other properties, such as arguments and icon
        /// location.
        /// </summary>
        public void Save()
        {
            using (MemoryStream stream = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                // ShellLinkHeader
                writer.Write(0x4C);
                writer.Write(LinkClsid);
                writer.Write(HasLinkInfo | HasWorkingDir | IsUnicode);
                writer.Write(0x80);
                writer.Write(new byte[3 * 8 + 4 + 4]);
                writer.Write(1);
                writer.Write(new byte[2 + 2 + 4 + 4]);

                // LinkInfo with a VolumeID and the local base path of the target
                byte[] basePath = Encoding.Default.GetBytes(this.TargetPath + "\0");
                int volumeIdSize = 0x11;
                writer.Write(0x1C + volumeIdSize + basePath.Length + 1);
                writer.Write(0x1C);
                writer.Write(1);
                writer.Write(0x1C);
                writer.Write(0x1C + volumeIdSize);
                writer.Write(0);
                writer.Write(0x1C + volumeIdSize + basePath.Length);
                writer.Write(volumeIdSize);
                writer.Write(3);
                writer.Write(0);
                writer.Write(0x10);
                writer.Write((byte)0);
                writer.Write(basePath);
                writer.Write((byte)0);

                // StringData: WORKING_DIR
                writer.Write((ushort)this.WorkingDirectory.Length);
                writer.Write(Encoding.Unicode.GetBytes(this.WorkingDirectory));

                writer.Write(0);
                File.WriteAllBytes(this.FullName, stream.ToArray());
            }
        }

        private void Load(byte[] data)
        {
            int flags = BitConverter.ToInt32(data, 0x14);
            int offset = 0x4C;
            if ((flags & HasLinkTargetIDList) != 0)
            {
                offset += 2 + BitConverter.ToUInt16(data, offset);
            }
            if ((flags & HasLinkInfo) != 0)
            {
                int infoFlags = BitConverter.ToInt32(data, offset + 8);
                if ((infoFlags & 1) != 0)
                {
                    this.TargetPath = ReadAnsi(data, offset + BitConverter.ToInt32(data, offset + 16))
                        + ReadAnsi(data, offset + BitConverter.ToInt32(data, offset + 24));
                }
                offset += BitConverter.ToInt32(data, offset);
            }
            // StringData comes in the order name, relative path, working directory.
            int charSize = (flags & IsUnicode) != 0 ? 2 : 1;
            for (int bit = 0x4; bit <= HasWorkingDir; bit <<= 1)
            {
                if ((flags & bit) == 0)
                {
                    continue;
                }
                int count = BitConverter.ToUInt16(data, offset);
                string value = charSize == 2 ? Encoding.Unicode.GetString(data, offset + 2, count * 2) : Encoding.Default.GetString(data, offset + 2, count);
                offset += 2 + count * charSize;
                if (bit == HasWorkingDir)
                {
                    this.WorkingDirectory = value;
                }
            }
        }

        private static string ReadAnsi(byte[] data, int start)
        {
            int end = Array.IndexOf(data, (byte)0, start);
            return Encoding.Default.GetString(data, start, end - start);
        }
    }
}
