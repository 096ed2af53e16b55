/*
 * Shows a list of UserAdressModel places, one row per place with its name in bold and its address
 * in normal weight. GetView inflates a new row on every call and does not reuse convertView, so no
 * view holder is kept.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Locations;
using Android.Renderscripts;
using Java.Lang;
using Java.IO;
using PCLServiceLib;
using Project9Android.Util;
using Square.Picasso;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Project9.Models;

namespace Project9Android.Adapters
{
	public class NearByPlacesAdapter : BaseAdapter<UserAdressModel>
	{
		Activity activity;

		public NearByPlacesAdapter(Activity c, List<UserAdressModel> placesList)
		{
			this.activity = c;
			this.ListOfPlaces = placesList;
		}

		/// <summary>
		/// Must be non-null before the list reads Count, since Count indexes into it directly.
		/// </summary>
		public List<UserAdressModel> ListOfPlaces { get; set; }

		public override int Count
		{
			get
			{
				return ListOfPlaces.Count;
			}
		}

		public override UserAdressModel this[int index]
		{
			get
			{
				return ListOfPlaces[index];
			}
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View view = convertView;
			try
			{
				var model = ListOfPlaces[position];

				// A new row is inflated for each position, even when a recycled convertView is
				// passed in.
				view = activity.LayoutInflater.Inflate(Resource.Layout.RowLayoutPlaces, parent, false);
				TextView txtName = view.FindViewById<TextView>(Resource.Id.labelCityState);
				TextView txtAddress = view.FindViewById<TextView>(Resource.Id.labelStreet);
				txtAddress.Text = model.Address;
				txtName.Text = model.Name;
				Utility.SetTypeFaceRobotoLight(activity, txtName, string.Empty, TypefaceStyle.Bold);
				Utility.SetTypeFaceRobotoLight(activity, txtAddress, "", TypefaceStyle.Normal);
			}
			catch (System.Exception ex)
			{
				// Only logs; the returned view may be partly bound, or still convertView if
				// inflation failed.
				Android.Util.Log.Debug("Error in getview of share my location", ex.Message);
			}
			return view;
		}

		/// <summary>
		/// Always returns null and GetItemId always returns 0; use the indexer to get a place by
		/// position.
		/// </summary>
		public override Java.Lang.Object GetItem(int position)
		{
			return null;
		}

		public override long GetItemId(int position)
		{
			return 0;
		}
	}
}
