/*
 * Print ad information as an array of texts, each with an id, the text and a text type name.
 */
namespace Belneno.Shared.Models.Results;

public class PrintAdInformationResult
{
    public PrintAdInformationMediaText[] MediaTexts { get; set; }
}

public class PrintAdInformationMediaText
{
    public int Id { get; set; }
    public string Text { get; set; }
    public string TextTypeName { get; set; }
}
