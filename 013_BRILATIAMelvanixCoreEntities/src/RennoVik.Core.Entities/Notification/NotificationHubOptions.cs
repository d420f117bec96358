using System.ComponentModel.DataAnnotations;

namespace RennoVik.Core.Entities.Notification
{
    /// <summary>
    /// The Required attributes take effect only when these options are validated.
    /// </summary>
    public class NotificationHubOptions
    {
        [Required]
        public string Name { get; set; }

        [Required]
        public string ConnectionString { get; set; }
    }
}
