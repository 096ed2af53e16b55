/*
 * Supplies the Android UI pieces for three screens: a paged article view, a menu list, and a
 * schedule list that mixes month headers with event rows. NewInstance stores each article as JSON
 * in the fragment's argument bundle, and OnCreateView turns it into an HTML page with a share
 * button and a back button. ContentFragmentAdapter serves a prebuilt list of those fragments to a
 * pager and takes each page title from the fragment's own arguments. The two BaseAdapter
 * subclasses inflate rows from their lists, and the schedule adapter routes row taps to an edit
 * screen or a details screen depending on who created the entry.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using PCLServiceLib;

using Project9Android.Util;
using Android.Content;
using Android.OS;
using Android.Graphics;
using Android.Views;
using Android.Widget;

using Android.Util;
using Android.App;
using Android.Net;
using Android.Telephony;
using Project9Entities.Entities;
using Project9Entities.OperationalEntities;

using Task = System.Threading.Tasks.Task;

namespace Project9Android.Adapters
{
	#region ContentFragment

	public class ContentFragment : Android.Support.V4.App.Fragment
	{

		#region Constructors

		/// <summary>
		/// Parameterless constructor used when Android recreates the fragment; the page content
		/// then comes from the Arguments bundle, not from constructor input.
		/// </summary>
		public ContentFragment()
		{
		}

		/// <summary>
		/// Also writes the static property, so every ContentFragment instance sees whichever model
		/// was passed last.
		/// </summary>
		public ContentFragment(Activity2PersonClientModel listdata)
		{
			Activity2PersonClientModelList = listdata;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Static, shared by all instances; SetPosition does not read it and uses the JSON in
		/// Arguments instead.
		/// </summary>
		public static Activity2PersonClientModel Activity2PersonClientModelList { get; set; }


		#endregion

		#region Methods

		/// <summary>
		/// Packs title, position and the serialized model into the Arguments bundle, which Android
		/// keeps across fragment recreation, so OnCreateView can rebuild the page from that bundle
		/// alone.
		/// </summary>
		public static Android.Support.V4.App.Fragment NewInstance(string title, int position, Activity2PersonClientModel listdata)
		{

			var bundle = new Android.OS.Bundle();
			bundle.PutString("title", title);
			bundle.PutInt("position", position);
			bundle.PutString("Activity2PersonClientModel", Newtonsoft.Json.JsonConvert.SerializeObject(listdata));
			Activity2PersonClientModelList = listdata;

			return new ContentFragment(listdata) { Arguments = bundle };
		}



		/// <summary>
		/// Inflates the layout and fills it through SetPosition; if inflation throws, the error is
		/// only logged and a null view is returned.
		/// </summary>
		public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
		{
			Android.Views.View view = null;
			try
			{
				view = inflater.Inflate(Resource.Layout.ContentItems, container, false);

				SetPosition(view);


			}
			catch (Exception ex)
			{

				Android.Util.Log.Error("YUVA KERATALU", ex.Message);
			}


			return view;
		}



		/// <summary>
		/// Reads the "title" argument set by NewInstance; ContentFragmentAdapter uses it as the
		/// pager tab title.
		/// </summary>
		public string GetTitle()
		{
			return Arguments.GetString("title");
		}

		void InitToolbar(View view)
		{

			var toolbar = view.FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
			toolbar.Title = GetTitle();
		}



		/// <summary>
		/// Deserializes the article from Arguments, builds an HTML page for the WebView, and wires
		/// the share and back buttons; any exception, including a null title or missing views, goes
		/// to ExceptionHandler.
		/// </summary>
		private void SetPosition(Android.Views.View view)
		{
			try
			{


				var articleJson = GetArticleData();

				var article = Newtonsoft.Json.JsonConvert.DeserializeObject<Activity2PersonClientModel>(articleJson);


				string imageurl = string.Empty;

				// An empty or null image path falls back to the default logo under the same CDN
				// base, so the img tag always has a source.
				if (string.IsNullOrEmpty(article.ImageURL))
				{
					imageurl = LibraryConstants.IMAGECDNPATH + "/Images/default-logo.png";
				}
				else
				{
					imageurl = LibraryConstants.IMAGECDNPATH + article.ImageURL;
				}

				string fontFace = string.Empty;

				// The title is treated as English when it starts with a Latin letter,
				// case-insensitive: "Hello world" picks Poppins, while a title starting with a
				// digit or a non-Latin character picks Mallanna.
				Match isEnglish = Regex.Match(article.RelevantDataTitle, @"(?i)^[a-z]+");

				if (isEnglish != null && isEnglish.Success)
				{
					fontFace = "file:///android_asset/font/Poppins-Light.ttf";
				}
				else
				{
					fontFace = "file:///android_asset/font/Mallanna.ttf";
				}


				// The image URL and title are HTML-encoded before insertion; F10 goes in
				// unencoded, so any markup it holds is rendered as part of the body.
				string message = " <div style = 'width : 100%; overflow-x : hidden;'> <img src='" + Android.Text.TextUtils.HtmlEncode(imageurl) + "' style = 'width : 100%; height: auto' /> <div style= 'padding: 5px; text-align: justify;'> <h2 style = 'font-family:" + fontFace + "'> " + Android.Text.TextUtils.HtmlEncode(article.RelevantDataTitle) + " </h2>  <p> " + article.F10 + "</p> </div></div>";
				var html = "<html> <body style = 'margin : 0px; width : 100%; overflow-x : hidden; font-family:" + fontFace + "'> " + message + " </body> </html>";


				// A null encoding argument leaves the charset to the MIME type string, which
				// declares UTF-8.
				view.FindViewById<Android.Webkit.WebView>(Resource.Id.webView_ContentFragment).LoadData(html, "text/html; charset=UTF-8", null);

				// The share text is built from the same message fragment: FromHtml drops the tags
				// and keeps the title and body text, trimmed.
				view.FindViewById<ImageView>(Resource.Id.imageView_ContentFragment_Share).Click += (sender, sen) =>
				 {
					 ShareContentInfo(sender, sen, Android.Text.Html.FromHtml(message).ToString().Trim());
				 };


				// Tints the share icon white so it shows on the layout's background.
				view.FindViewById<ImageView>(Resource.Id.imageView_ContentFragment_Share).SetColorFilter(Android.Graphics.Color.White);


				// Back closes the hosting activity, not just this fragment, so the whole pager
				// goes away.
				view.FindViewById<ImageView>(Resource.Id.back_ContentFragment).Click += (a, c) =>
				{
					Activity.Finish();
				};

			}
			catch (Exception ex)
			{
				Util.ExceptionHandler.Instance.HandleException(ex, Activity);

			}
		}

		/// <summary>
		/// Sends plain text through a system chooser; NewDocument asks for the target to open as a
		/// separate document task.
		/// </summary>
		void ShareContentInfo(object sender, EventArgs e, string shareText)
		{

			try
			{
				Android.Content.Intent sendIntent = new Intent();
				sendIntent.SetAction(Android.Content.Intent.ActionSend);
				sendIntent.SetType("text/plain");
				sendIntent.AddFlags(Android.Content.ActivityFlags.NewDocument);

				sendIntent.PutExtra(Android.Content.Intent.ExtraText, shareText);


				Activity.StartActivity(Android.Content.Intent.CreateChooser(sendIntent, "Spread world about this:"));
			}
			catch (Exception ex)
			{
				Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, Activity);
				Android.Util.Log.Error("YUVA KERATALU", ex.Message);

			}
		}

		/// <summary>
		/// Returns the JSON that NewInstance stored; SetPosition deserializes it into the page
		/// model.
		/// </summary>
		private string GetArticleData()
		{
			return Arguments.GetString("Activity2PersonClientModel");
		}
		private int GetPosition()
		{
			return Arguments.GetInt("position");
		}

		#endregion

		#region Nested ViewHolder

		/// <summary>
		/// Derives from Java.Lang.Object so an instance could be stored in a View's Tag.
		/// </summary>
		public class ViewHolder : Java.Lang.Object
		{
			public ImageView ImageViewItem { get; set; }
			public Android.Webkit.WebView WebViewData { get; set; }
		}
		#endregion


	}
	#endregion


	#region ContentFragmentAdapter  

	/// <summary>
	/// Pages are prebuilt; the adapter only indexes the supplied list, so Count, GetItem and titles
	/// all follow its order.
	/// </summary>
	public class ContentFragmentAdapter : Android.Support.V4.App.FragmentPagerAdapter
	{

		#region Constructors
		/// <summary>
		/// The model list is kept for callers; Count, GetItem and titles use only the fragments
		/// list.
		/// </summary>
		public ContentFragmentAdapter(Android.Support.V4.App.FragmentManager fm, List<Android.Support.V4.App.Fragment> fragments, List<Activity2PersonClientModel> listdata) : base(fm)
		{
			this.fragments = fragments;
			Activity2PersonClientModelList = listdata;
		}

		#endregion

		private List<Android.Support.V4.App.Fragment> fragments = new List<Android.Support.V4.App.Fragment>();


		#region Properties
		public List<Activity2PersonClientModel> Activity2PersonClientModelList { get; set; }


		#endregion

		#region Overrides


		public override int Count
		{
			get
			{
				return fragments.Count;
			}
		}


		/// <summary>
		/// An index outside the list throws ArgumentOutOfRangeException; the pager asks only for
		/// positions below Count.
		/// </summary>
		public override Android.Support.V4.App.Fragment GetItem(int position)
		{
			return fragments[position];
		}


		/// <summary>
		/// Casts each page to ContentFragment, so every entry in the list must be one or this
		/// throws InvalidCastException.
		/// </summary>
		public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
		{
			var title = ((ContentFragment)fragments[position]).GetTitle();
			return new Java.Lang.String(title);
		}
		#endregion
	}
	#endregion

	#region ContextMenuAdapter  

	/// <summary>
	/// Shows one row per MenuOptionModel with a title, a description and an icon.
	/// </summary>
	public class ContextMenuAdapter : BaseAdapter<Models.MenuOptionModel>
	{
		private BaseActivity context;

		#region Constructors

		public ContextMenuAdapter(BaseActivity context, List<Models.MenuOptionModel> bloodRequestList)
		{
			this.context = context;
			ListOfBloodRequests = bloodRequestList;
		}

		#endregion

		#region Properties

		public List<Models.MenuOptionModel> ListOfBloodRequests { get; set; }

		#endregion

		#region Overrides

		public override int Count
		{
			get
			{
				return ListOfBloodRequests.Count;
			}
		}

		public override Models.MenuOptionModel this[int position]
		{
			get
			{
				return ListOfBloodRequests[position];
			}
		}

		/// <summary>
		/// Returns the position boxed as a Java object rather than the model; use the indexer to
		/// get the item.
		/// </summary>
		public override Java.Lang.Object GetItem(int position)
		{
			return position;
		}

		public override long GetItemId(int position)
		{
			return position;
		}
		/// <summary>
		/// Inflates a fresh row on every call instead of reusing convertView; if binding fails, the
		/// error is reported and whatever view exists so far is returned.
		/// </summary>
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View view = convertView;
			try
			{
				var item = ListOfBloodRequests[position];

				view = context.LayoutInflater.Inflate(Resource.Layout.ContextMenuOptionItems, parent, false);

				TextView itemTitle = view.FindViewById<TextView>(Resource.Id.textView_ContextMenu_ItemTitle);
				TextView itemDescription = view.FindViewById<TextView>(Resource.Id.textView_ContextMenu_LongDescription);
				ImageView icon = view.FindViewById<ImageView>(Resource.Id.imageView_ConextMenu_Icon);

				Util.Utility.SetTypeFaceRobotoLight(context, itemTitle, string.Empty, TypefaceStyle.Bold);
				Util.Utility.SetTypeFaceRobotoLight(context, itemDescription, "", TypefaceStyle.Normal);

				itemTitle.Text = item.Name;
				itemDescription.Text = item.Description;
				icon.SetImageResource(item.ImagerResource);

			}
			catch (Exception ex)
			{
				Log.Debug("Error", ex.Message);
				Util.ExceptionHandler.Instance.HandleException(ex, context);
			}
			return view;
		}

		#endregion
	}

	#endregion


	#region CustomListScheduleDataAdapter  

	/// <summary>
	/// Binds schedule entries as either header rows (month labels) or event rows, chosen by each
	/// item's ItemType string.
	/// </summary>
	public class CustomListScheduleDataAdapter : BaseAdapter<Models.CustomScheduleModel>
	{
		private BaseActivity context;

		#region Constructors

		public CustomListScheduleDataAdapter(BaseActivity context, List<Models.CustomScheduleModel> chatThreads)
		{
			this.context = context;
			ListOfThreads = chatThreads;
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Must match the number of distinct values GetItemViewType returns (0 and 1), so the list
		/// passes back only recycled views whose Tag holds the matching holder type.
		/// </summary>
		public override int ViewTypeCount
		{
			get
			{
				return 2;
			}
		}

		public List<Models.CustomScheduleModel> ListOfThreads { get; set; }

		public override int Count
		{
			get
			{
				return ListOfThreads.Count;
			}
		}

		public override Models.CustomScheduleModel this[int position]
		{
			get
			{
				return ListOfThreads[position];
			}
		}


		/// <summary>
		/// Maps ItemType to a layout type: ListHeader gives 0 and ListItem gives 1; any other
		/// value, or a parse failure, leaves 0, so the row is drawn as a header.
		/// </summary>
		public override int GetItemViewType(int position)
		{

			int result = 0;
			try
			{
				var itemType = Utility.ParseEnum<ItemType>(GetItemAtPosition(position).ItemType);

				switch (itemType)
				{
					case ItemType.ListHeader:
						result = 0;
						break;
					case ItemType.ListItem:
						result = 1;
						break;
				}
			}
			catch (Exception ex)
			{
				Log.Error("YUVA KERATALU", ex.Message);
			}
			return result;
		}
		/// <summary>
		/// Reuses convertView when given; the holder stored in its Tag avoids repeated FindViewById
		/// calls, and every field is rebound each time because a recycled row still shows the
		/// previous item's values.
		/// </summary>
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View view = convertView;

			try
			{
				var item = ListOfThreads[position];

				var type = GetItemViewType(position);


				switch (type)
				{
					case 0:

						ViewHolder viewHolder = null;

						if (view == null)
						{
							viewHolder = new ViewHolder();

							view = context.LayoutInflater.Inflate(Resource.Layout.CustomScheduleHeaderAdapter, parent, false);

							viewHolder = new ViewHolder();

							viewHolder.SenderName = view.FindViewById(Resource.Id.textView_SenderName_ChatHistoryAdapter) as TextView;
							Utility.SetTypeFaceRobotoRegular(context, viewHolder.SenderName, TypefaceStyle.Normal);

							view.Tag = viewHolder;
						}
						else
						{
							viewHolder = (ViewHolder)view.Tag;
						}


						// The check is case-sensitive: "TODAY, MAY" gets the highlight colour,
						// "Today" does not; the text colour is set in both branches so a recycled
						// row loses any earlier highlight.
						if (!string.IsNullOrEmpty(item.MonthName) && item.MonthName.Contains("TODAY"))
						{
							viewHolder.SenderName.SetTextColor(Android.Graphics.Color.ParseColor("#D9195A"));
							viewHolder.SenderName.SetBackgroundColor(Android.Graphics.Color.ParseColor("#ffffff"));
						}
						else
						{
							viewHolder.SenderName.SetTextColor(Android.Graphics.Color.ParseColor("#555555"));
							viewHolder.SenderName.SetBackgroundColor(Android.Graphics.Color.ParseColor("#ffffff"));
						}

						viewHolder.SenderName.Text = item.MonthName;

						break;


					case 1:

						ScheduleViewHolder scheduleViewHolder = null;

						if (view == null)
						{
							scheduleViewHolder = new ScheduleViewHolder();

							view = context.LayoutInflater.Inflate(Resource.Layout.ScheduleItems, parent, false);


							scheduleViewHolder.EventName = view.FindViewById(Resource.Id.textView_EventName_ScheduleItems) as TextView;
							scheduleViewHolder.StructursName = view.FindViewById(Resource.Id.textView_StructursName_ScheduleItems) as TextView;
							scheduleViewHolder.CheckListItemsCount = view.FindViewById(Resource.Id.textView_CheckListCount) as TextView;
							scheduleViewHolder.ScheduleDateTime = view.FindViewById(Resource.Id.textView_ScheduleDateTime) as TextView;
							scheduleViewHolder.NoEventFound = view.FindViewById(Resource.Id.relative_NoEventFoundContainer) as LinearLayout;
							scheduleViewHolder.EventDateTime = view.FindViewById(Resource.Id.textView_ChckListCount) as TextView;
							scheduleViewHolder.Audit = view.FindViewById<TextView>(Resource.Id.textView_Audit_ScheduleItems);
							scheduleViewHolder.LinearOpenCheckList = view.FindViewById(Resource.Id.linear_ChecklistContainer) as LinearLayout;
							scheduleViewHolder.ImageItem = view.FindViewById(Resource.Id.imageView_statusImage) as ImageView;


							// Attached once, when the row is first inflated, so the captured
							// position may be stale after recycling; the handler reads the Tag,
							// which is refreshed on each bind below.
							scheduleViewHolder.LinearOpenCheckList.Click += (sender, sen) =>
							{
								int clickedPosition = scheduleViewHolder.LinearOpenCheckList.Tag == null ? position : Convert.ToInt32(scheduleViewHolder.LinearOpenCheckList.Tag.ToString());
								// Rows named "no event" in any letter case ignore taps.
								if (!ListOfThreads[clickedPosition].EventName.ToLower().Equals("no event"))
								{
									scheduleitemlist_click(sender, sen, context, clickedPosition);
								}
							};

							Utility.SetTypeFaceRobotoRegular(context, scheduleViewHolder.EventName, TypefaceStyle.Normal);
							Utility.SetTypeFaceRobotoRegular(context, scheduleViewHolder.CheckListItemsCount, TypefaceStyle.Normal);
							Utility.SetTypeFaceRobotoRegular(context, scheduleViewHolder.EventDateTime, TypefaceStyle.Normal);
							Utility.SetTypeFaceRobotoRegular(context, scheduleViewHolder.ScheduleDateTime, TypefaceStyle.Normal);
							Utility.SetTypeFaceRobotoRegular(context, scheduleViewHolder.StructursName, TypefaceStyle.Normal);
							view.Tag = scheduleViewHolder;
						}
						else
						{
							scheduleViewHolder = (ScheduleViewHolder)view.Tag;

						}


						// Refreshing the Tags here keeps the click handler pointing at the item
						// now shown in this recycled row.
						scheduleViewHolder.EventName.Tag = position;
						scheduleViewHolder.LinearOpenCheckList.Tag = position;

						scheduleViewHolder.ImageItem.Visibility = ViewStates.Gone;
						// The description line is hidden, not left blank, when there is no person
						// model or no description text.
						scheduleViewHolder.StructursName.Text = item.PersonClientModel != null && !string.IsNullOrEmpty(item.PersonClientModel.RelevantDataDescription) ? item.PersonClientModel.RelevantDataDescription : string.Empty;
						scheduleViewHolder.StructursName.Visibility = item.PersonClientModel != null && !string.IsNullOrEmpty(item.PersonClientModel.RelevantDataDescription) ? ViewStates.Visible : ViewStates.Gone;

						scheduleViewHolder.Audit.Visibility = string.IsNullOrEmpty(item.Audit) ? ViewStates.Gone : ViewStates.Visible;
						scheduleViewHolder.Audit.Text = string.IsNullOrEmpty(item.Audit) ? string.Empty : item.Audit;

						string color = string.Empty;
						string status = string.Empty;
						if (!item.EventName.ToLower().Equals("no event") && !string.IsNullOrEmpty(item.Status))
						{
							if (item.Status.ToLower() == ScheduleStatus.Completed.ToString().ToLower())
							{
								scheduleViewHolder.NoEventFound.Visibility = ViewStates.Visible;
							}
							else if (item.Status.ToLower() == ScheduleStatus.InProgress.ToString().ToLower())
							{
								scheduleViewHolder.NoEventFound.Visibility = ViewStates.Visible;
							}
							else if (item.Status.ToLower() != ScheduleStatus.Completed.ToString().ToLower() ||
							item.Status.ToLower() != ScheduleStatus.Closed.ToString().ToLower())
							{
								scheduleViewHolder.NoEventFound.Visibility = ViewStates.Visible;
							}
						}

						// "no event" rows always hide the status container, whatever their Status
						// holds.
						if (item.EventName.ToLower().Equals("no event"))
						{
							scheduleViewHolder.NoEventFound.Visibility = ViewStates.Gone;
						}


						if (item.PersonClientModel != null)
						{

							// Both dates are nullable, so diff is a nullable TimeSpan, and .Value
							// throws if either is null; the catch below handles that.
							var diff = item.PersonClientModel.ToDateTime - item.PersonClientModel.FromDateTime;
							string min = String.Empty;


							// Builds a short duration label from whole parts: 09:00 to 11:30 the
							// next day is 1 day 2 h 30 m, which becomes "1 day\n2h 30m". A zero or
							// negative span leaves it empty.
							if (diff.Value.Days > 0)
							{
								min = min + diff.Value.Days + (diff.Value.Days > 1 ? " days\n" : " day\n");
							}
							if (diff.Value.Hours > 0)
							{
								min = min + diff.Value.Hours + (diff.Value.Hours > 1 ? "h " : "h ");
							}
							if (diff.Value.Minutes > 0)
							{
								min = min + diff.Value.Minutes + (diff.Value.Minutes > 1 ? "m" : "m");
							}

							// Formats the start time in 12-hour form, e.g. 14:05 becomes "02:05
							// PM" under an English culture.
							scheduleViewHolder.ScheduleDateTime.Text = string.Format("{0:hh:mm tt}", item.PersonClientModel.FromDateTime);
							scheduleViewHolder.EventDateTime.Text = min;
						}
						else
						{
							scheduleViewHolder.ScheduleDateTime.Text = string.Empty;
							scheduleViewHolder.EventDateTime.Text = string.Empty;
						}


						// The placeholder "no event" keeps its text as-is; other names go through
						// ToCamelCase.
						scheduleViewHolder.EventName.Text = item.EventName.ToLower() == "no event" ? item.EventName : Project9Android.Util.Utility.ToCamelCase(item.EventName);

						break;
				}

			}
			catch (Exception ex)
			{
				Log.Debug("Error", ex.Message);
				Util.ExceptionHandler.Instance.HandleException(ex, context);
			}
			return view;
		}

		/// <summary>
		/// Opens the edit screen when the signed-in user created the entry (CreatedByPersonId
		/// matches the stored "UserUniqueId"); otherwise opens the read-only details screen. The
		/// two screens receive different JSON payloads under different extra keys.
		/// </summary>
		private void scheduleitemlist_click(object obj, EventArgs sen, BaseActivity context, int position)
		{
			try
			{
				var item = ListOfThreads[position];


				// A null PersonClientModel throws here and ends up in the exception handler
				// without opening anything.
				if (item.PersonClientModel.CreatedByPersonId.ToString() == Utility.GetUserPreference("UserUniqueId"))
				{

					Android.Content.Intent scheduleDetails = new Android.Content.Intent(this.context, typeof(Activities.AddNewScheduleActivity));
					scheduleDetails.PutExtra("EditActivitiData", Newtonsoft.Json.JsonConvert.SerializeObject(item.PersonClientModel));
					this.context.StartActivity(scheduleDetails);

				}
				else
				{
					Android.Content.Intent scheduleDetails = new Android.Content.Intent(this.context, typeof(Activities.ScheduleDetailsActivity));
					scheduleDetails.PutExtra("ScheduleData", Newtonsoft.Json.JsonConvert.SerializeObject(item));
					this.context.StartActivity(scheduleDetails);
				}
			}
			catch (Exception ex)
			{
				Log.Debug("Error", ex.Message);
				Util.ExceptionHandler.Instance.HandleException(ex, this.context);
			}
		}

		/// <summary>
		/// Returns the position boxed as a Java object; GetItemAtPosition or the indexer give the
		/// model.
		/// </summary>
		public override Java.Lang.Object GetItem(int position)
		{
			return position;
		}

		public override long GetItemId(int position)
		{
			return position;
		}
		public Project9Android.Models.CustomScheduleModel GetItemAtPosition(int position)
		{
			return ListOfThreads[position];
		}

		#endregion

		#region Events 
		/// <summary>
		/// Resolves the tapped row from the sender's Tag, falling back to postItem when no Tag is
		/// set, and shows a "no event" toast for rows without a ScheduleId or named "no event".
		/// </summary>
		private void OpenCheckList_Details(object sender, EventArgs e, Android.App.Activity activity, int postItem, string indexpathTag = "")
		{
			try
			{

				Utility.ShowProgressDialogWithOutHeader(context, "Loading...", "");

				LinearLayout linear = sender as LinearLayout;

				// The Tag holds the bound position, so it takes priority over postItem.
				int assignedNodePostion = linear.Tag == null ? postItem : Convert.ToInt32(linear.Tag);

				var item = ListOfThreads[assignedNodePostion];

				if (string.IsNullOrEmpty(item.ScheduleId) || item.EventName.ToLower().Equals("no event"))
				{

					Toast.MakeText(context, "no event", ToastLength.Short).Show();


					Utility.DismissProgressDialogWithOutHeader();

				}



			}
			catch (Exception ex)
			{
				Log.Error(" ", ex.Message);
				Util.ExceptionHandler.Instance.HandleException(ex, context);
			}
		}
		#endregion

		#region Nested ViewHolder

		/// <summary>
		/// Holder for header rows; only SenderName is filled by GetView.
		/// </summary>
		public class ViewHolder : Java.Lang.Object
		{
			public ImageView ImageItem { get; set; }
			public TextView SenderName { get; set; }
			public TextView Subject { get; set; }
			public TextView Message { get; set; }
			public TextView TextAsImage { get; set; }
			public TextView SendDateTime { get; set; }

		}

		/// <summary>
		/// Holder for event rows, kept in the row's Tag so recycled views skip the view lookups.
		/// </summary>
		public class ScheduleViewHolder : Java.Lang.Object
		{
			public View DividerView { get; set; }
			public ImageView ImageItem { get; set; }
			public TextView EventName { get; set; }
			public TextView EventDateTime { get; set; }
			public TextView StructursName { get; set; }
			public TextView CheckListItemsCount { get; set; }
			public TextView ScheduleDateTime { get; set; }
			public LinearLayout NoEventFound { get; set; }
			public LinearLayout LinearOpenCheckList { get; set; }
			public TextView Audit { get; set; }

		}
		#endregion
	}
	#endregion

}
