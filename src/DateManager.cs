/*
 * Keeps one SaveType object as JSON in a fixed file under Application.persistentDataPath and reads
 * it back. SaveData empties the file, writes the new JSON, then loads it again through GetData, so
 * the caller gets the parsed result of what was written. If reading or parsing throws, GetData has
 * SaveManager clear the save data and returns null. The static instance is set only in Awake, so
 * getInstance returns null before that runs.
 */
using System.IO;
using LitJson;
using UnityEngine;


public class DateManager : MonoBehaviour
{
    private static DateManager instance;
    void Awake()
    {
        instance = this;
    }

    public static DateManager getInstance()
    {
        return instance;
    }
    public SaveType SaveData(SaveType type)
    {
        CreateFile(Application.persistentDataPath, "FileName.txt", type);
        return GetData();
    }

    public SaveType GetData()
    {
        try
        {
            return LoadFile(Application.persistentDataPath, "FileName.txt");
        }
        catch
        {
            SaveManager.getInstance().ClearSaveData();
            return null;
        }
    }
    private void CreateFile(string path, string name, SaveType type)
    {
        try
        {
            // Opening the file and setting its length to 0 drops any old content, so the later
            // AppendText writes onto an empty file; any failure in this step is ignored.
            FileStream file = File.Open(path + "//" + name, FileMode.OpenOrCreate, FileAccess.Write);
            file.Seek(0, SeekOrigin.Begin);
            file.SetLength(0);
            file.Close();
        }
        catch (System.Exception)
        {
        }

        StreamWriter sw;
        FileInfo fi = new FileInfo(path + "//" + name);
        if (!fi.Exists)
        {
            sw = fi.CreateText();
        }
        else
        {
            sw = fi.AppendText();
        }

        string json = JsonMapper.ToJson(type);

        sw.Write(json);
        sw.Close();
        sw.Dispose();
    }

    private SaveType LoadFile(string path, string name)
    {
        StreamReader sr = null;
        try
        {
            sr = File.OpenText(path + "//" + name);
        }
        catch (System.Exception)
        {
            // A file that can't be opened gives null here, without the save data clearing done in
            // GetData's catch.
            return null;
        }
        string json = sr.ReadToEnd();

        sr.Close();
        sr.Dispose();
        return JsonMapper.ToObject<SaveType>(json);
    }
    private void DeleteFile(string path, string name)
    {
        File.Delete(path + "//" + name);
    }
}
