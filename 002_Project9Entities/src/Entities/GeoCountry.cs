namespace Project9Entities.Entities
{
    /// <summary> A country with its code and telephone code. </summary>
    public class GeoCountry
    {
        public string CountryName { get; set; }
        public string CountryCode { get; set; }
        public string TeleCode { get; set; }
    }
}
