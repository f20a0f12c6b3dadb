/*
 * Wraps Unity logging and keeps a running text history of every message. It also stores the
 * player's cleared-mission list in PlayerPrefs under the key Mission, as integers separated by
 * pipes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using QuaraVan;

namespace QuaraVan
{
    internal sealed class GameLog
    {
        public static string LogString;
        public bool IsWin = false;
        public GameLog() { }
        public static void Log(System.Object message)
        {
            Debug.Log(message.ToString());
            // New messages are prepended, so LogString reads newest first.
            LogString = message.ToString() + "\n" + LogString;
        }
        public static void LogError(string log)
        {
            Debug.LogError(log);
            LogString = log + "\n" + LogString;
        }


        public static void SetMission(string Str)
        {
            // Appends to the stored string, so repeated calls add up entries. The list overload
            // below replaces the whole string instead.
            PlayerPrefs.SetString("Mission", GetMission() + Str + "|");
        }

        public static void SetMission(List<int> StrList)
        {
            string tempStr = string.Empty;
            foreach (int Mission in StrList)
            {
                tempStr += Mission + "|";
            }

            PlayerPrefs.SetString("Mission", tempStr);
        }

        public static void ClearSetMission()
        {
            // Clears the list only when its first parsed entry is below 9999. Lists in the
            // ID-times-ten form are left untouched.
            if (GetMission() != string.Empty && GetMissionList()[0] < 9999)
            {

                PlayerPrefs.SetString("Mission", string.Empty);
            }
        }

        //获取
        public static string GetMission()
        {
            return PlayerPrefs.GetString("Mission");
        }

        public static List<int> GetMissionList()
        {
            List<int> templist = new List<int>();
            string MissionData = GetMission();
            string[] Splist = MissionData.Split('|');
            for (int i = 0; i < Splist.Length; i++)
            {
                if (Splist[i] != string.Empty || Splist[i] != null)
                {
                    int temp = 0;
                    // Pieces that are not integers are skipped. For example, "10050|10062|" yields
                    // 10050 and 10062, and the empty piece after the last pipe is dropped.
                    if (int.TryParse(Splist[i], out temp))
                    templist.Add(temp);
                }
            }
            return templist;
        }
    }
}
