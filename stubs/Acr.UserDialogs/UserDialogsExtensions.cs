// Stand-in for Acr.UserDialogs' AlertAsync(message, title, okText): recorded as the AlertConfig it stands for.
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public static class UserDialogsExtensions
    {
        public static Task AlertAsync(this IUserDialogs dialogs, string message, string title = null, string okText = null)
            => dialogs.AlertAsync(new AlertConfig { Message = message, Title = title, OkText = okText ?? "OK" });
    }
}
