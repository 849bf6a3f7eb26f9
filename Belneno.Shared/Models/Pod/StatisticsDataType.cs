namespace Belneno.Shared.Models.Pod;

/// <summary>
/// Implicit values from 0, so Total is the default value.
/// </summary>
public enum StatisticsDataType
{
    Total, //Total
    Weekly //Week
}
