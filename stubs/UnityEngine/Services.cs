/*
 * Stand-in for Unity's services: Time, Input, Debug, Application, Screen, PlayerPrefs, Resources,
 * ScreenCapture and AndroidJavaClass. Input is set by the host for each frame (the mouse's left
 * button and position, and keys pressed in that frame). PlayerPrefs keeps integers in
 * playerprefs.txt in the working folder. Resources finds only what the start registers.
 * ScreenCapture writes a blank PNG, since nothing is rendered. The Java plugin behind
 * AndroidJavaClass is not rebuilt: calls are logged and answer default values, and it never calls
 * back. There is no touch input, no float or string PlayerPrefs and no asset loading from disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android,
        IPhonePlayer,
    }

    public enum KeyCode
    {
        S = 115,
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static bool mouseHeld;

        public static Vector3 mousePosition { get; private set; }

        // For the host: the left button's state and the pointer's position from this frame on.
        public static void SetMouse(bool held, Vector3 position)
        {
            mouseHeld = held;
            mousePosition = position;
        }

        // For the host: the key is down during the next frame only.
        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && mouseHeld;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Application
    {
        // A desktop platform unless the host sets another.
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
    }

    public static class Screen
    {
        public static int width
        {
            get { return 720; }
        }

        public static int height
        {
            get { return 1280; }
        }
    }

    public static class PlayerPrefs
    {
        private const string path = "playerprefs.txt";
        private static Dictionary<string, int> values;

        private static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(path)
                        ? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
                        : new Dictionary<string, int>();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        private static void Save()
        {
            File.WriteAllLines(path, Values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // For the start: makes an object loadable under a resource name.
        public static void Add(string path, Object asset)
        {
            assets[path] = asset;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return assets.TryGetValue(path, out Object asset) && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        public static void UnloadUnusedAssets()
        {
        }
    }

    public static class ScreenCapture
    {
        // Writes a blank PNG of the screen's size; logs an error if the folder is missing.
        public static void CaptureScreenshot(string filename)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(filename));
            if (!Directory.Exists(folder))
            {
                Debug.LogError("Failed to store screen shot (" + filename + "): folder " + folder + " is missing");
                return;
            }
            byte[] header = new byte[13];
            WriteBigEndian(header, 0, (uint)Screen.width);
            WriteBigEndian(header, 4, (uint)Screen.height);
            header[8] = 8;
            header[9] = 2;
            MemoryStream pixels = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Optimal))
            {
                // Each row is a filter byte of 0 and black RGB pixels.
                zlib.Write(new byte[(1 + Screen.width * 3) * Screen.height]);
            }
            using (FileStream file = File.Create(filename))
            {
                file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
                WriteChunk(file, "IHDR", header);
                WriteChunk(file, "IDAT", pixels.ToArray());
                WriteChunk(file, "IEND", new byte[0]);
            }
        }

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] chunk = new byte[data.Length + 12];
            WriteBigEndian(chunk, 0, (uint)data.Length);
            System.Text.Encoding.ASCII.GetBytes(type).CopyTo(chunk, 4);
            data.CopyTo(chunk, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < chunk.Length - 4; i++)
            {
                crc ^= chunk[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            WriteBigEndian(chunk, chunk.Length - 4, ~crc);
            stream.Write(chunk);
        }

        private static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }
    }

    // The Java plugin is not rebuilt: each call is logged with its arguments and answers
    // default(T), so no ad is ready, there is no network and no app is installed.
    public class AndroidJavaClass : IDisposable
    {
        private readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log("AndroidJavaClass " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            CallStatic(methodName, args);
            return default(T);
        }

        public void Dispose()
        {
        }
    }
}
