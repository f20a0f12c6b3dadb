/// <summary>
/// Keyed data record that exposes its ID and fills itself from a BinaryReader.
/// </summary>
public interface IDataBase<TKey>
{
    TKey GetID();

    bool ParseData(System.IO.BinaryReader reader);
}
