/*
 * Badge type on Project9MasterBaseModel with a long PointsNeeded count and an ImageUrl string,
 * defaulting to 0 and null.
 */
using Project9Entities.Entities;

namespace Project9Entities.Masters
{
	public class RewardBadgeType : Project9MasterBaseModel
	{
		private long _PointsNeeded;

		public long PointsNeeded {
			get{ return _PointsNeeded; }
			set{ _PointsNeeded = value; }
		}

		private string _ImageUrl;

		public string ImageUrl {
			get{ return _ImageUrl; }
			set{ _ImageUrl = value; }
		}
	}
}
