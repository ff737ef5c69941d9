/*
 * Reports the mobile carrier's name, ISO country code and carrier code.
 */
using SwrveUnity.Helpers;

namespace SwrveUnity.Device
{
    public interface ICarrierInfo
    {
        string GetName();
        string GetIsoCountryCode();
        string GetCarrierCode();
    }
}
