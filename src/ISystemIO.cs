/// <summary>
/// String key-value storage contract: check, read, write or delete one key, or clear everything.
/// </summary>
public interface ISystemIO {
    bool HasKey(string key);
    void DeleteKey(string key);
    void DeleteAll();
    void SetString(string key, string value);
    string GetString(string key);
}
