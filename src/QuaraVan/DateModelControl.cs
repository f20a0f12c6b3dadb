/*
 * Nested value types for board data: a grid Point, a DateType that pairs piece power with side,
 * and a ChessDate that joins both for one cell.
 */
using UnityEngine;
namespace QuaraVan
{
    public class DateModelControl : Singleton<DateModelControl>
    {
        /// <summary>
        /// 设置棋子类型
        /// </summary>
        public struct DateType
        {
            public PowerType power;
            public TypePlay type;
        }
        public struct ChessDate
        {
            public Point point;
            public DateType datetype;
        }
        public struct Point
        {
            public int Point_x;
            public int Point_y;
        }
    }
}
