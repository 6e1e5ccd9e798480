/*
 * Writes and reads each kind of save data as a BinaryFormatter file under
 * Application.persistentDataPath, with one file per data kind and game slot. Each Save method
 * builds a data object from a live component and overwrites its file. Each Load method checks that
 * the file exists, deserializes through SaveDataBinder so that only listed save types are built,
 * and returns the object, or logs the missing path and returns null. The slot number newGame is
 * appended to the folder name, so slots 1 and 2 write to MapData1 and MapData2. Each Save and Load
 * pair builds its path the same way, and the two must be kept in step.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public static class SaveSystem
{
    /// <summary>
    /// File name shared by the map, seed and camera files; map files add a dot and the save name
    /// after it.
    /// </summary>
    public static string _mapPath = "000001";

    public static void SaveMap(Chunk chunk, string saveName, int newGame)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        // For example, slot 3 with saveName "a" writes persistentDataPath + "/MapData3/000001.a".
        // FileStream does not create folders, so MapData3 must already exist, and FileMode.Create
        // replaces any existing file.
        FileStream stream = new FileStream(Application.persistentDataPath + "/MapData" + newGame + "/" + _mapPath +"."+saveName, FileMode.Create);

        MapData data = new MapData(chunk);

        formatter.Serialize(stream, data);
        stream.Close();
    }

    public static MapData LoadMap(string saveName, int newGame)
    {
        string path = Application.persistentDataPath + "/MapData" + newGame + "/" + _mapPath +"."+saveName;
        // A missing file gives null rather than an exception, so callers must check the result
        // before reading its fields.
        if (File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            // The binder rejects any type outside SaveDataBinder's list, so Deserialize throws
            // SerializationException instead of building that type.
            formatter.Binder = new SaveDataBinder();
            using FileStream stream = new FileStream(path, FileMode.Open);

            // The as cast yields null if the file holds a different allowed type, such as
            // PlayerData.
            MapData data = formatter.Deserialize(stream) as MapData;
            stream.Close();

            return data;
        }
        else
        {
            Debug.Log("Save file not found" + path);
            return null;
        }
    }

    public static void SaveSeed(Generation generation, int newGame)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        // Seed files have no save-name suffix, so each slot has only one.
        FileStream stream = new FileStream(Application.persistentDataPath + "/SeedData" + newGame + "/" + _mapPath, FileMode.Create);

        // Seed data reuses MapData, built from a Generation instead of a Chunk.
        MapData data = new MapData(generation);

        formatter.Serialize(stream, data);
        stream.Close();
    }

    public static MapData LoadSeed(int newGame)
    {
        string path = Application.persistentDataPath + "/SeedData" + newGame + "/" + _mapPath;
        if (File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new SaveDataBinder();
            using FileStream stream = new FileStream(path, FileMode.Open);

            MapData data = formatter.Deserialize(stream) as MapData;
            stream.Close();

            return data;
        }
        else
        {
            Debug.Log("Save file not found" + path);
            return null;
        }
    }

    public static void SaveCameraStartPos(LoadManager loadManager, int newGame)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        FileStream stream = new FileStream(Application.persistentDataPath + "/CameraPosData" + newGame + "/" + _mapPath, FileMode.Create);

        // The camera start position is also stored as MapData, built from the LoadManager.
        MapData data = new MapData(loadManager);

        formatter.Serialize(stream, data);
        stream.Close();
    }

    public static MapData LoadCameraStartPos(int newGame)
    {
        string path = Application.persistentDataPath + "/CameraPosData" + newGame + "/" + _mapPath;
        if (File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new SaveDataBinder();
            using FileStream stream = new FileStream(path, FileMode.Open);

            MapData data = formatter.Deserialize(stream) as MapData;
            stream.Close();

            return data;
        }
        else
        {
            Debug.Log("Save file not found" + path);
            return null;
        }
    }

    public static void SavePlayer(PlayerMovement player, int newGame)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        // Player files use the fixed name data inside a Player folder for each slot.
        FileStream stream = new FileStream(Application.persistentDataPath + "/Player" + newGame + "/data", FileMode.Create);

        PlayerData data = new PlayerData(player);

        formatter.Serialize(stream, data);
        stream.Close();
    }

    public static PlayerData LoadPlayer(int newGame)
    {
        string path = Application.persistentDataPath + "/Player" + newGame + "/data";
        if (File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new SaveDataBinder();
            using FileStream stream = new FileStream(path, FileMode.Open);

            PlayerData data = formatter.Deserialize(stream) as PlayerData;
            stream.Close();

            return data;
        }
        else
        {
            Debug.Log("Save file not found" + path);
            return null;
        }
    }

    public static void SaveGameSelection(Load load, int newGame)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        // Game selection is saved per slot under GameSelection plus the slot number, in a file
        // named data.
        FileStream stream = new FileStream(Application.persistentDataPath + "/GameSelection" + newGame + "/data", FileMode.Create);

        GameSelectionData data = new GameSelectionData(load);

        formatter.Serialize(stream, data);
        stream.Close();
    }

    public static GameSelectionData LoadGameSelection(int newGame)
    {
        string path = Application.persistentDataPath + "/GameSelection" + newGame + "/data";
        if (File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new SaveDataBinder();
            using FileStream stream = new FileStream(path, FileMode.Open);

            GameSelectionData data = formatter.Deserialize(stream) as GameSelectionData;
            stream.Close();

            return data;
        }
        else
        {
            Debug.Log("Save file not found" + path);
            return null;
        }
    }

    public static void SaveSunData(SunMovement sunMovement, int newGame)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        FileStream stream = new FileStream(Application.persistentDataPath + "/Sun" + newGame + "/sundata", FileMode.Create);

        // SunData(SunMovement) fills only _timeCounter, so the light fields in this file stay 0.
        SunData data = new SunData(sunMovement);

        formatter.Serialize(stream, data);
        stream.Close();
    }

    public static SunData LoadSunData(int newGame)
    {
        string path = Application.persistentDataPath + "/Sun" + newGame + "/sundata";
        if (File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new SaveDataBinder();
            using FileStream stream = new FileStream(path, FileMode.Open);

            SunData data = formatter.Deserialize(stream) as SunData;
            stream.Close();

            return data;
        }
        else
        {
            Debug.Log("Save file not found" + path);
            return null;
        }
    }

    public static void SaveInventory(Inventory inventory, int newGame)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        FileStream stream = new FileStream(Application.persistentDataPath + "/Inventory" + newGame + "/hudData", FileMode.Create);

        InventoryData data = new InventoryData(inventory);

        formatter.Serialize(stream, data);
        stream.Close();
    }

    public static InventoryData LoadInventory(int newGame)
    {
        string path = Application.persistentDataPath + "/Inventory" + newGame + "/hudData";
        if (File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new SaveDataBinder();
            using FileStream stream = new FileStream(path, FileMode.Open);

            InventoryData data = formatter.Deserialize(stream) as InventoryData;
            stream.Close();

            return data;
        }
        else
        {
            Debug.Log("Save file not found" + path);
            return null;
        }
    }

    public static void SavePlayerLook(PlayerEditor playerEditor, int newGame)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        FileStream stream = new FileStream(Application.persistentDataPath + "/PlayerLook" + newGame + "/playerLookData", FileMode.Create);

        PlayerLookData data = new PlayerLookData(playerEditor);

        formatter.Serialize(stream, data);
        stream.Close();
    }

    public static PlayerLookData LoadPlayerLook(int newGame)
    {
        string path = Application.persistentDataPath + "/PlayerLook" + newGame + "/playerLookData";
        if (File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new SaveDataBinder();
            using FileStream stream = new FileStream(path, FileMode.Open);

            PlayerLookData data = formatter.Deserialize(stream) as PlayerLookData;
            stream.Close();

            return data;
        }
        else
        {
            Debug.Log("Save file not found" + path);
            return null;
        }
    }

    public static void SaveLight(SunLight sunLight, int newGame, bool stars)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        // stars is concatenated as True or False, so slot 2 keeps two files, /Light2/lightDataTrue
        // and /Light2/lightDataFalse, one for each SunLight mode. SunLight.Start checks for the
        // same name with _stars.ToString().
        FileStream stream = new FileStream(Application.persistentDataPath + "/Light" + newGame + "/lightData" + stars, FileMode.Create);

        // SunData(SunLight) fills only _torchLight and _sunLight.
        SunData data = new SunData(sunLight);

        formatter.Serialize(stream, data);
        stream.Close();
    }

    public static SunData LoadLight(int newGame, bool stars)
    {
        string path = Application.persistentDataPath + "/Light" + newGame + "/lightData" + stars;
        if (File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new SaveDataBinder();
            using FileStream stream = new FileStream(path, FileMode.Open);

            SunData data = formatter.Deserialize(stream) as SunData;
            stream.Close();

            return data;
        }
        else
        {
            Debug.Log("Save file not found" + path);
            return null;
        }
    }
}

// Binds only the save data classes and their lists, so a changed save file can make no other type.
class SaveDataBinder : SerializationBinder
{
    /// <summary>
    /// Lists of int, float and string are allowed alongside the six data classes. Any other type
    /// reached while loading, including one newly added to a save class, makes BindToType throw.
    /// </summary>
    static readonly Type[] _saveTypes = { typeof(MapData), typeof(PlayerData), typeof(GameSelectionData), typeof(SunData), typeof(InventoryData), typeof(PlayerLookData), typeof(List<int>), typeof(List<float>), typeof(List<string>) };

    public override Type BindToType(string assemblyName, string typeName)
    {
        // Names are compared by the text before their first comma, which drops the assembly
        // details. For a generic list that prefix still contains the element type, so List<int>
        // and List<float> stay distinct. The assemblyName argument is not used.
        Type type = Array.Find(_saveTypes, t => t.FullName.Split(',')[0] == typeName.Split(',')[0]);
        return type ?? throw new SerializationException("Not save data: " + typeName);
    }
}
