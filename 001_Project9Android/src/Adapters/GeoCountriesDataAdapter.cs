/*
 * Shows a list of GeoCountry entries in the CustomListviewItem row layout, with each country's
 * name and its dialling code prefixed by a plus sign. The country named by the hosting activity's
 * Intent extra SelectedCountryName is marked with a tinted check icon and tinted text; without
 * that extra no row is marked. Rows are bound straight from the caller's list, which is kept by
 * reference.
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
    /// Data adapter for countries.
    /// </summary>
    public class GeoCountriesDataAdapter : BaseAdapter<GeoCountry>
    {
        #region Private fields      
        /// <summary>
        /// Hosting activity; its Intent supplies the selected country, and it inflates rows and
        /// reports errors.
        /// </summary>
        private Android.App.Activity context;
        /// <summary>
        /// Read directly by Count and the indexer, so a null list throws when the list is drawn.
        /// </summary>
        private List<GeoCountry> listCountries;
        #endregion

        #region Properties
        /// <summary>
        /// Helper to get the Number of countries.
        /// </summary>
        /// <value>The count.</value>
        public override int Count
        {
            get
            {
                return this.listCountries.Count;
            }
        }

        /// <summary>
        /// Gets the country at the specified position.
        /// </summary>
        /// <param name="position">Position.</param>
        public override GeoCountry this[int position]
        {
            get
            {
                return this.listCountries[position];
            }
        }
        #endregion

        #region Constructors
        public GeoCountriesDataAdapter(Android.App.Activity activity, List<GeoCountry> lcountries)
        {
            this.context = activity;
            this.listCountries = lcountries;
        }
        #endregion

        /// <summary>
        /// Gets the item at position.
        /// </summary>
        /// <returns>The item at position.</returns>
        /// <param name="position">Position.</param>
        public GeoCountry GetItemAtPosition(int position)
        {
            return this.listCountries[position];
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
                GeoCountry country = listCountries[position];
                // Inflates when no row is offered or the recycled one is not a LinearLayout; the
                // heading is hidden only then and stays hidden when the row is reused.
                if (convertView == null || !(convertView is LinearLayout))
                {
                    view = context.LayoutInflater.Inflate(Resource.Layout.CustomListviewItem, parent, false);
                    (view.FindViewById<LinearLayout>(Resource.Id.layoutHeading)).Visibility = ViewStates.Gone;
                }
                (view.FindViewById<LinearLayout>(Resource.Id.Question_layout)).Visibility = ViewStates.Visible;
                TextView txtVCountry = view.FindViewById(Resource.Id.textViewQuestion) as TextView;
                TextView textViewAnswer = view.FindViewById(Resource.Id.textViewAnswer) as TextView;
                ImageView imgSelected = view.FindViewById(Resource.Id.imageViewAdd) as ImageView;
                // Visibility and colour are reset on each bind so that a recycled row does not
                // keep another country's highlight.
                imgSelected.Visibility = ViewStates.Gone;

                txtVCountry.SetTextColor(Color.Black);
                // Read from the Intent on every bind; an absent or empty extra leaves every row
                // unhighlighted.
                var selectedCountry = context.Intent.GetStringExtra("SelectedCountryName");
                // The name comparison is exact and case-sensitive.
                if (!string.IsNullOrEmpty(selectedCountry) && country.CountryName.Equals(selectedCountry))
                {
                    imgSelected.Visibility = ViewStates.Visible;
                    imgSelected.SetColorFilter(Android.Graphics.Color.ParseColor("#10b48f"));
                    txtVCountry.SetTextColor(Android.Graphics.Color.ParseColor("#10b48f"));
                }

                Utility.SetTypeFaceRobotoLight(context, txtVCountry);
                Utility.SetTypeFaceRobotoLight(context, textViewAnswer);
                //Populate CountryName data into the column CountryName
                txtVCountry.Text = country.CountryName;
                // Example: a TeleCode of 44 is shown as +44 in the second text line.
                textViewAnswer.Text = ("+" + country.TeleCode);
            }
            catch (Exception e)
            {
                Android.Util.Log.Debug("Error", e.Message);
                // Errors are handed to the shared exception handler, and the possibly partly bound
                // row is still returned.
                Project9Android.Util.ExceptionHandler.Instance.HandleException(e, context);
            }
            return view;
        }

        #endregion

        /// <summary>
        /// Returns the position rather than the GeoCountry; GetItemAtPosition and the indexer
        /// return the entity.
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
