namespace Project9Entities.Helpers
{
    using Project9Entities.Entities;

    /// <summary>
    /// Carries a PeopleCategory together with its image as raw bytes in one object.
    /// </summary>
    public class PeopleCategoryHelperModel : Project9BaseModel
    {
        #region Model Properties

        /// <summary> Gets or sets the People Category Data. </summary>
        public PeopleCategory PeopleCategoryData { get; set; }

        /// <summary> Gets or sets the Image Binaries. </summary>
        public byte[] ImageBinaries { get; set; }

        #endregion Model Properties
    }
}
