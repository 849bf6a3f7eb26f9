/*
 * Filter section kinds, each with a Swedish heading in its Description attribute. Values are
 * implicit ordinals 0 to 12, so inserting or reordering members changes the number of every later
 * member.
 */
using System.ComponentModel;

namespace Belneno.Shared.Enums;

public enum BaseSideFilterSectionTypes
{
    [Description("Informationskälla")]
    Type,
    [Description("Plattform")]
    Platform,
    [Description("Kategori")]
    Category,
    [Description("Index")]
    Index,
    [Description("Geografi")]
    Region,
    [Description("Kön")]
    Gender,
    [Description("Ålder")]
    Age,
    [Description("Kön och Ålder")]
    GenderAge,
    [Description("Prenumererade")]
    Subscribed,
    [Description("Genrer")]
    Genres,
    [Description("Plats")]
    Location,
    [Description("Personer")]
    People,
    [Description("Rekommendationer")]
    Recommendations
}
