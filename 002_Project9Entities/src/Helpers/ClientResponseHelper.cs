namespace Project9Entities.Helpers
{
    using System.Collections.Generic;
    using Project9Entities.Entities;
    using Project9Entities.OperationalEntities;
    using Project9Web.Entities;

    /// <summary> What the server answers when a post or message is created or updated. </summary>
    public class ClientResponseHelper
    {
        public Activity2PersonClientModel Activity { get; set; }
        public List<Question> Questions { get; set; }
        public List<OptionModel> Options { get; set; }
        public Article Article { get; set; }
        public Message Message { get; set; }
    }
}
