/*
 * Static helpers that read a whole file as bytes or text, or write bytes or text to a file,
 * creating or overwriting it. When the file to read does not exist, they return a default the
 * caller gives.
 */
using System.IO;

namespace SQLTree.Utilities
{
    public class FileIO
    {
        public static byte[] LoadBinaryFile(string path)
        {
            return LoadBinaryFile(path, null);
        }

        public static byte[] LoadBinaryFile(string path, byte[] @default)
        {
            FileInfo file = new FileInfo(path);
            if (file.Exists)
            {
                FileStream file_stream = file.OpenRead();
                // The buffer is sized from the length seen when the file was opened; the loop
                // below ends early if the stream runs out first.
                byte[] result = new byte[file.Length];
                int read = 0;
                int count;
                // A read may return fewer bytes than asked for, so it is repeated up to the end.
                while (read < result.Length && (count = file_stream.Read(result, read, result.Length - read)) > 0)
                {
                    read += count;
                }
                file_stream.Close();
                return result;
            }
            return @default;
        }

        public static string LoadTextFile(string path)
        {
            // A missing text file gives an empty string, while a missing binary file gives null.
            return LoadTextFile(path, "");
        }

        public static string LoadTextFile(string path, string @default)
        {
            FileInfo file = new FileInfo(path);
            if (file.Exists)
            {
                StreamReader sr = file.OpenText();
                string result = sr.ReadToEnd();
                sr.Close();
                return result;
            }
            return @default;
        }

        public static void WriteTextFile(string path, string text)
        {
            FileInfo file = new FileInfo(path);
            // CreateText and Create truncate an existing file, so its old contents are replaced,
            // not appended to.
            StreamWriter sw = file.CreateText();
            sw.Write(text);
            sw.Close();
        }

        public static void WriteBinaryFile(string path, byte[] data)
        {
            FileInfo file = new FileInfo(path);
            FileStream fs = file.Create();
            try
            {
                fs.Write(data, 0, data.Length);
            }
            finally
            {
                fs.Close();
            }
        }
    }
}
