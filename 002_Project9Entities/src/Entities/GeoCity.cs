namespace Project9Entities.Entities
{
    /// <summary> A city of a state; Location is [latitude, longitude]. </summary>
    public class GeoCity
    {
        public string CountryCode { get; set; }
        public string StateCode { get; set; }
        public string CityName { get; set; }
        public double[] Location { get; set; }
        public string F5 { get; set; }
    }
}
