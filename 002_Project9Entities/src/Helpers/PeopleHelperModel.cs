namespace Project9Entities.Helpers
{
    using Project9Entities.Entities;
    /// <summary>
    /// Unlike the other helpers, it has no base class, so it holds only these two members.
    /// </summary>
    public class PeopleHelperModel
    {
        #region Model  properties

        /// <summary> Gets or sets the People. </summary>
        public ISCUser PeopleData { get; set; }

        /// <summary> Gets or sets the People Image Binaries. </summary>
        public byte[] ImageBinaries { get; set; }

        #endregion Model  properties
    }
}
