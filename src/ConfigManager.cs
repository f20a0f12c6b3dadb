/*
 * Gives lazy single-instance access to text lookups: the static String helper goes through
 * GetInstance to GetResString, which searches TableManager's Chinese text table by key.
 */
using System;
using QuaraVan;

public class ConfigManager
{
    public const string RootPathResourcesConfig = "Cache/Config/";

    private static ConfigManager m_cInstance;

    /// <summary>
    /// Indexes 1 through 10 map to the Chinese numerals for those numbers, so the array holds
    /// eleven entries.
    /// </summary>
    public static string[] NumToChinese = new string[] { string.Empty, "一", "二", "三", "四", "五", "六", "七", "八", "九", "十" };

    public static ConfigManager GetInstance()
    {
        if (m_cInstance == null)
        {
            m_cInstance = new ConfigManager();
        }
        return m_cInstance;
    }

    /// <summary>
    /// 根据键值从文本表中查找
    /// </summary>
    public ChineseBase GetResString(string key)
    {
        return TableManager.GetInstance().GetChineseTable().Find(key);
    }

    public static ChineseBase String(string key)
    {
        return GetInstance().GetResString(key);
    }
}
