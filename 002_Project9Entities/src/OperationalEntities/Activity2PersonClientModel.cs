/*
 * Flat record that bundles an activity's details, a target person, analytic audit fields,
 * engagement counters and a set of free string slots on top of Project9BaseModel. Apart from the
 * three auto-properties at the end, every property is a plain get and set over a private field, so
 * no value is checked or derived here and whatever sets them must supply final values.
 */
using System;
using Project9Entities.Entities;

namespace Project9Entities.OperationalEntities
{
	public class Activity2PersonClientModel : Project9BaseModel
	{
		Guid _OrganizationId;

		public Guid OrganizationId {
			get{ return _OrganizationId; }
			set{ _OrganizationId = value; }
		}

		string _ActionType;

		public string ActionType {
			get{ return _ActionType; }
			set{ _ActionType = value; }
		}

		/// <summary>
		/// RelevantDataId and TargetPersonId are non-nullable Guids, so an unassigned reference
		/// still has a value rather than null.
		/// </summary>
		Guid _RelevantDataId;

		public Guid RelevantDataId {
			get{ return _RelevantDataId; }
			set{ _RelevantDataId = value; }
		}

		string _RelevantDataTitle;

		public string RelevantDataTitle {
			get{ return _RelevantDataTitle; }
			set{ _RelevantDataTitle = value; }
		}

		string _RelevantDataDescription;

		public string RelevantDataDescription {
			get{ return _RelevantDataDescription; }
			set{ _RelevantDataDescription = value; }
		}

		Guid _TargetPersonId;

		public Guid TargetPersonId {
			get{ return _TargetPersonId; }
			set{ _TargetPersonId = value; }
		}

		string _TargetPersonName;

		public string TargetPersonName {
			get{ return _TargetPersonName; }
			set{ _TargetPersonName = value; }
		}

		string _GroupInfo;

		public string GroupInfo {
			get{ return _GroupInfo; }
			set{ _GroupInfo = value; }
		}

		/// <summary>
		/// Level is held as a string here, not as a Guid.
		/// </summary>
		string _Level;

		public string Level {
			get{ return _Level; }
			set{ _Level = value; }
		}

		/// <summary>
		/// Non-nullable DateTime, so it reads as DateTime.MinValue until set, whereas FromDateTime
		/// and ToDateTime below can be null.
		/// </summary>
		DateTime _AnalyticUpdatedDateTime;

		public DateTime AnalyticUpdatedDateTime {
			get{ return _AnalyticUpdatedDateTime; }
			set{ _AnalyticUpdatedDateTime = value; }
		}

		Guid _AnalyticUpdatedByPersonId;
		public Guid AnalyticUpdatedByPersonId {
			get{ return _AnalyticUpdatedByPersonId; }
			set{ _AnalyticUpdatedByPersonId = value; }
		}

		string _AnalyticUpdatedByPersonName;

		public string AnalyticUpdatedByPersonName {
			get{ return _AnalyticUpdatedByPersonName; }
			set{ _AnalyticUpdatedByPersonName = value; }
		}

		string _Remarks;

		public string Remarks {
			get{ return _Remarks; }
			set{ _Remarks = value; }
		}

		string _Type;

		public string Type {
			get{ return _Type; }
			set{ _Type = value; }
		}

		string _URL;

		public string URL {
			get{ return _URL; }
			set{ _URL = value; }
		}

		string _ImageURL;

		public string ImageURL {
			get{ return _ImageURL; }
			set{ _ImageURL = value; }
		}

		/// <summary>
		/// Both bounds are nullable and independent; nothing here checks that FromDateTime precedes
		/// ToDateTime.
		/// </summary>
		DateTime? _FromDateTime;

		public DateTime? FromDateTime {
			get{ return _FromDateTime; }
			set{ _FromDateTime = value; }
		}

		DateTime? _ToDateTime;

		public DateTime? ToDateTime {
			get{ return _ToDateTime; }
			set{ _ToDateTime = value; }
		}

