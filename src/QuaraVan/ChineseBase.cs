/*
 * Parses one text-table row of three length-prefixed strings; TextID is the key that
 * ConfigManager's lookup searches by, with Num and Desc as the stored text.
 */
using System.IO;
using UnityEngine;
namespace QuaraVan
{
    public class ChineseBase : IDataBase<string>
    {
        public string TextID;
        public string Num;
        public string Desc;

        public string GetID()
        {
            return TextID;
        }

        // Binary读取字节流加载数据
        public bool ParseData(BinaryReader reader)
        {
            try
            {
                // Each string is a UInt16 byte count followed by that many bytes, in the order
                // TextID, Num, Desc.
                byte[] str1 = reader.ReadBytes(reader.ReadUInt16());
                TextID = TableManager.Bytes2String(str1);
                byte[] str2 = reader.ReadBytes(reader.ReadUInt16());
                Num = TableManager.Bytes2String(str2);
                byte[] str3 = reader.ReadBytes(reader.ReadUInt16());
                Desc = TableManager.Bytes2String(str3);
                
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
