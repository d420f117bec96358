/*
 * Returns the line-1 phone number that Android's TelephonyManager reports, which can be empty when
 * the SIM does not expose it.
 */
using Android.App;
using Android.Telephony;
using RennoVik.App.Framework.Abstractions;

namespace RennoVik.App.Droid.Implementations
{
    public class AndroidDeviceInfo : IDeviceInfo
    {
        public string GetPhoneNumber()
        {
            TelephonyManager mTelephonyMgr;
            mTelephonyMgr = (TelephonyManager)Application.Context.ApplicationContext.GetSystemService(Android.Content.Context.TelephonyService);
            return mTelephonyMgr.Line1Number;
        }
    }
}
