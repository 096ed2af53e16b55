/*
 * Binds a list of Activity2PersonClientModel entries to BlogItemLayout rows showing title,
 * HTML-stripped description, author, a "FAQS / " time label, reward points, comment count and two
 * downloaded images. GetView inflates a row once, keeps its child views in a BlogViewHolder stored
 * in the row's Tag, and rebinds from the item at that position on every call, so each field must
 * be set on every path or recycled rows show stale data. Tapping a row runs OpenBlogPost_Click,
 * which reads the row position from the layout's Tag and opens a video, gallery or blog screen
 * chosen by the item's F2 value.
 */
namespace Project9Android.Adapters
{
	using System;
	using System.Collections.Generic;
	using System.Text.RegularExpressions;

	using Android.App;
	using Android.Content;
	using Android.Graphics;
	using Android.OS;
	using Android.Runtime;
	using Android.Util;
	using Android.Views;
	using Android.Widget;

	using Newtonsoft.Json;

	using PCLServiceLib;

	using Project9Android.Activities;

	using Project9Android.Util;

	using Project9Entities;
	using Project9Entities.OperationalEntities;

	using Square.Picasso;

	public class FaqandDataAdapter : BaseAdapter<Activity2PersonClientModel>
	{
		private BaseActivity context;

		public FaqandDataAdapter(BaseActivity activity, List<Activity2PersonClientModel> wallItems)
		{
			this.context = activity;
			this.AdapterWallsList = wallItems;
		}

		/// <summary>
		/// Indexed directly by position in GetView and the click handler; after replacing or
		/// changing it, the adapter must be notified so rows rebind.
		/// </summary>
		public List<Activity2PersonClientModel> AdapterWallsList { get; set; }

		public override Activity2PersonClientModel this[int position]
		{
			get
			{
				return this.AdapterWallsList[position];
			}
		}

		public override int Count
		{
			get
			{
				return this.AdapterWallsList.Count;
			}
		}

