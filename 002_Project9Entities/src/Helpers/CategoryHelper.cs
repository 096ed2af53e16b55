namespace Project9Entities.Helpers
{
    using Project9Entities.Entities;

    /// <summary>
    /// Carries a Category together with its image as raw bytes in one object.
    /// </summary>
    public class CategoryHelper : Project9BaseModel
    {
        #region Model Properties

        /// <summary> Gets or sets the Category. </summary>
        public Category Category { get; set; }

        /// <summary> Gets or sets the Image Binaries. </summary>
        public byte[] ImageBinaries { get; set; }

        #endregion Model Properties
    }
}
