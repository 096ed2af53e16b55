/*
 * Shows a list of GeoCity names in the shared CustomListviewItem row layout. The city whose name
 * equals the stored user preference SelectedItemName is marked with a tinted check icon and tinted
 * text. The list is kept by reference from the constructor, and GetView binds each row straight
 * from it without a view holder.
 */
using System;
using System.Collections.Generic;

using Android.Graphics;
using Android.Widget;
using Android.Views;
using Android.Content;
using Android.App;
using Project9Android.Util;
using Project9Entities.Entities;

namespace Project9Android.Adapters
{
    /// <summary>
    /// Data adapter for cities.
    /// </summary>
    public class GeoCitiesDataAdapter : BaseAdapter<GeoCity>
    {
        #region Private fields      
        /// <summary>
        /// Activity used to inflate rows, apply fonts and report errors.
        /// </summary>
        private Android.App.Activity context;
        /// <summary>
        /// Caller's list, kept by reference; Count and the indexer read it directly, so it must not
        /// be null while the list is shown.
        /// </summary>
        private List<GeoCity> listCities;
        #endregion

        #region Properties
        /// <summary>
        /// Helper to get the Number of cities.
        /// </summary>
        /// <value>The count.</value>
        public override int Count
        {
            get
            {
                return this.listCities.Count;
            }
        }

        /// <summary>
        /// Gets the city at the specified position.
        /// </summary>
        /// <param name="position">Position.</param>
        public override GeoCity this[int position]
        {
            get
            {
                return this.listCities[position];
            }
        }
        #endregion

        #region Constructors
        public GeoCitiesDataAdapter(Android.App.Activity activity, List<GeoCity> lgeoCities)
        {
            this.context = activity;
            this.listCities = lgeoCities;
        }
        #endregion

        /// <summary>
        /// Gets the item at position.
        /// </summary>
        /// <returns>The item at position.</returns>
        /// <param name="position">Position.</param>
        public GeoCity GetItemAtPosition(int position)
        {
            return this.listCities[position];
        }

        #region populating Data

        /// <summary>
        /// Gets the view.
        /// </summary>
        /// <returns>The view.</returns>
        /// <param name="position">Position.</param>
        /// <param name="convertView">Convert view.</param>
        /// <param name="parent">Parent.</param>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            try
            {
                GeoCity city = listCities[position];
                // A row is inflated when none is offered or when the recycled one is not a
                // LinearLayout; the heading section is hidden only at inflation, and reused rows
                // keep it hidden.
                if (convertView == null || !(convertView is LinearLayout))
                {
                    view = context.LayoutInflater.Inflate(Resource.Layout.CustomListviewItem, parent, false);
                    (view.FindViewById<LinearLayout>(Resource.Id.layoutHeading)).Visibility = ViewStates.Gone;
                }
                (view.FindViewById<LinearLayout>(Resource.Id.Question_layout)).Visibility = ViewStates.Visible;
                TextView txtVCity = view.FindViewById(Resource.Id.textViewQuestion) as TextView;
                TextView txtVPostalCode = view.FindViewById(Resource.Id.textViewAnswer) as TextView;
                ImageView imgSelected = view.FindViewById(Resource.Id.imageViewAdd) as ImageView;
                // The icon, the text colour and the postal view are reset on every bind because a
                // recycled row may still show the previous city's highlight.
                imgSelected.Visibility = ViewStates.Gone;

                txtVCity.SetTextColor(Color.Black);

                // String.Equals is exact and case-sensitive; a null CityName throws, and the catch
                // reports it while returning the row partly bound.
                if (city.CityName.Equals(Utility.GetUserPreference("SelectedItemName")))
                {
                    imgSelected.Visibility = ViewStates.Visible;
                    imgSelected.SetColorFilter(Android.Graphics.Color.ParseColor("#10b48f"));
                    txtVCity.SetTextColor(Android.Graphics.Color.ParseColor("#10b48f"));
                }

                Utility.SetTypeFaceRobotoLight(context, txtVCity);
                Utility.SetTypeFaceRobotoLight(context, txtVPostalCode);
                //Populate cityName data into the column city
                txtVCity.Text = city.CityName;
                // The postal code view is hidden, so a city row shows only the name.
                txtVPostalCode.Visibility = ViewStates.Gone;
            }
            catch (Exception e)
            {
                Android.Util.Log.Debug("Error", e.Message);
                // Errors go to the shared exception handler, and the row, possibly null, is still
                // returned.
                Project9Android.Util.ExceptionHandler.Instance.HandleException(e, context);
            }
            return view;
        }

        #endregion

        /// <summary>
        /// Returns the position, not the GeoCity; use GetItemAtPosition or the indexer to get the
        /// entity.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        /// <summary>
        /// Ids equal positions.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
    }
}
