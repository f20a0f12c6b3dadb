/*
 * Parses one formation record from a binary table: a UInt16 ID followed by five strings, each read
 * as a UInt16 byte count and then that many bytes. The first four strings hold chess entries as
 * '|'-separated triples 'x,y,power'; each triple becomes a ChessDate appended to MyChessData,
 * tagged TypePlay.My for the first two strings and TypePlay.Other for the next two. The fifth
 * string is kept as namekey. ParseData returns false on a malformed triple or any read or
 * number-format exception, leaving whatever was parsed so far in place.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using QuaraVan;

namespace QuaraVan
{
    public class Act1Base : IDataBase<ushort>
    {
        public UInt16 ID;
        public List<DateModelControl.ChessDate> MyChessData = new List<DateModelControl.ChessDate>();
        public List<DateModelControl.ChessDate> OtherChessData = new List<DateModelControl.ChessDate>();
        public string PartMyData;
        public string PartMyData1;
        public string PartOtherData;
        public string PartOtherData1;
        public string namekey;

        public ushort GetID()
        {
            return ID;
        }

        // Binary读取字节流加载数据
        public bool ParseData(BinaryReader reader)
        {
            try
            {
                 byte i;
                byte j;
                ID = reader.ReadUInt16();
                byte[] tdata = reader.ReadBytes(reader.ReadUInt16());
                PartMyData = TableManager.Bytes2String(tdata);
                string[] arrKey = PartMyData.Split('|');
                // An empty string still splits into one empty piece, which has one part instead of
                // three, so an empty first section fails the whole record.
                for (i = 0; i < arrKey.Length; i++)
                {
                    string[] arrData = arrKey[i].Split(',');
                    // Every piece must split into exactly three comma parts; for example '3,4,2'
                    // gives x 3, y 4 and power 2, while '3,4' or a trailing '|' makes the record
                    // fail.
                    if (arrData.Length != 3)
                    {
                        Debug.Log(string.Format("FormationTable ID:{0} error", ID));
                        return false;
                    }
                    DateModelControl.ChessDate chessDat = default(DateModelControl.ChessDate);
                    // Convert.ToInt32 throws on non-numeric text, which the catch below turns into
                    // a false return.
                    chessDat.point.Point_x = Convert.ToInt32(arrData[0]);
                    chessDat.point.Point_y = Convert.ToInt32(arrData[1]);
                    chessDat.datetype.power = (PowerType)Convert.ToInt32(arrData[2]);
                    chessDat.datetype.type = TypePlay.My;
                    MyChessData.Add(chessDat);
                }
                byte[] tdata2 = reader.ReadBytes(reader.ReadUInt16());
                PartMyData1 = TableManager.Bytes2String(tdata2);
                string[] arrKey1 = PartMyData1.Split('|');
                // The second section is optional: under five characters, the shortest a triple
                // like '1,2,3' can be, it adds no entries instead of failing.
                if (PartMyData1.Length>=5)
                {
                    for (j = 0; j < arrKey1.Length; j++)
                    {
                        string[] arrData = arrKey1[j].Split(',');
                        if (arrData.Length != 3)
                        {
                            Debug.Log(string.Format("FormationTable ID:{0} error", ID));
                            return false;
                        }
                        DateModelControl.ChessDate chessDat = default(DateModelControl.ChessDate);
                        chessDat.point.Point_x = Convert.ToInt32(arrData[0]);
                        chessDat.point.Point_y = Convert.ToInt32(arrData[1]);
                        chessDat.datetype.power = (PowerType)Convert.ToInt32(arrData[2]);
                        chessDat.datetype.type = TypePlay.My;
                        MyChessData.Add(chessDat);
                    }
                }

                byte[] tdata3 = reader.ReadBytes(reader.ReadUInt16());
                PartOtherData = TableManager.Bytes2String(tdata3);
                string[] arrKey2 = PartOtherData.Split('|');
                for (i = 0; i < arrKey2.Length; i++)
                {
                    string[] arrData = arrKey2[i].Split(',');
                    if (arrData.Length != 3)
                    {
                        Debug.Log(string.Format("FormationTable ID:{0} error", ID));
                        return false;
                    }
                    DateModelControl.ChessDate chessDat = default(DateModelControl.ChessDate);
                    chessDat.point.Point_x = Convert.ToInt32(arrData[0]);
                    chessDat.point.Point_y = Convert.ToInt32(arrData[1]);
                    chessDat.datetype.power = (PowerType)Convert.ToInt32(arrData[2]);
                    // Entries from this section are tagged TypePlay.Other and are added to
                    // MyChessData alongside the My entries.
                    chessDat.datetype.type = TypePlay.Other;
                    MyChessData.Add(chessDat);
                }
                byte[] tdata4 = reader.ReadBytes(reader.ReadUInt16());
                PartOtherData1 = TableManager.Bytes2String(tdata4);
                string[] arrKey3 = PartOtherData1.Split('|');
                // Same optional rule as the second section: shorter than five characters means no
                // entries.
                if (PartOtherData1.Length >= 5)
                {
                    for (j = 0; j < arrKey3.Length; j++)
                    {
                        string[] arrData = arrKey3[j].Split(',');
                        if (arrData.Length != 3)
                        {
                            Debug.Log(string.Format("FormationTable ID:{0} error", ID));
                            return false;
                        }
                        DateModelControl.ChessDate chessDat = default(DateModelControl.ChessDate);
                        chessDat.point.Point_x = Convert.ToInt32(arrData[0]);
                        chessDat.point.Point_y = Convert.ToInt32(arrData[1]);
                        chessDat.datetype.power = (PowerType)Convert.ToInt32(arrData[2]);
                        chessDat.datetype.type = TypePlay.Other;
                        MyChessData.Add(chessDat);
                    }
                }
                byte[] tdata5 = reader.ReadBytes(reader.ReadUInt16());
                namekey = TableManager.Bytes2String(tdata5);
            }
            catch
            {
                // Any exception, such as the stream ending early, reports failure; fields and list
                // entries already set keep their values.
                return false;
            }
            return true;
        }
    }
}
