/*
 * Holds a summary of one chat conversation as plain settable properties: the other party, the last
 * message with its sender and time, a message count, and the full message list.
 */
using System;
using System.Collections.Generic;
using Project9Entities.Entities;

namespace Project9Entities.OperationalEntities
{
    public class ChatThread
    {
        public Guid Id { get; set; }
        public string ChatWithPersonName { get; set; }
        public Guid ChatWithPersonId { get; set; }
        public string ChatThreadLastMessage { get; set; }
        /// <summary>
        /// Content type and both status values are raw integers with no range check.
        /// </summary>
        public int ChatThreadContentType { get; set; }
        public int ChatThreadMessageCount { get; set; }
        public int ChatThreadStatus { get; set; }
        public int ChatThreadFileStatus { get; set; }
        public Guid ChatThreadLastPersonId { get; set; }
        public string ChatThreadLastPersonName { get; set; }
        public DateTime LastMessageDateTime { get; set; }
        /// <summary>
        /// No initializer, so AllMessages stays null until a caller assigns a list.
        /// </summary>
        public List<Chat2Person> AllMessages { get; set; }
        public bool IsGroupMessage { get; set; }
    }
}
