namespace Project9.Models
{
    /// <summary>
    /// A named place and its address.
    /// </summary>
    public class UserAdressModel
    {
        public string Name { get; set; }
        public string Address { get; set; }
    }
}
