/*
 * Reads and writes files: typed data as YAML through YamlDotNet, single strings as plain text, and
 * small file and directory helpers. The YAML load and save log their failures and carry on, with a
 * failed load returning default. The string helpers let open and write errors reach the caller.
 */
using System;
using System.IO;
using org.ElvoMex.Core;
using YamlDotNet.Serialization;

namespace org.ElvoMex.Tools.Internal {
    public static class DataSaver {
        public static T Load<T>(string path) {
            var deserializer = new Deserializer();
            try {
                using var reader = File.OpenText(path);
                return deserializer.Deserialize<T>(reader);
            }
            catch (Exception e) {
                // A failure returns default, which is null for reference types and zero values for
                // structs.
                Log.Error("Fail load: " + e.Message + "\n" + e.StackTrace);
            }

            return default;
        }
        
        public static string LoadString(string path) {
            using var reader = new StreamReader(path);
            try {
                // Only the first line is returned, and an empty file also gives null.
                return reader.ReadLine();
            }
            catch (Exception e) {
                Log.Error("Fail to read token:" + e.Message + "\n" + e.StackTrace);
            }

            return null;
        }

        public static void Save<T>(T data, string path) {
            var serializer = new Serializer();
            try {
                // Passing false truncates an existing file instead of appending to it.
                using (var writer = new StreamWriter(path, false)) {
                    serializer.Serialize(writer, data);
                }
                Log.Debug("Save complete to " + path + ":");
            }
            catch (Exception e) {
                Log.Error("Fail to save network adapters: " + e.Message + "\n" + e.StackTrace);
            }
        }
        
        public static void SaveString(string data, string path) {
            using var writer = new StreamWriter(path, false);
             writer.Write(data);
        }

        public static bool IsExists(string path) => File.Exists(path);

        public static string CombineEndPoint(string dataPath, string fileName) => Path.Combine(dataPath, fileName);

        public static void Remove(string path) {
            // A missing file is left as it is, with no error.
            if (File.Exists(path)) {
                File.Delete(path);
            }
        }

        public static bool IsExistsDirectory(string path) => Directory.Exists(path);
        public static void CreateDirectory(string path) => Directory.CreateDirectory(path);
    }
}
