/*
 * Lists People by name in ChatCustomlist rows and caches each row's views in a ViewHolder kept in
 * the row's Tag. The backing list can be replaced with SetListToAdapter or shortened with
 * RemoveItem. Neither call refreshes the list view, so the changes appear on the next
 * NotifyDataSetChanged or redraw. A null list is presented as empty.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Graphics;
using Android.Widget;
using Android.Views;
using Android.Content;
using Square.Picasso;
using Android.Text;
using Java.Lang;
using Project9Android.Util;
using Android.Runtime;
using Project9Entities.Entities;
using Project9Android.Activities;
using Project9Android.Adapters;

namespace Project9Android.Adapters
{
    public class GroupMembersDataAdapter : BaseAdapter<People>
    {
        #region Private fields
        /// <summary>
        /// Hosting activity; it inflates rows, applies fonts and reports errors.
        /// </summary>
        private BaseActivity context;
        /// <summary>
        /// Backing list, held by reference.
        /// </summary>
        private List<People> listOfThreads;
        #endregion

        #region Properties

        public List<People> ListOfThreads
        {
            // A null list reads as a new empty list, so Count is 0 and nothing is drawn; items
            // added to that returned list are not kept.
            get
            {
                if (this.listOfThreads == null)
                    return new List<People>();

                return this.listOfThreads;
            }
            set
            {
                this.listOfThreads = value;
            }
        }

        /// <summary>
        /// Helper to get the Number of members.
        /// </summary>
        /// <value>The count.</value>
        public override int Count
        {
            get
            {
                return this.ListOfThreads.Count;
            }
        }

        /// <summary>
        /// Gets the member at the specified position.
        /// </summary>
        /// <param name="position">Position.</param>
        public override People this[int position]
        {
            get
            {
                return ListOfThreads[position];
            }
        }
        #endregion

        #region Constructors
        public GroupMembersDataAdapter(BaseActivity context, List<People> chatThreads)
            : base()
        {
            this.context = context;
            this.ListOfThreads = chatThreads;
        }
        #endregion

        /// <summary>
        /// Caches a row's views so that recycled rows skip FindViewById.
        /// </summary>
        public class ViewHolder : Java.Lang.Object
        {
            public ImageView ImageItem { get; set; }
            public TextView MemberName { get; set; }
            public TextView Address { get; set; }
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
            ViewHolder holder = null;
            try
            {
                People pep = ListOfThreads[position];

                // based off of if convert view is null, create or reuse holder
                if (convertView == null || !(convertView is LinearLayout))
                {
                    // Only a LinearLayout convertView is reused; anything else gets a fresh row
                    // and holder, and a reused LinearLayout is expected to carry a ViewHolder in
                    // its Tag.
                    view = ((Activity)context).LayoutInflater.Inflate(Resource.Layout.ChatCustomlist, parent, false);
                    holder = new ViewHolder();
                    holder.ImageItem = view.FindViewById(Resource.Id.imageViewPersonThumb) as ImageView;
                    holder.MemberName = view.FindViewById(Resource.Id.TextViewGroupname) as TextView;
                    holder.Address = view.FindViewById(Resource.Id.txtEmailaddress) as TextView;
                    // Fonts are set once per inflated row and stay in place on reuse.
                    Utility.SetTypeFacePoppinsLight(context, holder.MemberName, TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(context, holder.Address, TypefaceStyle.Normal);
                    view.Tag = holder;
                }
                else
                {
                    holder = (ViewHolder)view.Tag;
                }

                // Only the name is bound for each position.
                holder.MemberName.Text = pep.Name;
            }

            catch (System.Exception e)
            {
                Android.Util.Log.Debug("Error", e.Message);
                // Errors are logged and sent to the shared exception handler; the row is returned
                // as far as it was bound.
                Project9Android.Util.ExceptionHandler.Instance.HandleException(e, context);
            }

            return view;
        }
        #endregion

        /// <summary>
        /// Returns the position, not the People entry; GetItemAtPosition returns the entry.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        /// <summary>
        /// Ids are positions.
        /// </summary>
        public override Int64 GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Sets the data to data collection.
        /// </summary>
        /// <param name="list">List.</param>
        public void SetListToAdapter(List<People> list)
        {
            // Replaces the reference without calling NotifyDataSetChanged; a null value later
            // reads as an empty list.
            this.ListOfThreads = list;
        }

        public void RemoveItem(int position)
        {
            try
            {
                if (this.ListOfThreads != null)
                {
                    // Later entries move up one position. An out-of-range index raises, and the
                    // catch hands that to the exception handler instead of the caller. The view is
                    // not refreshed here.
                    this.ListOfThreads.RemoveAt(position);
                }
            }
            catch (System.Exception e)
            {
                Project9Android.Util.ExceptionHandler.Instance.HandleException(e, context);
            }
        }

        /// <summary>
        /// Gets the item at position.
        /// </summary>
        /// <returns>The item at position.</returns>
        /// <param name="position">Position.</param>
        public People GetItemAtPosition(int position)
        {
            // Indexes the current list, so the position must come from the same list the view was
            // drawn from.
            return ListOfThreads[position];
        }
    }
}
