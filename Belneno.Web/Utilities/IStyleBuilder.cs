/*
 * Collects style values singly, conditionally or in batches, for GetStyle to return.
 */
namespace Belneno.Web.Utilities;

public interface IStyleBuilder
{
    void Append(string value);

    void AppendIf(bool condition, string value);

    void Append(IEnumerable<string> values);

    string GetStyle();
}
