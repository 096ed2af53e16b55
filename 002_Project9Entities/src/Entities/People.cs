/*
 * Full person record that extends PeopleClientModel with category ids, group id strings, login
 * fields, birth date and badges. It also holds provider ids, tokens and profile links for
 * Facebook, Google, LinkedIn and Twitter, a location array, device entries, and counters for
 * reviews, mail, schedules and chats. OrganizationId and IsAdmin tie the person to one
 * organization.
 */
using System;
using System.Collections.Generic;
using Project9Entities.Masters;
using Project9Entities.OperationalEntities;

namespace Project9Entities.Entities
{
    public class People : PeopleClientModel
    {
        public List<Guid> PeopleCategoryIds { get ; set; }

        public string AdminGroupIds { get; set; }
        public string MemberGroupIds { get; set; }
        public string AdminHierarchyGroupIds { get; set; }
        public string MemberHierarchyGroupIds { get; set; }
        public string ImageUrl { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// Non-nullable, so an unset birth date reads as DateTime.MinValue rather than null, while
        /// LastSeenDateTime below can be null.
        /// </summary>
        public DateTime DOB { get; set; }
        public List<Badge> MyBadges { get; set; }
        public string FacebookProviderId { get; set; }
        public string FacebookAccessToken { get; set; }
        public string FacebookAccessTokenSecret { get; set; }
        public string FacebookUrl { get; set; }
        public string GoogleProviderId { get; set; }
        public string GoogleAccessToken { get; set; }
        public string GoogleAccessTokenSecret { get; set; }
        public string GoogleUrl { get; set; }
        public string LinkedInProviderId { get; set; }
        public string LinkedInAccessToken { get; set; }
        public string LinkedInAccessTokenSecret { get; set; }
        public string LinkedInURL { get; set; }
        public string TwitterProviderId { get; set; }
        public string TwitterAccessToken { get; set; }
        public string TwitterAccessTokenSecret { get; set; }
        public string TwitterUrl { get; set; }
        public double[] Location { get; set; }
        /// <summary>
        /// Each entry is a DeviceData from ProfileRegistrationModel.cs, holding a device id, token,
        /// type and error counter.
        /// </summary>
        public List<DeviceData> DeviceDetails { get; set; }
        public DateTime? LastSeenDateTime { get; set; }
        public double OverallRating { get; set; }
        public long TotalReviews { get; set; }
        public long TotalUnreadMails { get; set; }
        public long TotalSchedules { get; set; }
        public long TotalUnreadChats { get; set; }

        /// <summary>
        /// A plain Guid, so an unset value is Guid.Empty rather than null.
        /// </summary>
        public Guid OrganizationId { get; set; }
        public bool IsAdmin { get; set; }
    }
}
