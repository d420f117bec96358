/*
 * Sign in with Apple contract: IsAvailable tells whether it can run, and SignInAsync returns the
 * token, email and names.
 */
using System.Threading.Tasks;

namespace RennoVik.App.Framework.Services
{
    public interface IAppleSignInService
    {
        bool IsAvailable { get; }
        Task<AppleAccount> SignInAsync();
    }

    public class AppleAccount
    {
        public string Token { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
        public string LastName { get; set; }
    }
}
