/*
 * Shows CustomClientGroupsModel entries as two kinds of row. Header rows use the
 * GroupSelectionAdapter layout, with a name label and a checkbox; item rows use the
 * ScheduleCalenderAdapter layout, where the checkbox itself carries the name. GetItemViewType maps
 * each entry's ItemType string to type 0 or 1, and GetView picks the layout and holder class from
 * that type. Checkbox state comes from the entry's F1 text reading true in any letter case; the
 * adapter only shows this state and attaches no handlers.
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
using Project9Android.Models;

namespace Project9Android.Adapters
{
    public class GroupSelectionAdapter : BaseAdapter<CustomClientGroupsModel>
    {
        #region Private fields
        /// <summary>
        /// Hosting activity used to inflate rows and apply fonts.
        /// </summary>
        BaseActivity context;
        #endregion

        #region Properties

        /// <summary>
        /// Matches the two values GetItemViewType returns, 0 and 1; the list then hands GetView
        /// only a recycled row of the same type, which keeps the holder casts below valid.
        /// </summary>
        public override int ViewTypeCount
        {
            get
            {
                return 2;
            }
        }
        /// <summary>
        /// Holder for header rows: a separate label plus the checkbox and radio button.
        /// </summary>
        public class ViewHolder : Java.Lang.Object
        {
            public TextView SenderName { get; set; }
            public CheckBox MutipuleAnswerType { get; set; }
            public RadioButton SingleAnswerType { get; set; }
        }

        /// <summary>
        /// Holder for item rows; the checkbox's own text serves as the label.
        /// </summary>
        public class ScheduleViewHolder : Java.Lang.Object
        {
            public CheckBox MutipuleAnswerType { get; set; }
            public RadioButton SingleAnswerType { get; set; }
        }
        /// <summary>
        /// Public and settable; Count reads it directly, so it must be non-null while the list is
        /// shown.
        /// </summary>
        public List<CustomClientGroupsModel> ListOfThreads { get; set; }

        /// <summary>
        /// Helper to get the Number of groups.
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
        /// Gets the group at the specified position.
        /// </summary>
        /// <param name="position">Position.</param>
        public override CustomClientGroupsModel this[int position]
        {
            get
            {
                return ListOfThreads[position];
            }
        }
        #endregion

        #region Constructors
        public GroupSelectionAdapter(BaseActivity context, List<CustomClientGroupsModel> chatThreads)
            : base()
        {
            this.context = context;
            this.ListOfThreads = chatThreads;
        }

        #endregion

        /// <summary>
        /// Gets the item view type.
        /// </summary>
        /// <returns>The item view type.</returns>
        /// <param name="position">Position.</param>
        public override int GetItemViewType(int position)
        {
            // Stays 0, the header type, when parsing throws or when ItemType matches neither
            // ListHeader nor ListItem.
            int typeNumber = 0;
            try
            {
                // ParseEnum turns the entry's ItemType string into a Util.ItemType value for the
                // switch.
                switch (Utility.ParseEnum<Util.ItemType>(GetItemAtPosition(position).ItemType))
                {
                    case Util.ItemType.ListHeader:
                        typeNumber = 0;
                        break;
                    case Util.ItemType.ListItem:
                        typeNumber = 1;
                        break;
                }
            }
            catch (global::System.Exception e)
            {
                // Errors are only logged, and the row is then drawn as a header.
                Android.Util.Log.Error("APP LOG", e.Message);
            }
            return typeNumber;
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
                CustomClientGroupsModel csfq = ListOfThreads[position];
                // Recomputed here so that the layout choice agrees with the type the list used to
                // pick the recycled row.
                var type = GetItemViewType(position);
                switch (type)
                {
                    case 0: //Header view
                        {
                            ViewHolder holder = null;
                            // Type-keyed recycling means a non-null view here came from a header
                            // row, so its Tag is a ViewHolder.
                            if (view == null)
                            {
                                holder = new ViewHolder();
                                view = ((Activity)context).LayoutInflater.Inflate(Resource.Layout.GroupSelectionAdapter, parent, false);
                                holder.SenderName = view.FindViewById(Resource.Id.TextViewSubscriberAdrdress) as TextView;
                                holder.MutipuleAnswerType = view.FindViewById<CheckBox>(Resource.Id.Mutiplecheckbox);
                                holder.SingleAnswerType = view.FindViewById<RadioButton>(Resource.Id.Singlecheckbox);
                                Utility.SetTypeFacePoppinsLight(context, holder.SenderName, TypefaceStyle.Normal);
                                view.Tag = holder;
                            }
                            else
                            {
                                holder = (ViewHolder)view.Tag;
                            }

                            holder.SenderName.Text = csfq.ChiladName;
                            // The box is checked only when F1 is non-empty and equals true
                            // ignoring case: True or TRUE checks it, while null, empty or any
                            // other text leaves it unchecked.
                            holder.MutipuleAnswerType.Checked = !string.IsNullOrEmpty(csfq.F1) && csfq.F1.ToLower().Equals("true") ? true : false;
                            // Returns from inside the case; the item branch breaks and returns
                            // after the switch, with the same effect.
                            return view;
                        }
                    case 1: //Item view
                        {
                            ScheduleViewHolder holder = null;
                            // A non-null view here came from an item row, so its Tag is a
                            // ScheduleViewHolder.
                            if (view == null)
                            {
                                holder = new ScheduleViewHolder();
                                view = ((Activity)context).LayoutInflater.Inflate(Resource.Layout.ScheduleCalenderAdapter, parent, false);
                                holder.MutipuleAnswerType = view.FindViewById<CheckBox>(Resource.Id.Mutiplecheckbox);
                                holder.SingleAnswerType = view.FindViewById<RadioButton>(Resource.Id.Singlecheckbox);
                                // The font goes on the checkbox because the checkbox shows the
                                // name.
                                Utility.SetTypeFacePoppinsLight(context, holder.MutipuleAnswerType, TypefaceStyle.Normal);
                                view.Tag = holder;
                            }
                            else
                            {
                                holder = (ScheduleViewHolder)view.Tag;
                            }
                            holder.MutipuleAnswerType.Text = csfq.ChiladName;
                            // Uses the same F1 rule as the header: only a case-insensitive true
                            // checks the box.
                            holder.MutipuleAnswerType.Checked = !string.IsNullOrEmpty(csfq.F1) && csfq.F1.ToLower().Equals("true") ? true : false;
                            break;
                        }

                }
            }
            catch (global::System.Exception e)
            {
                // Errors are only logged here, not passed to the exception handler, and the
                // possibly null view is still returned.
                Android.Util.Log.Debug("Error", e.Message);
            }

            return view;
        }

        #endregion

        /// <summary>
        /// Returns the position rather than the model; use GetItemAtPosition for the entry.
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

        /// <summary>
        /// Gets the item at position.
        /// </summary>
        /// <returns>The item at position.</returns>
        /// <param name="position">Position.</param>
        public CustomClientGroupsModel GetItemAtPosition(int position)
        {
            // GetItemViewType also reads entries through this method.
            return ListOfThreads[position];
        }
    }
}
