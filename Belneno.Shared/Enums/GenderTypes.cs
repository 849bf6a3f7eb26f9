/*
 * Gender choices; Men is 0, so an unset field reads as Men, not Undefined.
 */
namespace Belneno.Shared.Enums
{
    public enum GenderTypes
    {
        Men,
        Women,
        Undefined
    }
}
