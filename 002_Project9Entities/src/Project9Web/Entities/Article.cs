/*
 * Article record on Project9BaseModel that links to an activity through the Guid ActivityId while
 * keeping its own long ArticleId, plus a DetailedData string, a long view count and a category
 * string.
 */
using System;
using Project9Entities.Entities;

namespace Project9Web.Entities
{
    public class Article : Project9BaseModel
    {
		long _ArticleId;

		public long ArticleId {
			get{ return _ArticleId; }
			set{ _ArticleId = value; }
		}

		Guid _ActivityId;

		public Guid ActivityId {
			get{ return _ActivityId; }
			set{ _ActivityId = value; }
		}

		string _DetailedData;

		public string DetailedData {
			get{ return _DetailedData; }
			set{ _DetailedData = value; }
		}

		long _TotalViewCount;

		public long TotalViewCount {
			get{ return _TotalViewCount; }
			set{ _TotalViewCount = value; }
		}

		string _Category;

		public string Category {
			get{ return _Category; }
			set{ _Category = value; }
		}

	}
}
