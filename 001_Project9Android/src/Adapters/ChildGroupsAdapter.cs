/*
 * Shows child client groups as a list of group names. ListOfThreads holds the ClientGroupsModel
 * list given to the constructor or SetListToAdapter. For a position, GetView reads that item and
 * inflates a ChildGroupListCustomeRow when no LinearLayout can be recycled. It then caches the
 * row's views in a ViewHolder in Tag and writes the group's Name.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using PCLServiceLib;
using Project9Android;
using Project9Android.Util;
using Project9Entities.Helpers;

namespace Project9Android.Adapters
{
    public class ChildGroupsAdapter : BaseAdapter<ClientGroupsModel>
    {
        /// <summary>
        /// The context is typed as BaseActivity and cast to Activity when its LayoutInflater is
        /// needed.
        /// </summary>
        BaseActivity context;
        private List<ClientGroupsModel> listOfThreads;

        public ChildGroupsAdapter(
            BaseActivity context,
            List<ClientGroupsModel> chatThreads) : base()
        {
            this.context = context;
            ListOfThreads = chatThreads;
        }

        public List<ClientGroupsModel> ListOfThreads
        {
            get
            {
                // A null list reads as a new empty list, so Count is 0; the empty list is not
                // stored.
                if (listOfThreads == null)
                {
                    return new List<ClientGroupsModel>();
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

        public override ClientGroupsModel this[int position]
        {
            get { return ListOfThreads[position]; }
        }

        public class ViewHolder : Java.Lang.Object
        {
            public ImageView ImageItem { get; set; }
            public TextView ChildGroupName { get; set; }
            public TextView Address { get; set; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {

            View row = convertView;
            ViewHolder viewHolder = null;
            try
            {
                ClientGroupsModel groupInfo = ListOfThreads[position];
                // A recycled view is reused only if it is a LinearLayout; otherwise a new row is
                // inflated and its holder is put in Tag for later reuse.
                if (convertView == null || !(convertView is LinearLayout))
                {
                    row = ((Android.App.Activity)context).LayoutInflater.Inflate(Resource.Layout.ChildGroupListCustomeRow, parent, false);
                    viewHolder = new ViewHolder();
                    viewHolder.ImageItem = row.FindViewById(Resource.Id.badgedilog_imgBadgeImage) as ImageView;
                    viewHolder.ChildGroupName = row.FindViewById(Resource.Id.childgroupcustomerow_txtGroupName) as TextView;
                    // Typefaces are set only when the row is inflated, not on each bind.
                    Utility.SetTypeFacePoppinsLight(this.context, viewHolder.ChildGroupName);
                    Utility.SetTypeFacePoppinsLight(this.context, viewHolder.Address);
                    row.Tag = viewHolder;
                }
                else
                {
                    viewHolder = (ViewHolder)row.Tag;
                }
                // The group's Name is written on every bind, whether the row is new or recycled.
                viewHolder.ChildGroupName.Text = groupInfo.Name;

            }
            catch (Exception ex)
            {
                // An error is logged and handed to the exception handler, and the row is returned
                // as far as it got.
                Android.Util.Log.Debug("Error", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, context);
            }
            return row;
        }

        /// <summary>
        /// The Java-side item is the position number; use the indexer or GetItemAtPosition to get
        /// the model.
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
        /// This only replaces the list reference; the caller must notify the list view to redraw.
        /// </summary>
        public void SetListToAdapter(List<ClientGroupsModel> list)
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
                    // An out-of-range position makes RemoveAt throw. The handler gets the
                    // exception and the list is not changed.
                    ListOfThreads.RemoveAt(position);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, context);
            }
        }


        public ClientGroupsModel GetItemAtPosition(int position)
        {
            // This throws ArgumentOutOfRangeException for a position outside 0..Count-1.
            return ListOfThreads[position];
        }
    }
}