		public Activity2PersonClientModel GetItemAtPosition(int position)
		{
			return this.AdapterWallsList[position];
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View view = convertView;
			try
			{
				var item = this.AdapterWallsList[position];
				BlogViewHolder holder1 = null;
			
				// Only a fresh row gets its holder, fonts and click handler; a recycled row takes
				// the holder already stored in its Tag.
				if (view == null)
				{
					holder1 = new BlogViewHolder();
					view = ((Android.App.Activity)this.context).LayoutInflater.Inflate(Resource.Layout.BlogItemLayout, parent, false);

					holder1.VideoPlayIcon = view.FindViewById<ImageView>(Resource.Id.VideoImageView);

					holder1.BlogImage = view.FindViewById<ImageView>(Resource.Id.blogImageView);

					holder1.AuthorName = view.FindViewById<TextView>(Resource.Id.authorNameTitle);
					holder1.BlogTitle = view.FindViewById<TextView>(Resource.Id.blogTitleTextView);
					holder1.BlogPostDate = view.FindViewById<TextView>(Resource.Id.authorPostedDateTitle);
					holder1.SPoints = view.FindViewById<TextView>(Resource.Id.S_PointsTitle);
					holder1.Comments = view.FindViewById<TextView>(Resource.Id.CommentsCount);
					holder1.Likes = view.FindViewById<TextView>(Resource.Id.LikesCount);
					holder1.LikeImageView = view.FindViewById<ImageView>(Resource.Id.LikeImageView);
					holder1.Description = view.FindViewById<TextView>(Resource.Id.descriptionTextView);
					holder1.ImgDownArrow = view.FindViewById<ImageView>(Resource.Id.imgDownArrow);
					holder1.AuthotImageItem = view.FindViewById<ImageView>(Resource.Id.AuthorItemImage);

					holder1.LinearBlogView = view.FindViewById<LinearLayout>(Resource.Id.flatLayout);

					holder1.ReadMore = view.FindViewById<TextView>(Resource.Id.readMore);
					
					// Runs only at inflation, so this tag keeps the position of the first item
					// shown in the row even after recycling.
					view.FindViewById<LinearLayout>(Resource.Id.likeLinear).Tag = view.FindViewById<LinearLayout>(Resource.Id.likeLinear).Tag == null ? position : Convert.ToInt32(view.FindViewById<LinearLayout>(Resource.Id.likeLinear).Tag.ToString());

					// Attached once per inflated row with that first position captured;
					// OpenBlogPost_Click prefers the layout Tag refreshed on each bind, so the
					// captured value is only a fallback.
					holder1.LinearBlogView.Click += (sender, send) => { this.OpenBlogPost_Click(sender, send, this.context, position); };

					
					holder1.ImaWallType = view.FindViewById<ImageView>(Resource.Id.blogTypeImageView);
									Utility.SetTypeFacePoppinsLight(context, holder1.AuthorName, TypefaceStyle.Normal);
					Utility.SetTypeFacePoppinsLight(context, holder1.BlogPostDate, TypefaceStyle.Normal);
					Utility.SetTypeFacePoppinsLight(context, view.FindViewById<TextView>(Resource.Id.S_PointsTitle), TypefaceStyle.Normal);
					Utility.SetTypeFaceRobotoLight(context, holder1.Comments, "",TypefaceStyle.Normal);
					Utility.SetTypeFaceRobotoLight(context, holder1.Likes, "",TypefaceStyle.Normal);
					Utility.SetTypeFaceRobotoLight(context, view.FindViewById<TextView>(Resource.Id.LikesTitle), "", TypefaceStyle.Normal);
					Utility.SetTypeFaceRobotoLight(context, view.FindViewById<TextView>(Resource.Id.CommentsCount), "",TypefaceStyle.Normal);
					Utility.SetTypeFaceRobotoLight(context, view.FindViewById<TextView>(Resource.Id.FavouritesTitle), "",TypefaceStyle.Normal);
					view.Tag = holder1;
				}
				else
				{
					holder1 = (BlogViewHolder)view.Tag;
				}

				// The title's script picks the typeface for title and description; this is set on
				// each bind because a recycled row may still carry the previous item's face.
				if (Utility.CheckIsTeluguOrEnglishText(item.RelevantDataTitle))
				{
					Utility.SetTypeFaceRobotoLight(context,holder1.BlogTitle, "", TypefaceStyle.Normal);
					Utility.SetTypeFaceRobotoLight(context,holder1.Description, "", TypefaceStyle.Normal);
				}
				else
				{
					Utility.SetTypeFaceMalana(context,holder1.BlogTitle, TypefaceStyle.Normal);
					Utility.SetTypeFaceMalana(context,holder1.Description, TypefaceStyle.Normal);
				}

				// Refreshed on each bind so a tap on a recycled row resolves to the item now
				// shown.
				holder1.LinearBlogView.Tag = position;
				holder1.BlogTitle.Text = item.RelevantDataTitle;
				// Strips HTML tags and &nbsp; into spaces. For example, "<p>Hi&nbsp;there</p>"
				// becomes " Hi there ", which is trimmed to "Hi there". A null description throws
				// and lands in the catch.
				string filteredText = Regex.Replace(item.RelevantDataDescription, "<[^>]+>|&nbsp;", " ");
				filteredText = filteredText.Trim();
				holder1.Description.Text = filteredText;
				holder1.AuthorName.Text = string.IsNullOrEmpty(item.CreatedByPersonName) ? "FENLAREN BELSATOR" : item.CreatedByPersonName;
				holder1.BlogPostDate.Text = "FAQS / "+ Utility.GetTimeString(item.CreatedDateTime);

				// Without an image URL or a network the image view is cleared, so a recycled row
				// does not show the previous item's picture.
				if (!string.IsNullOrEmpty(item.ImageURL) && Utility.ISNETWORKAVAILABLE)
				{
					context.BeginDownloadingImage(holder1.BlogImage, LibraryConstants.IMAGECDNPATH + item.ImageURL,
									 this.context, false, "H", null);
				}
				else
				{
					holder1.BlogImage.SetImageDrawable(null);
				}

				// For creator id 42 this gives IMAGECDNPATH +
				// "Images/ProfileImages/42_BigImage.jpg"; the fixed segment keeps the string
				// non-empty, so only the network flag picks the branch below.
				string profileUrl = LibraryConstants.IMAGECDNPATH + "Images/ProfileImages/" + item.CreatedByPersonId + "_BigImage.jpg";

				if (!string.IsNullOrEmpty(profileUrl) && Utility.ISNETWORKAVAILABLE)
				{
					this.context.BeginDownloadingImage(holder1.AuthotImageItem, profileUrl, this.context, false, "H", null);
				}
				else
				{
					holder1.AuthotImageItem.SetImageDrawable(null);
				}
				holder1.ImaWallType.SetImageResource(Resource.Drawable.flats);
				// F6 holds the count as text: "12" gives "12 comments", null or empty gives "0
				// comments".
				holder1.Comments.Text = string.IsNullOrEmpty(item.F6) ? "0 comments" : item.F6 + " comments";
				this.ApplyFavouriteAndLikesColor(view, item);
				holder1.AuthorName.Tag = item.CreatedByPersonId.ToString();
				holder1.SPoints.Text = item.RewardPoints.ToString() + " Points";
				holder1.ImgDownArrow.Tag = position;
			}
			catch (Exception ex)
			{
				// Binding errors are logged and reported; the row is still returned as far as it
				// was bound.
				Log.Error("FENLAREN BELSATOR", ex.Message);
			
				ExceptionHandler.Instance.HandleException(ex, this.context);
			}

			return view;
		}

