/*
 * Generic request envelope that pairs a payload of any type with the sending device and an
 * optional user id, under the JSON names data, device and userId.
 */
using System;
using System.Text.Json.Serialization;

namespace RennoVik.Core.Entities
{
    [Serializable]
    public class OperationRequest<T>
    {
        public OperationRequest() { }

        [JsonPropertyName("data")]
        public T Data { get; set; }

        [JsonPropertyName("device")]
        public DeviceModel Device { get; set; }

        [JsonPropertyName("userId")]
        public int? UserId { get; set; }
    }
}
