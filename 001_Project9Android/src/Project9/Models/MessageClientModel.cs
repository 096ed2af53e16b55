using System.Collections.Generic;
using Project9Entities.Entities;
using Project9Entities.OperationalEntities;

namespace Project9.Models
{
    /// <summary>
    /// A conversation: its activity and its messages.
    /// </summary>
    public class MessageClientModel
    {
        public Activity2PersonClientModel ActivityModel { get; set; }
        public List<Message> ClientMessages { get; set; }
        public bool ShowMessageThreads { get; set; }
    }
}
