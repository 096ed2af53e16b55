/*
 * Binds MenuItem entries to FilterImageItem rows for a filter list, each row showing a title, an
 * optional icon and a total count. All colours come from the item itself: its text colour tints
 * the icon, title and count, and its indicator and background colour values paint the side
 * indicator and the image layout, so changing an item's colour fields and refreshing the list
 * restyles that row.
 */
namespace Project9Android.Adapters
{
	using System;
	using System.Collections.Generic;
	using Android.App;
	using Android.Content;
	using Android.Widget;
	using Android.Graphics;
	using Android.Views;
	using Android.Util;

	using Project9Android.Util;
	using Project9Android.Models;

	public class FilterDialogDataAdapter : BaseAdapter<global::Project9Android.Models.MenuItem>
	{
		/// <summary>
		/// Used for the font helper and exception reporting; the inflater itself comes from the
		/// parent's context.
		/// </summary>
		readonly Activity context;
		private string typeSpinner;
		private List<MenuItem> totalItemCountList;

		public FilterDialogDataAdapter(Activity activity, List<MenuItem> listOfItems,string type)
		{
			this.context = activity;
			this.SpinnerItemsList = listOfItems;
			this.typeSpinner = type;
		}

		public List<MenuItem> SpinnerItemsList { get; set; }

		public override int Count
		{
			get
			{
				return this.SpinnerItemsList.Count;
			}
		}

		public override MenuItem this[int position]
		{
			get
			{
				return this.SpinnerItemsList[position];
			}
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override Android.Views.View GetView(int position, Android.Views.View convertView, ViewGroup parent)
		{
			View view = null;
			try
			{
				BaseViewHolder holder = null;
				if (view == null)
				{
					holder = new BaseViewHolder();
					LayoutInflater layoutInflater = (LayoutInflater)parent.Context.GetSystemService(Context.LayoutInflaterService);
					view = layoutInflater.Inflate(Resource.Layout.FilterImageItem, parent, false);
					holder.MenuImageView = view.FindViewById(Resource.Id.item_image) as ImageView;
					holder.Title = view.FindViewById(Resource.Id.date_and_time) as TextView;
					var linearlayout = view.FindViewById(Resource.Id.dialog_linear_layout) as LinearLayout;
					holder.Indicator = view.FindViewById(Resource.Id.indicator);
					var linearlayoutIndicator = view.FindViewById(Resource.Id.indicator_linear_layout) as LinearLayout;
					holder.LinearBackgroundView = view.FindViewById<LinearLayout>(Resource.Id.image_linear_layout);
					holder.TotalCount = view.FindViewById<TextView>(Resource.Id.totalItemcount);
					Utility.SetTypeFaceRobotoLight(context, holder.Title, "", global::Android.Graphics.TypefaceStyle.Normal);
				
					view.Tag = holder;
				}
				else
				{
					holder = (BaseViewHolder)view.Tag;
				}

				var menuitem = this.SpinnerItemsList[position];
				holder.Title.Text = menuitem.Title;
				// ImageUrl is a drawable resource id; 0 means no icon, so the image view is hidden
				// and takes no space.
				if (menuitem.ImageUrl == 0)
				{
					holder.MenuImageView.Visibility = ViewStates.Gone;
				}
				else
				{
					holder.MenuImageView.SetColorFilter(Color.ParseColor("#000000"));
					holder.MenuImageView.Visibility = ViewStates.Visible;
				}

				// Applied on every bind, including rows with a hidden icon, so each row shows only
				// its own item's colours.
				holder.MenuImageView.SetColorFilter(menuitem.TextColor);
				holder.Title.SetTextColor(menuitem.TextColor);
				holder.Indicator.SetBackgroundColor(menuitem.SlideIndicator);
				holder.LinearBackgroundView.SetBackgroundColor(menuitem.SelectBackGroundIndicator);
				holder.TotalCount.SetTextColor(menuitem.TextColor);

				holder.MenuImageView.SetImageResource(menuitem.ImageUrl);

				// The integer count is shown as plain text, e.g. 7 becomes "7".
				holder.TotalCount.Text = menuitem.TotalCount.ToString();
			}
			catch (Exception ex)
			{
				// Errors are logged and reported, and the row is returned as far as it was built.
				Log.Error("FENLAREN BELSATOR", ex.Message);
				
				ExceptionHandler.Instance.HandleException(ex, this.context);
			}
		
			return view;
		}

		/// <summary>
		/// Holds the row's child views; derives from Java.Lang.Object so it can sit in View.Tag.
		/// </summary>
		private class BaseViewHolder : Java.Lang.Object
		{
			public Android.Widget.TextView Title { get; set;}
			public ImageView MenuImageView { get; set; }
			public LinearLayout LinearBackgroundView { get; set; }
			public TextView TotalCount{ get; set; }
			public View Indicator { get; set; }
		
        }
	}
}
