/*
 * Wraps browser storage: session-storage items go through JS functions, and local-storage items go
 * through Blazored's ILocalStorageService. Local-storage keys and dictionary keys are lowercased,
 * so those lookups ignore case. The dictionary methods keep many string entries under one
 * local-storage key. Each write reads the whole dictionary, changes one entry and saves it back,
 * and deleting the last entry removes the key entirely.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Blazored.LocalStorage;
using Microsoft.JSInterop;
using Belneno.Web.Extensions;

namespace Belneno.Web.Utilities;

public class StorageHandler : IStorageHandler
{
    private readonly ILocalStorageService localStorage;
    private readonly IJSRuntime js;

    public StorageHandler(ILocalStorageService localStorage, IJSRuntime js)
    {
        this.localStorage = localStorage;
        this.js = js;
    }

    /// <summary>
    /// Session keys are passed through unchanged, unlike the keys used by the local-storage
    /// methods.
    /// </summary>
    public async Task UpsertSessionItem<T>(string storageKey, T newValue)
    {
        await js.InvokeVoidAsync("setSessionItem", storageKey, newValue);
    }
    
    public async Task DeleteSessionItem(string storageKey)
    {
        await js.InvokeVoidAsync("removeSessionItem", storageKey);
    }
    
    /// <summary>
    /// Session values are read as raw strings and deserialized with System.Text.Json; a missing
    /// item comes back as null and yields default(T).
    /// </summary>
    public async Task<T> GetSessionValue<T>(string storageKey)
    {
        var serializedString = await js.InvokeAsync<string>("getSessionItem", storageKey);
        if (serializedString is null)
            return default;

        var deserialized = JsonSerializer.Deserialize<T>(serializedString);

        return deserialized;
    }

    public async Task<T> GetValue<T>(string storageKey)
    {
        var lsKey = storageKey.ToLower();
        return await localStorage.GetItemAsync<T>(lsKey) ?? default;
    }

    public async Task<bool> ValueEquals<T>(string storageKey, T isEqualTo)
    {
        var lsKey = storageKey.ToLower();
        // A missing item gives null, and a null comparison is not true, so the result is false
        // instead of an exception.
        return (await localStorage.GetItemAsync<T>(lsKey))?.Equals(isEqualTo) == true;
    }

    /// <summary>
    /// Returns the value as read back after the write.
    /// </summary>
    public async Task<T> Upsert<T>(string storageKey, T newValue)
    {
        var lsKey = storageKey.ToLower();
        await localStorage.SetItemAsync(lsKey, newValue);

        return await GetValue<T>(lsKey);
    }

    public async Task DeleteItem(string storageKey)
    {
        await localStorage.RemoveItemAsync(storageKey.ToLower());
    }

    public async Task<string> GetValueDictionary(string storageKey, string dictKey)
    {
        var lsKey = storageKey.ToLower();
        var dKey = dictKey.ToLower();

        var dict = await localStorage.GetItemAsync<Dictionary<string, string>>(lsKey);

        // A missing dictionary and a missing key both yield string.Empty, never null.
        return dict?.GetValueOrDefault(dKey) ?? string.Empty;
    }

    public async Task<T> GetValueDictionary<T>(string storageKey, string dictKey)
    {
        var lsKey = storageKey.ToLower();
        var dKey = dictKey.ToLower();

        var dict = await localStorage.GetItemAsync<Dictionary<string, string>>(lsKey);
        // Entries are stored as strings and converted to T by the Deserialize extension; a missing
        // dictionary or entry gives default(T).
        if (dict is not null && dict.TryGetValue(dKey, out var value))
            return value.Deserialize<T>();

        return default;
    }

    public async Task<bool> ValueEqualsDictionary(string storageKey, string dictKey, string isEqualTo)
    {
        var lsKey = storageKey.ToLower();
        var dKey = dictKey.ToLower();

        var dict = await GetValueDictionary(lsKey, dKey);
        // Both sides are lowercased, so a stored "true" matches "True".
        return dict?.ToLower() == isEqualTo.ToLower();
    }

    public async Task<Dictionary<string, string>> UpsertDictionary(string storageKey, string dictKey, string value)
    {
        var lsKey = storageKey.ToLower();
        var dKey = dictKey.ToLower();
        // The value is lowercased too, so stored values lose their case; a null value stays null.
        var val = value?.ToLower();

        var dict = await GetValue<Dictionary<string, string>>(lsKey) ?? new();

        dict[dKey] = val;

        await localStorage.SetItemAsync(lsKey, dict);

        return await GetValue<Dictionary<string, string>>(lsKey);
    }

    public async Task DeleteDictionaryItem(string storageKey, string dictKey)
    {
        var lsKey = storageKey.ToLower();
        var dKey = dictKey.ToLower();

        var dict = await GetValue<Dictionary<string, string>>(lsKey) ?? new();
        dict.Remove(dKey);

        // Emptying the dictionary removes the whole key, so later reads find no dictionary at all.
        if (dict.Any())
            await Upsert(lsKey, dict);
        else
            await DeleteItem(lsKey);
    }
}
