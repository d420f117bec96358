/*
 * Describes a push-notification device registration. The three string fields are required by
 * annotation validation, and Tags starts as an empty list rather than null.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace BRILATIA.Framework.Azure.NotificationHub.Models
{
    public class DeviceInstallation
    {
        [Required]
        public string InstallationId { get; set; }

        [Required]
        public string Platform { get; set; }

        [Required]
        public string PushChannel { get; set; }

        public List<string> Tags { get; set; } = new List<string>();
    }
}
