namespace Belneno.Shared.Models.Items
{
    /// <summary>
    /// A requested year (Query) that lies outside the years with figures, Start to End.
    /// </summary>
    public class OutOfRangePeriod
    {
        public int Query { get; set; }
        public int Start { get; set; }
        public int End { get; set; }
    }
}
