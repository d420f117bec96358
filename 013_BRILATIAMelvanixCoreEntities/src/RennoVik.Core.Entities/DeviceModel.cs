/*
 * Device description whose combined platform-and-OS value is not stored but recomputed from
 * Platform and OperativeSystem on every read.
 */
using RennoVik.Core.Entities.Enums;
using RennoVik.Core.Entities.Mappers;

namespace RennoVik.Core.Entities
{
    /// <summary>
    /// Modelo que extiende la definición propia de 'DeviceInfo'
    /// </summary>
    public class DeviceModel
    {
        public PlatformEnum Platform { get; set; }
        public OperatingSystemEnum OperativeSystem { get; set; }
        public string Version { get; set; }
        /// <summary>
        /// Delegates to the mapper, so it changes only when the two inputs change.
        /// </summary>
        public PlatformOperatingSystemEnum PlatformOperatingSystem
            => PlatformOperatingSystemEnumMapper.Parse(Platform, OperativeSystem);
    }
}