		/// <summary>
		/// The counters are long and start at 0; none is incremented or kept consistent with
		/// another, such as ActualReachCount against PotentialReachCount.
		/// </summary>
		long _LikesCount;

		public long LikesCount {
			get{ return _LikesCount; }
			set{ _LikesCount = value; }
		}

		long _CommentsCount;

		public long CommentsCount {
			get{ return _CommentsCount; }
			set{ _CommentsCount = value; }
		}

		long _SharesCount;

		public long SharesCount {
			get{ return _SharesCount; }
			set{ _SharesCount = value; }
		}

		long _VotesCount;

		public long VotesCount {
			get{ return _VotesCount; }
			set{ _VotesCount = value; }
		}

		long _PotentialReachCount;

		public long PotentialReachCount {
			get{ return _PotentialReachCount; }
			set{ _PotentialReachCount = value; }
		}

		long _ActualReachCount;

		public long ActualReachCount {
			get{ return _ActualReachCount; }
			set{ _ActualReachCount = value; }
		}

		long _ActualEngagedCount;

		public long ActualEngagedCount {
			get{ return _ActualEngagedCount; }
			set{ _ActualEngagedCount = value; }
		}

		long _RewardPoints;

		public long RewardPoints {
			get{ return _RewardPoints; }
			set{ _RewardPoints = value; }
		}

		/// <summary>
		/// F10 through F18 are untyped string slots; this class gives them no meaning and checks no
		/// format.
		/// </summary>
		string _F10;

		public string F10 {
			get{ return _F10; }
			set{ _F10 = value; }
		}

		string _F11;

		public string F11 {
			get{ return _F11; }
			set{ _F11 = value; }
		}

		string _F12;

		public string F12 {
			get{ return _F12; }
			set{ _F12 = value; }
		}

		string _F13;

		public string F13 {
			get{ return _F13; }
			set{ _F13 = value; }
		}

		string _F14;

		public string F14 {
			get{ return _F14; }
			set{ _F14 = value; }
		}

		string _F15;

		public string F15 {
			get{ return _F15; }
			set{ _F15 = value; }
		}

		string _F16;

		public string F16 {
			get{ return _F16; }
			set{ _F16 = value; }
		}

		string _F17;
		public string F17 {
			get{ return _F17; }
			set{ _F17 = value; }
		}

		string _F18;
		public string F18 {
			get{ return _F18; }
			set{ _F18 = value; }
		}

		/// <summary>
		/// Status is a free string, not one of the CommonEnums values.
		/// </summary>
		string _Status;

		public string Status {
			get{ return _Status; }
			set{ _Status = value; }
		}

		/// <summary>
		/// Both flags default to false when a record is created without setting them.
		/// </summary>
		bool _CanShare;

		public bool CanShare {
			get{ return _CanShare; }
			set{ _CanShare = value; }
		}

		bool _IsAnonymous;

		public bool IsAnonymous {
			get{ return _IsAnonymous; }
			set{ _IsAnonymous = value; }
		}

		string _CreatedByPersonName;

		public string CreatedByPersonName {
			get{ return _CreatedByPersonName; }
			set{ _CreatedByPersonName = value; }
		}

		string _UpdatedByPersonName;

		public string UpdatedByPersonName {
			get{ return _UpdatedByPersonName; }
			set{ _UpdatedByPersonName = value; }
		}

		/// <summary>
		/// The SQLite.Ignore attribute keeps this list out of the table mapping, so Options are not
		/// stored with the row and stay null after a load until filled separately.
		/// </summary>
		[SQLite.Ignore]
		public System.Collections.Generic.List<OptionModel> Options { get; set; }

		/// <summary>
		/// OptionType and the list size are ordinary mapped columns; SurveyQuestionsListSize is not
		/// derived from Options and can disagree with its count.
		/// </summary>
		public string OptionType { get; set; }

		public int SurveyQuestionsListSize { get; set; }
	}
}
