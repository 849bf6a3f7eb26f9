/*
 * Declares async storage operations keyed by string: session get, upsert and delete; general get,
 * upsert, delete and equality check; and dictionaries stored under one key, whose entries are
 * read, compared, upserted and deleted by dictKey.
 */
namespace Belneno.Web.Utilities;

public interface IStorageHandler
{
    Task UpsertSessionItem<T>(string storageKey, T newValue);

    Task<T?> GetSessionValue<T>(string storageKey);

    Task DeleteSessionItem(string storageKey);

    Task<T?> GetValue<T>(string storageKey);

    Task<bool> ValueEquals<T>(string storageKey, T isEqualTo);

    Task<T> Upsert<T>(string storageKey, T newValue);

    Task DeleteItem(string storageKey);

    /// <summary>
    /// This overload returns the entry as a string, while the generic one below returns it as T.
    /// </summary>
    Task<string> GetValueDictionary(string storageKey, string dictKey);

    Task<T> GetValueDictionary<T>(string storageKey, string dictKey);

    Task<bool> ValueEqualsDictionary(string storageKey, string dictKey, string isEqualTo);

    Task<Dictionary<string, string>> UpsertDictionary(string storageKey, string dictKey, string value);

    Task DeleteDictionaryItem(string storageKey, string dictKey);
}
