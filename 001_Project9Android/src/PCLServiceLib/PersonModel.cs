/*
 * The address that GetAddressFromLatLng deserializes from the server's reply for a latitude and
 * longitude.
 */
namespace PCLServiceLib
{
    public class PersonModel
    {
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string PinCode { get; set; }
    }
}
