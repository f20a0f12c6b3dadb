/*
 * Parses one arena record from a binary table: an id byte, win and lose point bytes, then three
 * strings for scene, effect and background music, each read as a UInt16 byte count followed by
 * that many bytes.
 */
using System;
using System.IO;
using UnityEngine;
namespace QuaraVan
{
    public class ArenaBaseBase : IDataBase<byte>
    {
        public byte id;
        public byte arenaWinPoints;
        public byte arenaLosePoints;
        public  String arenaScene;
        public String arenaEffect;
        public String arenaBgm;
       
        public byte GetID()
        {
            return id;
        }

        // Binary读取字节流加载数据
        public bool ParseData(BinaryReader reader)
        {
            try
            {
                id = reader.ReadByte();
                arenaWinPoints = reader.ReadByte();
                arenaLosePoints = reader.ReadByte();
                byte[] str1 = reader.ReadBytes(reader.ReadUInt16());
                arenaScene = TableManager.Bytes2String(str1);
                byte[] str2 = reader.ReadBytes(reader.ReadUInt16());
                arenaEffect = TableManager.Bytes2String(str2);
                byte[] str3 = reader.ReadBytes(reader.ReadUInt16());
                arenaBgm = TableManager.Bytes2String(str3);
                
            }
            catch
            {
                // A short or broken stream ends here with false; fields read before the failure
                // keep their values.
                return false;
            }
            return true;
        }
    }
}
