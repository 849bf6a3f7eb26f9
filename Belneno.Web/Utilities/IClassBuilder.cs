/*
 * Collects class values singly, conditionally or in batches, for GetClass to return.
 */
namespace Belneno.Web.Utilities;

public interface IClassBuilder
{
    void Append(string value);

    void AppendIf(bool condition, string value);

    void Append(IEnumerable<string> values);

    string GetClass();
}
