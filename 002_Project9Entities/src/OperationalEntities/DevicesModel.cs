/*
 * Flat device record with an id, token and unique id, with the device type kept as a string.
 */
using System;

namespace Project9Entities.OperationalEntities
{
    public class DevicesModel
    {
        public Guid Id { get; set; }
        public string DeviceToken { get; set; }
        public string DeviceUniqueId { get; set; }
        public string DeviceType { get; set; }
    }
}
