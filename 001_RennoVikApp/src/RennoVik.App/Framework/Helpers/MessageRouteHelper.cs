/*
 * Maps a notification action type id to a Shell navigation route, so a tapped notification can
 * open the matching screen.
 */
namespace RennoVik.App.Framework.Helpers
{
    public class MessageRouteHelper
    {
        /// <summary>
        /// Routes starting with "///" are absolute and replace the current navigation stack. The
        /// others are relative pushes, and the tab routes name the tab to open in the tabroute
        /// query parameter. MY_UNITS and MY_UNITS_1 lead to the same page.
        /// </summary>
        public static string GetAction(int notificacionAccionTipoId)
        {
            switch (notificacionAccionTipoId)
            {
                case (int) NotificationActionId.HOME:
                    return "///userhome";
                case (int)NotificationActionId.PROFILE:                
                    return "///account";
                case (int)NotificationActionId.USEFULL_DATA:
                    return "///usefuldata";
                case (int)NotificationActionId.BRANCH_OFFICES:
                    return "usefuldatatab?tabroute=branchoffices";
                case (int)NotificationActionId.SERVICE_STATE:
                    return "usefuldatatab?tabroute=servicestate";
                case (int)NotificationActionId.PAYMENT_OPTIONS:
                    return "usefuldatatab?tabroute=paymentoptions";
                case (int)NotificationActionId.TERMS:
                    return "///terms";
                case (int)NotificationActionId.MY_UNITS:
                    return "///myunits";
                case (int)NotificationActionId.MY_UNITS_1:
                    return "///myunits";
                case (int)NotificationActionId.UNIT_BALANCE:
                    return "unittab?tabroute=debtbalance";
                case (int)NotificationActionId.UNIT_PAYMENTS:
                    return "unittab?tabroute=payments";
                case (int)NotificationActionId.UNIT_CONSUMPTIONS:
                    return "unittab?tabroute=consumptions";
                case (int)NotificationActionId.UNIT_CLAIMS:
                    return "unittab?tabroute=claims";
                case (int)NotificationActionId.CLAIMS:
                    return "claims";
                case (int)NotificationActionId.GENERATE_PUBLIC_CLAIMS:
                    return "generatepublicclaim";

                // Unknown ids return an empty string, which a caller can test for to skip
                // navigation.
                default:
                    return string.Empty;
            }
        }


    }

}
