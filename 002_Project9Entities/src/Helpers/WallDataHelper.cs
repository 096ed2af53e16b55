namespace Project9Entities.Helpers     
{
    #region using Directives

    using System.Collections.Generic;
    using Project9Entities.Entities;
    using Project9Entities.Masters;
    using Project9Entities.OperationalEntities;
    using Project9Web.Entities;

    #endregion using Directives
    
    /// <summary>
    /// Bundle of wall data that a client syncs. Any list may be null when its part is not filled.
    /// </summary>
    public class WallDataHelper
    {  
        /// <summary> Gets or sets the Activity 2 Person. </summary>
        public List<Activity2PersonClientModel> Activity2Person { get; set; }
        /// <summary> Gets or sets the Levels Data. </summary>
        public List<Levels> LevelsData { get; set; }
        /// <summary> Gets or sets the Groups Data. </summary>
        public List<Groups> GroupsData { get; set; }
        /// <summary> Gets or sets the Peoples category. </summary>
        public List<PeopleCategory> PeopleCategory { get; set; }
        /// <summary>
        /// A string, not a DateTime, so its format is whatever the producer writes.
        /// </summary>
        public string LastSyncDateTime { get; set; }
        public List<Category> BlogCategories { get; set; }
        public List<Question> Questions { get; set; }
        public List<OptionModel> Options { get; set; }
        public List<Message> Messages { get; set; }
        public List<Analytic2Activity> Analytics { get; set; } 
        public List<Article> Articles { get; set; }
        public bool IsAdmin { get; set; }
        /// <summary>
        /// Nothing here ties it to the length of any list in this bundle.
        /// </summary>
        public long TotalResultsCount  { get; set; }
        public string CurrentPageDetails { get; set; }
        public List<AggAnalytic2Activity> AggAnalytic2Activity { get; set; }
    }
}
