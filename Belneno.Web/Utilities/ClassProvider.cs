/*
 * Maps size, background and alignment enums to card and table class names by plain switch lookups;
 * the card header, body and footer names are built from the same size prefix.
 */
namespace Belneno.Web.Utilities
{
    public class ClassProvider : IClassProvider
    {
        public string CardSize(Enums.Size size) { return ToCardSize(size) ?? ""; }
        /// <summary>
        /// Sizes other than Small and Large give a null prefix, which concatenation treats as
        /// empty, so the result is just "-header"; the body and footer methods behave the same way.
        /// </summary>
        public string CardHeaderSize(Enums.Size size) { return ToCardSize(size) + "-header"; }
        public string CardBodySize(Enums.Size size) { return ToCardSize(size) + "-content"; }
        public string CardFooterSize(Enums.Size size) { return ToCardSize(size) + "-footer"; }
        private string? ToCardSize(Enums.Size size)
        {
            return size switch
            {
                Enums.Size.Small => "card--small",
                Enums.Size.Large => "card--large",
                _ => null
            };
        }

        public string CardBackground(Enums.Background background) { return BackgroundColor(background); }

        /// <summary>
        /// Backgrounds other than Light and Dark likewise give "card-" with nothing after it.
        /// </summary>
        private string BackgroundColor(Enums.Background color) { return "card-" + ToBackground(color); }
        private string? ToBackground(Enums.Background color)
        {
            return color switch 
            {
                Enums.Background.Light => "light",
                Enums.Background.Dark => "dark",
                _ => null
            };
        }

        /// <summary>
        /// Alignments other than the three listed return null.
        /// </summary>
        public string TableHeadAlign(Enums.Align align)
        {
            return align switch
            {
                Enums.Align.Left => "text-left",
                Enums.Align.Right => "text-right",
                Enums.Align.Center => "text-center",
                _ => null
            };
        }
    }
}
