/*
 * Turns background, size and alignment enum values into class strings for card sections and table
 * heads.
 */
using Belneno.Web.Enums;

namespace Belneno.Web.Utilities;

public interface IClassProvider
{
    string CardBackground(Background background);

    string CardSize(Size size);

    string CardHeaderSize(Size size);

    string CardBodySize(Size size);

    string CardFooterSize(Size size);

    string TableHeadAlign(Align align);
}