		/// <summary>
		/// Returns the position boxed as a Java object, not the model; use the indexer or
		/// GetItemAtPosition for the item.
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
		/// Vibrates first, stops with a toast when offline, then chooses the screen from F2
		/// compared case-insensitively and passes data from F1.
		/// </summary>
		private void OpenBlogPost_Click(object sender, EventArgs e, Activity activity, int postItem)
		{
			try
			{
				Utility.VibrateMe(context);

				if (!Utility.ISNETWORKAVAILABLE)
				{
					Toast.MakeText(activity, "No internet connection. Please check network", ToastLength.Long).Show();
					return;
				}
				LinearLayout itemLayout = sender as LinearLayout;
				// The tag holds the position from the latest bind; the captured position is used
				// only when the tag is null.
				int pos = ((itemLayout.Tag == null) ? postItem : Convert.ToInt32(itemLayout.Tag));

				var item = this.AdapterWallsList[pos];

				Intent intent = null;
				if (!string.IsNullOrEmpty(item.F2) && item.F2.ToLower().Equals("video"))
				{
					intent = new Intent(this.context, typeof(VideoBlogActivity));
					intent.PutExtra("BLOGERURL", item.F1);
					intent.SetFlags(ActivityFlags.NewTask);
				}
				else if (!string.IsNullOrEmpty(item.F2) && item.F2.ToLower().Equals("gallery"))
				{
					intent = new Intent(this.context, typeof(GalleryActivity));
					intent.SetFlags(ActivityFlags.NewTask);
					List<string> imageUrls = new List<string>();
					// F1 holds URLs joined by "~::~": "a.jpg~::~b.jpg" becomes ["a.jpg","b.jpg"],
					// sent to GalleryActivity as a JSON array under "ProductDetails".
					var urls = Regex.Split(item.F1, "~::~");
					foreach (string url in urls)
					{
						imageUrls.Add(url);
					}
					intent.PutExtra("ProductDetails", JsonConvert.SerializeObject(imageUrls));
				}
				else
				{					
						// Any other or empty F2 opens BlogActivity with the FAQS category, the F1
						// URL and the whole item as JSON under BLOGERDATAINOFFLINE; this branch
						// sets no NewTask flag.
						intent = new Intent(this.context, typeof(BlogActivity));
					intent.PutExtra("BlogCategories", "FAQS");
						intent.PutExtra("BLOGERURL", item.F1);
					intent.PutExtra("BLOGERDATAINOFFLINE",JsonConvert.SerializeObject(item));
					
					
				}

				this.context.StartActivity(intent);
			}
			catch (Exception ex)
			{
				Log.Debug("Error", ex.Message);
			
				ExceptionHandler.Instance.HandleException(ex, this.context);
			}
		}

		/// <summary>
		/// Resets the favourites icon and title to the base background and black on each call so
		/// recycled rows lose old highlights, then applies the highlight colour when F9 equals
		/// "favourites" ignoring case. Non-favourite items get "0 likes" with a black like icon and
		/// count; for favourites the likes views keep whatever they showed before.
		/// </summary>
		void ApplyFavouriteAndLikesColor(View view, Activity2PersonClientModel act)
		{
			try
			{
				view.FindViewById<ImageView>(Resource.Id.FavouritesImageView).SetBackgroundResource(Resource.Drawable.rounded_corner_new);
				view.FindViewById<ImageView>(Resource.Id.FavouritesImageView).SetColorFilter(Color.ParseColor("#000000"));
				view.FindViewById<TextView>(Resource.Id.FavouritesTitle).SetTextColor(Color.ParseColor("#000000"));
				if (!string.IsNullOrEmpty(act.F9) && act.F9.ToLower().Equals("favourites"))
				{
					view.FindViewById<ImageView>(Resource.Id.FavouritesImageView).SetColorFilter(Color.ParseColor("#D9195A"));
					view.FindViewById<TextView>(Resource.Id.FavouritesTitle).SetTextColor(Color.ParseColor("#D9195A"));
				}
				else
				{
					view.FindViewById<TextView>(Resource.Id.LikesCount).Text = "0 likes";
					view.FindViewById<ImageView>(Resource.Id.LikeImageView).SetColorFilter(Color.ParseColor("#000000"));
					view.FindViewById<TextView>(Resource.Id.LikesCount).SetTextColor(Color.ParseColor("#000000"));
				}
			}
			catch (Exception ex)
			{
				Log.Debug("Error", ex.Message);
			
				ExceptionHandler.Instance.HandleException(ex, this.context);
			}
		}

		/// <summary>
		/// Derives from Java.Lang.Object because View.Tag only stores Java objects.
		/// </summary>
		private class BaseViewHolder : Java.Lang.Object
		{
			public ImageView ImgDownArrow { get; set; }
		}

		private class BlogViewHolder : BaseViewHolder
		{
			public TextView BlogTitle { get; set; }

			public TextView BlogPostDate { get; set; }

			public TextView PublishedBy { get; set; }

			public ImageView BlogImage { get; set; }

			public TextView AuthorName { get; set; }

			public LinearLayout LinearBlogView { get; set; }
			public ImageView AuthotImageItem { get; set; }

			public TextView SPoints
			{ get; set; }

			public TextView Comments
			{ get; set; }
			public TextView Likes { get; set; }
			public ImageView LikeImageView { get; set; }
			public TextView Description { get; set; }
			public ImageView VideoPlayIcon { get; set; }

			public TextView ReadMore { get; set; }
			public ImageView ImaWallType { get; set; }
		}
	}
}
