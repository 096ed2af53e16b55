/*
 * Fills a list with labelled rows from a list of strings, optionally adding an icon per row from a
 * parallel array of drawable resource ids. Each row is a fresh inflation of one layout with its
 * label in Roboto Light, and a non-empty type name switches every row to a text-only, left-aligned
 * label.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;

using Project9Android.Util;

namespace Project9Android.Adapters
{
	public class PhotoPickerAdapter : Android.Widget.BaseAdapter<string>
	{
		readonly Activity context;
		private List<string> itemsList;
		private int[] arrayOfImages;
		private string typeodDataPopulate;
		/// <summary>
		/// imageArray is indexed by row position whenever typeName is null or empty, so it must
		/// then be non-null and at least as long as listOfItems.
		/// </summary>
		public PhotoPickerAdapter(Activity activity, List<string> listOfItems, int[] imageArray = null,string typeName = null)
		{

			this.context = activity;
			itemsList = listOfItems;
            arrayOfImages = imageArray;
            typeodDataPopulate = typeName;
		}

		public override int Count
		{
			get { return itemsList.Count; }
		}

		public override string this[int position]
		{
			get { return itemsList[position]; }
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override View GetView(int position, Android.Views.View convertView, ViewGroup parent)
		{
			View itemView = null;
			try
			{

				//Disabling convertView.
                                LayoutInflater inflater = (LayoutInflater)parent.Context.GetSystemService(Context.LayoutInflaterService);
                                // convertView is ignored, so every call inflates a new row.
                                itemView = inflater.Inflate(Resource.Layout.photoItemLayout, parent, false);        
                                TextView itemLabel = (TextView)itemView.FindViewById(Resource.Id.itemName);
                                itemLabel.Text = itemsList[position];
				ImageView imageView = (ImageView)itemView.FindViewById(Resource.Id.itemImage);
				Utility.SetTypeFaceRobotoLight(context, itemLabel, "", TypefaceStyle.Normal);

				if (!string.IsNullOrEmpty(typeodDataPopulate))
				{
					imageView.Visibility = ViewStates.Gone;
					itemLabel.Gravity = GravityFlags.Left;
				}
				else
				{
					imageView.Visibility = ViewStates.Visible;
					imageView.SetImageResource(arrayOfImages[position]);
					imageView.SetColorFilter(Android.Graphics.Color.ParseColor("#777777"));
				}
				// Rows at positions 2 and 3 get a max height of 35 and a different colour filter,
				// whether or not their image is shown.
				if (position == 3 || position == 2)
				{
					imageView.SetMaxHeight(35);
					imageView.SetColorFilter(Color.ParseColor("#999999"));
				}
			}
			catch (Exception ex)
			{
                                Android.Util.Log.Error("ERROR",ex.Message);
				ExceptionHandler.Instance.HandleException(ex, context);
			}
			// Null when inflation failed; otherwise the row is returned even if later binding
			// threw.
			return itemView;
		}
	}
}
