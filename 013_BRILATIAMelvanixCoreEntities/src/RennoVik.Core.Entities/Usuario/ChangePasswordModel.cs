/*
 * Holds the current password, the new password and its repetition.
 */
namespace RennoVik.Core.Entities.Usuario
{
    public class ChangePasswordModel
    {
        public string Password { get; set; }

        public string NewPassword { get; set; }

        public string RepeatNewPassword { get; set; }
    }
}
