namespace Project9Entities.Entities
{
    using System;

    /// <summary> This class contains the properties for the reward of a Person. </summary>
    public class Reward2Person : Project9BaseModel
    {
        #region Model Properties
            public Guid PersonId { get; set; }
            public Guid RewardId { get; set; }
            public String RewardName { get; set; }
            /// <summary>
            /// A long, the same type as ActionType.RewardPoints, so values pass between them
            /// without narrowing.
            /// </summary>
            public long RewardPoint { get; set; }
        #endregion Model Properties
    }
}
