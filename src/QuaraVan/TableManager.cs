/*
 * Lazily created singleton that holds the three data tables, keyed by string, ushort and byte.
 * LoadAll loads them one after another through coroutines and calls its callback one second after
 * the last one. If LoadAll has not set a table yet, its getter builds and loads it synchronously
 * on first use.
 */
using System.Collections;
using System.Collections.Generic;

namespace QuaraVan
{
    public class TableManager
    {
        private DataTable<string, ChineseBase> mChineseTable;
        private DataTable<ushort, Act1Base> mAct1Table;
        private DataTable<byte, ArenaBaseBase> mArenaBaseTable;

        private static TableManager m_sInstance;

        private TableManager() { }

        /// <summary>
        /// Static shortcuts that go through the singleton's lazy getters.
        /// </summary>
        public static DataTable<string, ChineseBase> ChineseTable { get { return GetInstance().GetChineseTable(); } }
        public static DataTable<ushort, Act1Base> Act1Table { get { return GetInstance().GetAct1Table(); } }
        public static DataTable<byte, ArenaBaseBase> ArenaBaseTable { get { return GetInstance().GetArenaBaseTable(); } }

        public IEnumerator LoadAll(System.Action action)
        {
            mAct1Table = new DataTable<ushort, Act1Base>("Act1Table.bytes");
            // Each table finishes loading before the next one starts, because the wrapping
            // coroutine is awaited.
            yield return GameRoot.StartCoroutine(mAct1Table.CoroutineLoad());

            mChineseTable = new DataTable<string, ChineseBase>("ChineseTable.bytes");
            yield return GameRoot.StartCoroutine(mChineseTable.CoroutineLoad());

            mArenaBaseTable = new DataTable<byte, ArenaBaseBase>("ArenaBaseTable.bytes");
            yield return GameRoot.StartCoroutine(mArenaBaseTable.CoroutineLoad());

            SceneConfig config = Config.Scene;

            yield return new UnityEngine.WaitForSeconds(1.0f);

            if (action != null)
            {
                action();
            }
        }

        public static TableManager GetInstance()
        {
            if (m_sInstance == null)
            {
                m_sInstance = new TableManager();
            }
            return m_sInstance;
        }

        /**
         * 
         *  把二进制文件转换成字符串
         */
        public static string Bytes2String(byte[] bytes)
        {
            return System.Text.Encoding.UTF8.GetString(bytes);
        }

        /**
         * 
         *  销毁内存数据
         */
        public void DestroyTable<T>(ref T table)
        {
            // Only the caller's variable is reset to its default; other references to the same
            // table are untouched.
            table = default(T);
        }
        public DataTable<string, ChineseBase> GetChineseTable()
        {
            if (mChineseTable == null)
            {
                // The synchronous path uses the table name without the .bytes suffix that LoadAll
                // passes.
                mChineseTable = new DataTable<string, ChineseBase>("ChineseTable");
                mChineseTable.Load();
            }
            return mChineseTable;
        }

        public DataTable<ushort, Act1Base> GetAct1Table()
        {
            if (mAct1Table == null)
            {
                mAct1Table = new DataTable<ushort, Act1Base>("Act1Table");
                mAct1Table.Load();
            }
            return mAct1Table;
        }

        public DataTable<byte, ArenaBaseBase> GetArenaBaseTable()
        {
            if (mArenaBaseTable == null)
            {
                mArenaBaseTable = new DataTable<byte, ArenaBaseBase>("ArenaBaseTable");
                mArenaBaseTable.Load();
            }
            return mArenaBaseTable;
        }
    }
}
