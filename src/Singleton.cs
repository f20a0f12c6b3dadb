/*
 * Creates one T with new T() on first GetInstance and returns that same object afterwards; each T
 * gets its own instance.
 */
using UnityEngine;
using QuaraVan;

//单件的一个好处是：避免引用丢失无法释放问题，缺点是程序退出时无法释放－_－还好影响不大
public class Singleton<T> where T:new()
{
    public static T GetInstance()
    {
        if (s_Instance == null)
        {
            s_Instance = new T();
        }
        return s_Instance;
    }
    private static T s_Instance = default(T);
}
