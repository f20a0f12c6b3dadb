/*
 * Holds the 8×8 slot objects, indexed [x, y], filled by PlayinfoSpawner.
 */
using UnityEngine;
namespace QuaraVan
{
    public class PlayInfoData : Singleton<PlayInfoData>
    {
        /// <summary>
        /// 棋盘棋子对象数组
        /// </summary>
        public GameObject[,] mLastMapThird = new GameObject[8,8];
    }
}
