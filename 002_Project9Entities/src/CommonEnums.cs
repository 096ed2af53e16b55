/*
 * Nested enums shared across the entities, referenced as CommonEnums.ErrorCodes and so on; the
 * class itself holds no state.
 */
namespace Project9Entities
{
	public class CommonEnums
	{
		public CommonEnums ()
		{
		}

		public enum ErrorCodes
		{
			Success,
			NoDataFound,
			BadRequest,
			DeviceRegistrationFailed,
			InvalidAnswer,
			UserBlocked,
			InvalidUser,
			InvalidToken,
			Forbidden
		}

		/// <summary>
		/// Numbering starts at 1, as in Roles and DeviceInfo, so a default 0 value matches no named
		/// member.
		/// </summary>
		public enum ChatMessageStatus
		{
			Sent = 1,
			Reached = 2,
			Read = 3,
			Pending = 4,
			Pushed = 5,
			Failed = 6
		}

		public enum ChatContentType
		{
			NORMAL,
			TEXT,
			IMAGE,
			VIDEO,
			LOCATION,
			AUDIO
		}

		public enum ChatMessageFileStatus
		{
			None, Uploading, Downloading, Uploaded, Downloaded, Pending, Failed
		}

		public enum Roles
		{
			QUALITYHEAD = 1,
			USER = 2,
			CONTRACTOR = 3,
			EXECUTIVE = 4,
			QUALITYMANAGER = 5
		}

		public enum DeviceInfo
		{
			IOS = 1,
			WINDOWS = 2,
			ANDROID = 3,
			WINDOWSSTOREAPP = 4
		}
	}
}
