/*
 * Builds the rows of a spinner from a list of strings, with the row layout chosen by a type string
 * passed to the constructor. Only the "sorting" type, matched case-insensitively, builds a row.
 * Such a row shows the item text and marks the item equal to the saved "FilterWallData" preference
 * with a check indicator and bold text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Project9Android.Util;

namespace Project9Android.Adapters
{
    public class AnnouncementOptionDataAdapter : BaseAdapter<string>
    {
        private readonly Activity context;
        /// <summary>
        /// The list is kept by reference and read on each call, so edits to it appear after
        /// NotifyDataSetChanged.
        /// </summary>
        public List<string> SpinnerItemsList { get; set; }
        public override int Count
        {
            get { return this.SpinnerItemsList.Count; }
        }
        public override string this[int position]
        {
            get { return this.SpinnerItemsList[position]; }
        }
        private string typeSpinner;


        public AnnouncementOptionDataAdapter(Activity activity, List<string> listOfItems, string type)
        {
            context = activity;
            this.SpinnerItemsList = listOfItems;
            this.typeSpinner = type;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View v = null;
            try
            {
                // A new row is inflated on every call and convertView is never reused, so each row
                // starts from the layout's defaults.
                LayoutInflater inflater = (LayoutInflater)parent.Context.GetSystemService(Context.LayoutInflaterService);

                string type = this.typeSpinner.ToLower();

                switch (type)
                {

                    case "sorting":
                        var bkcolors = new List<string>()
                        {
                            "#3498db","#2ecc71","#9b59b6","#7f0000","#f70000"
                        }.ToList();
                        v = inflater.Inflate(Resource.Layout.my_all_spinner_item, parent, false);
                        TextView textView = (TextView)v.FindViewById(Resource.Id.spinnerItemName);
                        TextView status = (TextView)v.FindViewById(Resource.Id.status);
                        ImageView _checkboxSelectedIndicator = v.FindViewById(Resource.Id.imgCheckboxIndication) as ImageView;

                        status.Visibility = ViewStates.Gone;
                        // The saved preference is read once per row, and the comparison is exact
                        // and case-sensitive, so only a row whose text equals it is marked.
                        string checkedItem = Utility.GetUserPreference("FilterWallData");
                        Utility.SetTypeFaceRobotoLight(context, textView);
                        // Non-matching rows need no reset of the indicator or typeface, since
                        // every row is freshly inflated.
                        if (!string.IsNullOrEmpty(checkedItem) && checkedItem.Equals(this.SpinnerItemsList[position]))
                        {
                            _checkboxSelectedIndicator.Visibility = ViewStates.Visible;
                            textView.SetTypeface(null, TypefaceStyle.Bold);
                        }
                        textView.Text = this.SpinnerItemsList[position];
                        break;

                }


            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("SAMPLE CLIENT", ex.Message);

            }
            return v;
        }

    }
}
