/*
 * Lists People as rows showing a name, an email and a profile picture, using the
 * MyOwnDurectMessageLayout row. Row views are cached in a private holder stored in each row's Tag.
 * Each bind sets the texts and asks the hosting BaseActivity to start loading the person's image
 * from a CDN path built from their Id. RemoveView deletes an entry by index and refreshes the
 * list.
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
using Project9Entities.Entities;
using Android.Runtime;
using Project9Android.Activities;
using Project9Android.Adapters;
using Project9Android.Models;

namespace Project9Android.Adapters
{
    public class GroupMembersAdapter : BaseAdapter<People>
    {
        #region Private Fields

        /// <summary>
        /// Set from the constructor's groupType argument, which defaults to false.
        /// </summary>
        private bool groupTypeAll;
        #endregion

        #region Properties
        /// <summary>
        /// Hosting activity; it inflates rows, applies fonts, loads images and reports errors.
        /// </summary>
        private BaseActivity context;
        /// <summary>
        /// Caches a row's views; Position records the position the row was last bound to.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public ImageView ImageItem { get; set; }
            public int Position { get; set; }
            public TextView UserName { get; set; }
            public TextView EmailAddress { get; set; }
        }

        /// <summary>
        /// Public and settable; Count and the indexer read it directly, so it must be non-null
        /// before the list is drawn.
        /// </summary>
        public List<People> ListRole2People { get; set; }

        /// <summary>
        /// Helper to get the Number of members.
        /// </summary>
        /// <value>The count.</value>
        public override int Count
        {
            get
            {
                return this.ListRole2People.Count;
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
                return ListRole2People[position];
            }
        }
        #endregion

        public GroupMembersAdapter(BaseActivity activity, List<People> role2PeopleList, bool groupType = false)
        {
            this.context = activity;
            this.ListRole2People = role2PeopleList;
            this.groupTypeAll = groupType;
        }

        #region populating Data

        /// <summary>
        /// Gets the item at position.
        /// </summary>
        /// <returns>The item at position.</returns>
        /// <param name="position">Position.</param>
        public People GetItemAtPosition(int position)
        {
            return ListRole2People[position];
        }

        /// <summary>
        /// Removes by index and rebinds the rows, so every later person moves up one position; an
        /// out-of-range index throws to the caller.
        /// </summary>
        public void RemoveView(int position)
        {
            ListRole2People.RemoveAt(position);
            NotifyDataSetChanged();
        }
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
                People pep = ListRole2People[position];

                // based off of if convert view is null, create or reuse holder
                if (view == null)
                {
                    // A row is reused whenever one is offered, and its Tag is then expected to be
                    // this adapter's ViewHolder.
                    view = ((Activity)context).LayoutInflater.Inflate(Resource.Layout.MyOwnDurectMessageLayout, parent, false);
                    holder = new ViewHolder();
                    holder.UserName = view.FindViewById(Resource.Id.TextViewAppName) as TextView;
                    holder.EmailAddress = view.FindViewById<TextView>(Resource.Id.TextViewAppType);
                    // Fonts are applied once at inflation and carry over when the row is reused.
                    Utility.SetTypeFaceRobotoLight(context, view.FindViewById(Resource.Id.TextViewAppName) as TextView);
                    Utility.SetTypeFaceRobotoLight(context, holder.EmailAddress);
                    holder.ImageItem = view.FindViewById(Resource.Id.imageViewPersonThumb) as ImageView;
                    view.Tag = holder;
                }
                else
                {
                    holder = (ViewHolder)view.Tag;
                }

                // Populate the holder details based in position
                holder.UserName.Text = pep.Name;
                holder.Position = position;
                holder.EmailAddress.Text = pep.Email;

                //Download Image.
                if (holder.Position == position)
                {
                    // Loading starts on every bind, so a recycled row gets the new person's
                    // picture. The URL is the CDN root, then Images/ProfileImages/, the Id and
                    // _BigImage.jpg; for example, Id 42 gives Images/ProfileImages/42_BigImage.jpg
                    // under the root.
                    context.BeginDownloadingImage(holder.ImageItem, PCLServiceLib.LibraryConstants.IMAGECDNPATH + "Images/ProfileImages/" + pep.Id.ToString() + "_BigImage.jpg", context, false, string.Empty, null);
                    holder.Position = position;
                }
            }
            catch (System.Exception e)
            {
                Android.Util.Log.Debug("Error", e.Message);
                // Errors are logged and handed to the shared exception handler; the row is still
                // returned.
                Project9Android.Util.ExceptionHandler.Instance.HandleException(e, context);
            }

            return view;
        }

        #endregion

        /// <summary>
        /// Returns the position rather than the People entry; use the indexer or GetItemAtPosition
        /// for the entry.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        /// <summary>
        /// Ids equal positions, so they shift after RemoveView.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
    }
}
