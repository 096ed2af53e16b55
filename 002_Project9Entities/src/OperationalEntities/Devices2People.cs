/*
 * Links a device to a person, giving the device type both as a name string and as a DeviceInfo
 * value, plus its unique id and token.
 */
using Project9Entities.Entities;
using static Project9Entities.CommonEnums;

namespace Project9Entities.OperationalEntities
{
    public class Devices2People : Project9BaseModel
    {
        public string DeviceTypeName { get; set; }
        public DeviceInfo DeviceType { get; set; }
        public string DeviceUniqueId { get; set; }
        public string DeviceToken { get; set; }
    }
}
