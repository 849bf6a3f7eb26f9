/*
 * Certificate kinds with explicit numeric values, ascending with gaps from Missing = 45. The
 * numbers, not the member order, identify each kind.
 */
namespace Belneno.Shared.LegacyModels.Enums
{
    public enum CertificateType
    {
        Missing = 45,
        MapspotsIntensity = 65,
        TsDagspressupplaga = 68,
        TsFackpressupplaga = 70,
        TsFackpressdistribution = 73,
        TsPopulärpressupplaga = 80,
        RsDistribution = 82,
        TsSnabbupplaga = 83,
    }
}
