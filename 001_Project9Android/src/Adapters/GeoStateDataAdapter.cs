/*
 * Shows a list of GeoState names in the CustomListviewItem row layout. The state whose name equals
 * the stored user preference SelectedItemName is marked with a tinted check icon and tinted text.
 * The caller's list is kept by reference and read directly by Count, the indexer and GetView,
 * which binds each row without a view holder.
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
    /// Data adapter for states.
    /// </summary>
    public class GeoStateDataAdapter : BaseAdapter<GeoState>
    {
        #region Private fields      
        /// <summary>
        /// Activity used to inflate rows, apply fonts and report errors.
        /// </summary>
        private Android.App.Activity context;
        /// <summary>
        /// Must be non-null while the list is shown, because Count reads it directly.
        /// </summary>
        private List<GeoState> listGeoStates;
        #endregion

        #region Properties
        /// <summary>
        /// Helper to get the Number of states.
        /// </summary>
        /// <value>The count.</value>
        public override int Count
        {
            get
            {
                return this.listGeoStates.Count;
            }
        }

        /// <summary>
        /// Gets the state at the specified position.
        /// </summary>
        /// <param name="position">Position.</param>
        public override GeoState this[int position]
        {
            get
            {
                return this.listGeoStates[position];
            }
        }
        #endregion

        #region Constructors
        public GeoStateDataAdapter(Android.App.Activity activity, List<GeoState> lstates)
        {
            this.context = activity;
            this.listGeoStates = lstates;
        }
        #endregion

        /// <summary>
        /// Gets the item at position.
        /// </summary>
        /// <returns>The item at position.</returns>
        /// <param name="position">Position.</param>
        public GeoState GetItemAtPosition(int position)
        {
            return this.listGeoStates[position];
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
                GeoState geoState = listGeoStates[position];
                // A new row is inflated when none is offered or the recycled one is not a
                // LinearLayout; the heading is hidden only at inflation and stays hidden on reuse.
                if (convertView == null || !(convertView is LinearLayout))
                {
                    view = context.LayoutInflater.Inflate(Resource.Layout.CustomListviewItem, parent, false);
                    (view.FindViewById<LinearLayout>(Resource.Id.layoutHeading)).Visibility = ViewStates.Gone;
                }
                (view.FindViewById<LinearLayout>(Resource.Id.Question_layout)).Visibility = ViewStates.Visible;
                TextView txtVState = view.FindViewById(Resource.Id.textViewQuestion) as TextView;
                TextView textViewAnswer = view.FindViewById(Resource.Id.textViewAnswer) as TextView;
                ImageView imgSelected = view.FindViewById(Resource.Id.imageViewAdd) as ImageView;
                // The icon is hidden and the answer view is hidden on every bind, so a recycled
                // row loses any earlier highlight and a state row shows only the name.
                imgSelected.Visibility = ViewStates.Gone;
                textViewAnswer.Visibility = ViewStates.Gone;
                txtVState.SetTextColor(Color.Black);
                // The comparison with the stored preference is exact and case-sensitive; a null
                // StateName throws, and the catch below reports it.
                if (geoState.StateName.Equals(Utility.GetUserPreference("SelectedItemName")))
                {
                    imgSelected.Visibility = ViewStates.Visible;
                    imgSelected.SetColorFilter(Android.Graphics.Color.ParseColor("#10b48f"));
                    txtVState.SetTextColor(Android.Graphics.Color.ParseColor("#10b48f"));
                }

                Utility.SetTypeFaceRobotoLight(context, txtVState);
                Utility.SetTypeFaceRobotoLight(context, textViewAnswer);
                //Populate StateName data into the column State
                txtVState.Text = geoState.StateName;
                // StateCode is still written into the hidden view, so it is present but not shown.
                textViewAnswer.Text = (geoState.StateCode);
            }
            catch (Exception e)
            {
                Android.Util.Log.Debug("Error", e.Message);
                // Errors go to the shared exception handler, and the row is returned as far as it
                // was bound.
                Project9Android.Util.ExceptionHandler.Instance.HandleException(e, context);
            }
            return view;
        }

        #endregion

        /// <summary>
        /// Returns the position, not the GeoState; use GetItemAtPosition for the entity.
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
