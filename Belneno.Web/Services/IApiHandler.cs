/*
 * HTTP helpers: GET reads deserialized to T, camel-case or case-insensitive, with flag-gated
 * variants; POST and PUT returning a typed result or a bool; a byte-array POST; a bool delete; and
 * the raw client.
 */
namespace Belneno.Web.Services;

public interface IApiHandler
{
	HttpClient GetClient();

	Task<T?> GetDataIgnoreCase<T>(string url);

	Task<T?> GetData<T>(string url, bool isCamelCase = true);

	Task<T?> GetDataIf<T>(bool condition, string url, bool isCamelCase = true);

	Task<T?> GetDataIgnoreCaseIf<T>(bool condition, string url);

	Task<U?> PostData<T, U>(string url, T body);

	Task<bool> PostData<T>(string url, T body);

	Task<byte[]?> PostToByteArray<T>(string url, T body);

	Task<U?> PutData<T, U>(string url, T body);

	Task<bool> PutData<T>(string url, T body);

	Task<bool> Delete(string url);
}
