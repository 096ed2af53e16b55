/*
 * Adapter that feeds a list of wall activity entries to an Android list view, built around the
 * list passed to its constructor and stored in AdapterWallsList. Count, the indexer and
 * GetItemAtPosition all read that list directly. GetItemViewType turns each entry's ActionType
 * into one of ten layout ids so that rows are only recycled between entries that share a layout.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Android.Media;
using Android.Support.V4.View;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using p = Project9Android.Resource.Drawable;
using Project9Android.Util;
using Project9Entities.OperationalEntities;
using AndroidActivity = Android.App.Activity;
using Activity = Project9Entities.OperationalEntities.Activity2PersonClientModel;
using Android.Runtime;

namespace Project9Android.Adapters
{
	public partial class HomeWallDataAdapter : BaseAdapter<Activity>
	{
		/// <summary>
		/// The caller's list is kept by reference, so later changes to it show up here; Count reads
		/// it, so it must not be null.
		/// </summary>
		public List<Activity> AdapterWallsList { get; set; }

		private readonly BaseActivity context;
		private readonly bool isFavourites;
		private View wallView;
		private ContextMenuAdapter socialadapter;
		private Timer playAudioTimer;
		private int progressCount;
		private ViewPager pager;
		private int lastPosition = -1;
		private MediaPlayer mediaPlayer = new MediaPlayer();

		public HomeWallDataAdapter(BaseActivity activity, List<Activity> wallItems, View view, ViewPager pager, bool isFav = false)
		{
			this.context = activity;
			this.AdapterWallsList = wallItems;
			this.isFavourites = isFav;
			this.wallView = view;
			this.pager = pager;

		}

		#region BaseMethods

		/// <summary>
		/// Android requires every id returned by GetItemViewType to be from 0 to this count minus
		/// one; the ids used are 0 to 9.
		/// </summary>
		public override int ViewTypeCount
		{
			get
			{
				// Badge, BlogPost-and-BenefitPost, Survey, ImageGallery, Schedule, Wurthday, Newsbreak, KG, NoData,video
				return 10;
			}
		}

		public override int Count
		{
			get { return this.AdapterWallsList.Count; }
		}

		/// <summary>
		/// An out-of-range position throws ArgumentOutOfRangeException from the List;
		/// GetItemViewType catches that case.
		/// </summary>
		public override Activity this[int position]
		{
			get { return this.AdapterWallsList[position]; }
		}

		public Activity GetItemAtPosition(int position)
		{
			return this.AdapterWallsList[position];
		}
		/// <summary>
		/// check by activity type of particular row and assign unique int for it, it uses to decides which row should be loaded
		/// </summary>
		/// <param name="position">Position of row</param>
		/// <returns>unique int to each type of row whcih can be used to load which row is to loaded</returns>
		public override int GetItemViewType(int position)
		{
			// 0 is the fallback: an ActionType with no matching case, or one that fails to parse,
			// gets the badge layout id.
			var viewtype = 0;
			try
			{
				int pos = position;
				switch (Utility.ParseEnum<ActivityType>(GetItemAtPosition(pos).ActionType))
				{

					case ActivityType.BadgeEarned:
						viewtype = 0;
						break;
					case ActivityType.BlogPost:
					case ActivityType.BenefitPost:
						viewtype = 1;
						break;
					case ActivityType.SurveyCreated:
						viewtype = 2;
						break;
					case ActivityType.ImageGallery:
						viewtype = 3;
						break;
					case ActivityType.ScheduleCreated:
					case ActivityType.ScheduleUpdated:
					case ActivityType.ScheduleCompleted:
					case ActivityType.ScheduleAssigned:
						viewtype = 4;
						break;
					case ActivityType.Born:
						viewtype = 5;
						break;
					case ActivityType.AnnouncementPublished:
						viewtype = 6;
						break;
					// Video takes id 9 while KnowledgeGameCreated takes 7, so the ids do not
					// follow case order; a new layout needs an unused id and a larger
					// ViewTypeCount.
					case ActivityType.Video:
						viewtype = 9;
						break;
					case ActivityType.KnowledgeGameCreated:
						viewtype = 7;
						break;
					case ActivityType.NODataFound:
						viewtype = 8;
						break;

				}

			}
			catch (Exception ex)
			{
				Log.Error("YUVA KERATALU", ex.Message);
				// After the exception is reported, the method still returns the fallback id
				// instead of throwing.
				ExceptionHandler.Instance.HandleException(ex,context);
			}
			return viewtype;
		}
		#endregion
	}
}
