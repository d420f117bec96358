/*
 * Platform service that returns the device's phone number, possibly empty.
 */
namespace RennoVik.App.Framework.Abstractions
{
    public interface IDeviceInfo
    {
        string GetPhoneNumber();
    }
}
