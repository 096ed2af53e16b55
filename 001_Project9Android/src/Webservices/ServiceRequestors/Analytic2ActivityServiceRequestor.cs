using Project9Android.Util;
using Project9Entities.OperationalEntities;

namespace Project9Android.Webservices.ServiceRequestors
{
    /// <summary>
    /// Sends the user's engagements with wall posts to the server.
    /// </summary>
    public class Analytic2ActivityServiceRequestor
    {
        public void AddActivity2Person(Activity2PersonClientModel activity, string analyticType)
        {
            Utility.MainConnection.LetMeEngageWithActivityAsync(new string[] { activity.Id.ToString() }, analyticType, string.Empty);
        }
    }
}
