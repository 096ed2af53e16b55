namespace Project9Entities.Helpers
{
    #region using Directives

    using System;
    using System.Collections.Generic;
    using Project9Entities.Entities;
    using Project9Entities.OperationalEntities;

    #endregion

    /// <summary>
    /// Bundles a group with its image bytes, its People2Group links and a Guid-to-Guid map. A
    /// Dictionary allows one value per key, so each key maps to one Guid.
    /// </summary>
    public class GroupHelperModel : Project9BaseModel
    {
        #region Model Properties

        /// <summary> Gets or sets the Group Category Structure Data. </summary>
        public Groups StructureData { get; set; }

        /// <summary> Gets or sets the Image Binaries. </summary>
        public byte[] ImageBinaries { get; set; }


        /// <summary> Gets or sets the People 2 Group. </summary>
        public List<People2Group> People2Groups { get; set; }

        /// <summary> Gets or sets the People 2 People Category. </summary>
        public Dictionary<Guid, Guid> People2PeopleCategory { get; set; }
        #endregion Model Properties

    }
}
