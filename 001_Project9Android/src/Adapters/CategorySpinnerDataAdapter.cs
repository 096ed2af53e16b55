/*
 * Supplies category names to a spinner: each position shows one Category's Name in a SpinnerItems
 * row. The list comes from the constructor or SetListToAdapter and is always read through
 * ListOfThreads. GetView inflates a row when no reusable LinearLayout is passed in, keeps its text
 * view in a ViewHolder in the row's Tag, and then writes the name.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using PCLServiceLib;
using Project9Android;
using Project9Android.Util;
using Project9Entities.Entities;

namespace Project9Android.Adapters
{
    public class CategorySpinnerDataAdapter : BaseAdapter<Category>
    {
        private Android.App.Activity context;
        private List<Category> listOfThreads;

        public CategorySpinnerDataAdapter(
            Android.App.Activity context,
            List<Category> chatThreads) : base()
        {
            this.context = context;
            ListOfThreads = chatThreads;
        }

        public List<Category> ListOfThreads
        {
            get
            {
                // A null list reads as a new empty list, so the spinner shows no entries; that
                // list is not stored.
                if (listOfThreads == null)
                {
                    return new List<Category>();
                }
                return listOfThreads;
            }
            set
            {
                listOfThreads = value;
            }
        }

        public override int Count
        {
            get { return ListOfThreads.Count; }
        }

        public override Category this[int position]
        {
            get { return ListOfThreads[position]; }
        }

        public class ViewHolder : Java.Lang.Object
        {
            public ImageView ImageItem { get; set; }
            public TextView GroupName { get; set; }
            public TextView GroupAddress { get; set; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {

            View row = convertView;
            ViewHolder viewHolder = null;
            try
            {
                Category groupInfo = ListOfThreads[position];
                // Only a LinearLayout is reused as a recycled view; anything else, including null,
                // gets a new SpinnerItems row.
                if (convertView == null || !(convertView is LinearLayout))
                {
                    row = context.LayoutInflater.Inflate(Resource.Layout.SpinnerItems, parent, false);
                    viewHolder = new ViewHolder();
                    viewHolder.GroupName = row.FindViewById(Resource.Id.spinneritems_txtSpinnerNames) as TextView;
                    // The typeface is applied once at inflation, and recycled rows keep it.
                    Utility.SetTypeFaceRobotoRegular(context, viewHolder.GroupName);
                    row.Tag = viewHolder;
                }
                else
                {
                    viewHolder = (ViewHolder)row.Tag;
                }
                // Only the category's Name is shown, and it is set on both new and recycled rows.
                viewHolder.GroupName.Text = groupInfo.Name;
            }
            catch (Exception ex)
            {
                // An error is logged and handed to the handler, and the row is returned as far as
                // it got.
                Android.Util.Log.Debug("Error", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, context);
            }
            return row;
        }

        /// <summary>
        /// The Java-side item is the position itself; use the indexer or GetItemAtPosition for the
        /// Category.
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
        /// This replaces the list without notifying the spinner, so the caller has to refresh it.
        /// </summary>
        public void SetListToAdapter(List<Category> list)
        {
            ListOfThreads = list;
        }

        //remove item from adapter
        public void RemoveItem(int position)
        {
            try
            {
                if (ListOfThreads != null)
                {
                    // For an out-of-range position, RemoveAt throws into the catch and nothing is
                    // removed.
                    ListOfThreads.RemoveAt(position);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, context);
            }
        }


        public Category GetItemAtPosition(int position)
        {
            // This throws for a position outside 0..Count-1.
            return ListOfThreads[position];
        }
    }
}
