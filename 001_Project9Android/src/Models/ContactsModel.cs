namespace Project9Android.Models
{
    /// <summary>
    /// A phone contact sent to the server to sync contacts.
    /// </summary>
    public class ContactsModel
    {
        public string Name { get; set; }
        public string Number { get; set; }
    }
}
