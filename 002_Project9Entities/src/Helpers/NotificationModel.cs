namespace Project9Entities.Helpers
{
    using System;
    using Project9Entities.Entities;

    /// <summary> Entity for Notifaction Settings. </summary>
    public class NotificationModel: Project9BaseModel
    {
        #region Model Properties

        /// <summary> Gets or sets the Device Token. </summary>
        public String DeviceToken { get; set; }

        /// <summary> Gets or sets the Device type. </summary>
        public String DeviceType { get; set; }

        /// <summary> Gets or sets the Email Body. </summary>
        public String EmailBody { get; set; }

        /// <summary> Gets or sets the Email Subject. </summary>
        public String EmailSubject { get; set; }

        /// <summary> Gets or sets the Email To. </summary>
        public String EmailTo { get; set; }

        /// <summary> Gets or sets the Message From. </summary>
        public String MessageFrom { get; set; }

        /// <summary> Gets or sets the Message Text. </summary>
        public String MessageText { get; set; }

        /// <summary> Gets or sets the Message Token Id. </summary>
        public String MessageTokenId { get; set; }

        /// <summary> Gets or sets the Mobile Number. </summary>
        public String MobileNumber { get; set; }

        /// <summary> Gets or sets the Push Notification Content. </summary>
        public Object[] PushNotificationContent { get; set; }

        /// <summary> Gets or sets the Push Notification Description. </summary>
        public String PushNotificationDescription { get; set; }

        /// <summary> Gets or sets the Push Notification Handler Name. </summary>
        public String PushNotificationHandlerName { get; set; }

        /// <summary> Gets or sets the Push Notification Title. </summary>
        public String PushNotificationTitle { get; set; }

        /// <summary> Gets or sets the Windows Notification Image Url. </summary>
        public String WindowsNotificationImageUrl { get; set; }

        /// <summary> Gets or sets the Windows Mobile Notification Navigate. </summary>
        public String WindowsPhoneNotificationNavigatePath { get; set; }

        /// <summary> Gets or sets the Windows Push Notification Body. </summary>
        public String WindowsPushNotificationBody { get; set; }

        /// <summary> Gets or sets the target person id. </summary>
        public Guid TargetPersonId { get; set; }

        #endregion Model Properties
    }
}
