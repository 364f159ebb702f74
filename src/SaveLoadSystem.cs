/*
 * Stores and restores game progress as a single GameData object in a file named saves.lorrevex
 * under Application.persistentDataPath. Save builds GameData from the given LevelSystem and
 * overwrites the file. Load reads the file back through a binder that admits only a small set of
 * types, and returns null when there is no file.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public static class SaveLoadSystem
{

    public static void Save(LevelSystem levelSystem)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        string path = Application.persistentDataPath + "/saves.lorrevex";
        FileStream stream = new FileStream(path, FileMode.Create);

        GameData data = new GameData(levelSystem);

        formatter.Serialize(stream, data);
        stream.Close();
    }

    public static GameData Load()
    {
        string path = Application.persistentDataPath + "/saves.lorrevex";
        if (File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new SaveDataBinder();
            using FileStream stream = new FileStream(path, FileMode.Open);

            GameData data = formatter.Deserialize(stream) as GameData;
            stream.Close();
            return data;
        }
        else
        {
            Debug.LogError("Invalid file path: " + path + ". File may not exist.");
            // Callers such as Menu.Awake treat null as no saved progress.
            return null;
        }
    }

    // only the save data and its integer collections may be read from the file
    private sealed class SaveDataBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type != null && IsAllowed(type))
            {
                return type;
            }
            // Load does not catch this exception, so a file naming any other type makes Load throw
            // instead of returning data.
            throw new SerializationException("Unexpected type in save file: " + typeName);
        }

        private static bool IsAllowed(Type type)
        {
            // Arrays are judged by their element type, so int[] passes and object[] does not.
            if (type.IsArray)
                return IsAllowed(type.GetElementType());
            if (type == typeof(GameData) || type.IsPrimitive || type == typeof(string))
                return true;
            // Generic collections pass only when every type argument is int: Dictionary<int,int>
            // is admitted, while List<string> is refused.
            if (type.IsGenericType && type.Namespace == "System.Collections.Generic")
            {
                foreach (Type argument in type.GetGenericArguments())
                {
                    if (argument != typeof(int))
                        return false;
                }
                return true;
            }
            return false;
        }
    }

}
