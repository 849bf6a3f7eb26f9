/*
 * Wraps the shared HttpClient for the services with GET, POST, PUT and DELETE calls. Request
 * bodies are always sent with the camel-case options. Answers pass through the private Read method
 * with one of two fixed option sets. Each method disposes its response before returning. The If
 * variants send nothing when their condition is false.
 */
using System.Net.Http.Json;
using System.Text.Json;
using Belneno.Web.Converters;

namespace Belneno.Web.Services;

/// <summary>
/// Reads and writes the API's JSON over the shared HttpClient. A failed status, an empty body or
/// a body that isn't the expected JSON gives null (false for the bool variants).
/// </summary>
public class ApiHandler : IApiHandler
{
	/// <summary>
	/// The web defaults give camel-case names and case-insensitive matching. Keeping the options
	/// static lets the serializer build its type metadata once for all calls.
	/// </summary>
	private static readonly JsonSerializerOptions camelCase = new(JsonSerializerDefaults.Web);

	/// <summary>
	/// For answers whose names are not camel case: names are lowered, and matched in any case.
	/// </summary>
	private static readonly JsonSerializerOptions otherCase = new()
	{
		PropertyNamingPolicy = new JsonLowercaseNamingPolicy(),
		PropertyNameCaseInsensitive = true
	};

	private readonly HttpClient http;

	public ApiHandler(HttpClient http)
	{
		this.http = http;
	}

	public HttpClient GetClient() => http;

	public Task<T?> GetDataIgnoreCase<T>(string url) => GetData<T>(url, false);

	public async Task<T?> GetData<T>(string url, bool isCamelCase = true)
	{
		using var response = await http.GetAsync(url);
		// The isCamelCase flag only chooses how the answer is read; a GET sends no body.
		return await Read<T>(response, isCamelCase ? camelCase : otherCase);
	}

	public async Task<T?> GetDataIf<T>(bool condition, string url, bool isCamelCase = true)
	{
		// A false condition sends no request and returns default: null for reference types, zero
		// for numbers.
		return condition ? await GetData<T>(url, isCamelCase) : default;
	}

	public async Task<T?> GetDataIgnoreCaseIf<T>(bool condition, string url)
	{
		return condition ? await GetDataIgnoreCase<T>(url) : default;
	}

	public async Task<U?> PostData<T, U>(string url, T body)
	{
		using var response = await http.PostAsJsonAsync(url, body, camelCase);
		return await Read<U>(response, camelCase);
	}

	public async Task<bool> PostData<T>(string url, T body)
	{
		using var response = await http.PostAsJsonAsync(url, body, camelCase);
		// Only the status counts here, and the body is never read.
		return response.IsSuccessStatusCode;
	}

	public async Task<byte[]?> PostToByteArray<T>(string url, T body)
	{
		using var response = await http.PostAsJsonAsync(url, body, camelCase);
		// A failed status gives null without reading the body. A success with no body gives a
		// zero-length array, not null.
		return response.IsSuccessStatusCode ? await response.Content.ReadAsByteArrayAsync() : null;
	}

	public async Task<U?> PutData<T, U>(string url, T body)
	{
		using var response = await http.PutAsJsonAsync(url, body, camelCase);
		return await Read<U>(response, camelCase);
	}

	public async Task<bool> PutData<T>(string url, T body)
	{
		using var response = await http.PutAsJsonAsync(url, body, camelCase);
		return response.IsSuccessStatusCode;
	}

	public async Task<bool> Delete(string url)
	{
		using var response = await http.DeleteAsync(url);
		return response.IsSuccessStatusCode;
	}

	private static async Task<T?> Read<T>(HttpResponseMessage response, JsonSerializerOptions options)
	{
		// The body of a failed status is discarded unread.
		if (!response.IsSuccessStatusCode)
		{
			return default;
		}

		var text = await response.Content.ReadAsStringAsync();
		// A successful answer with no content, such as 204, ends here as default.
		if (string.IsNullOrWhiteSpace(text))
		{
			return default;
		}

		try
		{
			// A body holding the JSON literal null also deserializes to default.
			return JsonSerializer.Deserialize<T>(text, options);
		}
		catch (JsonException)
		{
			return default;
		}
	}
}
