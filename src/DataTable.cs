using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using QuaraVan;

/// <summary>
/// One config table: records read back to back from the table's file, each keyed by its GetID.
/// </summary>
public class DataTable<TKey, T> where T : IDataBase<TKey>, new()
{
    private string mName;
    private Dictionary<TKey, T> mMapTable = new Dictionary<TKey, T>();

    public DataTable(string name)
    {
        mName = name;
    }

    public Dictionary<TKey, T> MapTable { get { return mMapTable; } }

    /// <summary>
    /// Reads the table from the local cache folder through a download.
    /// </summary>
    public IEnumerator CoroutineLoad()
    {
        return ResourcesManager.CoroutineLoad(Global.LOCAL_RES_URL + "Config/" + mName, www => Parse(www.bytes));
    }

    /// <summary>
    /// Reads the table from Resources at once.
    /// </summary>
    public void Load()
    {
        TextAsset asset = ResourcesManager.GetInstance().LoadTextAsset(ConfigManager.RootPathResourcesConfig + mName);
        Parse(asset == null ? new byte[0] : asset.bytes);
    }

    /// <summary>
    /// Gives null (the default) for a missing key.
    /// </summary>
    public T Find(TKey key)
    {
        T record;
        mMapTable.TryGetValue(key, out record);
        return record;
    }

    private void Parse(byte[] data)
    {
        BinaryReader reader = new BinaryReader(new MemoryStream(data));
        while (reader.BaseStream.Position < reader.BaseStream.Length)
        {
            T record = new T();
            if (!record.ParseData(reader))
            {
                GameLog.LogError("[TABLE]" + mName + " has a record that does not parse");
                return;
            }
            mMapTable[record.GetID()] = record;
        }
    }
}
