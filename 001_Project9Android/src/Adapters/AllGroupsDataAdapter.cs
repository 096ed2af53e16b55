/*
 * Shows a numbered list of groups, each row with a switch that marks its group as a hierarchy
 * group by writing "HIERARCHY" into F6, or clears F6 when switched off. The adapter edits the
 * Groups objects in the list it was given, so the caller sees the flags change in place. GetView
 * inflates a row once, wires the switch's CheckedChange handler at that time, and caches the row's
 * views in a ViewHolder; when a row is reused, only its values are rebound. Each bind writes the
 * row position into the switch's Tag, and the handler reads that Tag to find which group to
 * update.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Newtonsoft.Json;
using Project9Android.Fragments;
using Project9Entities.Entities;
using Project9Android.Util;
using Project9Entities.OperationalEntities;
using Square.Picasso;
using Java.IO;
using Android.Util;
using Android.Media;

namespace Project9Android.Adapters
{
    public class AllGroupsDataAdapter : BaseAdapter<Groups>
    {
        Android.App.Activity activity;
        public List<Groups> UserSelectedGroupsList { get; set; }

        public AllGroupsDataAdapter(Android.App.Activity context, List<Groups> placesList)
        {
            activity = context;
            UserSelectedGroupsList = placesList;
        }

        public override int Count
        {
            get { return UserSelectedGroupsList.Count; }
        }

        public override Groups this[int index]
        {
            get { return UserSelectedGroupsList[index]; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View listView = convertView;
            ViewHolder holder = null;

            Groups gropus = UserSelectedGroupsList[position];
            try
            {
                // Rows are reused only when the recycled view is a LinearLayout; anything else
                // gets a fresh inflation.
                if (convertView == null || !(convertView is LinearLayout))
                {
                    holder = new ViewHolder();
                    listView = activity.LayoutInflater.Inflate(Resource.Layout.all_groups_listview, parent, false);
                    holder.Sno = listView.FindViewById<TextView>(Resource.Id.tvSNo);
                    holder.GroupName = listView.FindViewById<TextView>(Resource.Id.tvGroupName);
                    holder.IsHierarchy = listView.FindViewById<Switch>(Resource.Id.IsHierarchy);
                    // The handler is attached once per inflated row, not once per bind, so a
                    // recycled row keeps a single handler. It reads the switch's Tag at event time
                    // because the captured position belongs to the first bind only. For example, a
                    // row inflated for position 0 and later rebound at position 7 has Tag 7, so a
                    // toggle updates item 7.
                    holder.IsHierarchy.CheckedChange += (object obj, Switch.CheckedChangeEventArgs evt) =>
                       {

                           this.Switch1_CheckedChange(obj,
                                                      evt,
                                                      holder.IsHierarchy.Tag == null ? position : Convert.ToInt32(holder.IsHierarchy.Tag.ToString()),
                                                      listView);
                       };
                    Utility.SetTypeFaceRobotoLight(this.activity, holder.Sno);
                    Utility.SetTypeFaceRobotoLight(this.activity, holder.GroupName);
                    Utility.SetTypeFaceRobotoLight(this.activity, holder.IsHierarchy);

                    listView.Tag = holder;
                }
                else
                {
                    holder = (ViewHolder)listView.Tag;
                }
                // The Tag must be set before Checked below. Changing Checked from code raises
                // CheckedChange, and the handler then writes the new state to whichever item the
                // Tag names, which must be this row's group.
                holder.IsHierarchy.Tag = position;
                // Serial numbers are 1-based, so position 0 shows "1".
                holder.Sno.Text = (position + 1).ToString();
                holder.GroupName.Text = gropus.Name;
                // The match is exact and case-sensitive, so any other F6 value, including
                // "hierarchy", leaves the switch off.
                holder.IsHierarchy.Checked = !string.IsNullOrEmpty(gropus.F6) && gropus.F6.Equals("HIERARCHY") ? true : false;

            }
            catch (System.Exception ex)
            {
                Log.Debug("Error in Receiving Rewards", ex.Message);

            }
            return listView;
        }
        public override long GetItemId(int position)
        {
            return position;
        }

        private void Switch1_Click(object sender, EventArgs e, int position, View view)
        {
            try
            {

                if (!string.IsNullOrEmpty(UserSelectedGroupsList[position].F6) && UserSelectedGroupsList[position].F6.Equals("HIERARCHY"))
                {
                    UserSelectedGroupsList[position].F6 = string.Empty;
                }
                else
                {
                    UserSelectedGroupsList[position].F6 = "HIERARCHY";
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this.activity);

            }
        }

        private void Switch1_CheckedChange(object sender, Switch.CheckedChangeEventArgs e, int position, View view)
        {
            try
            {
                Switch switchBtn = sender as Switch;

                // F6 follows the switch state: on sets it to "HIERARCHY" and off sets it to an
                // empty string, replacing whatever F6 held before.
                if (e.IsChecked)
                {
                    this.UserSelectedGroupsList[position].F6 = "HIERARCHY";
                }
                else
                {
                    this.UserSelectedGroupsList[position].F6 = string.Empty;
                }


            }
            catch (System.Exception ex)
            {

                Android.Util.Log.Error("SAMPLE CLIENT", ex.Message);

            }
        }

        /// <summary>
        /// Extends Java.Lang.Object so it can be kept in the row view's Tag.
        /// </summary>
        public class ViewHolder : Java.Lang.Object
        {
            public TextView Sno { get; set; }
            public Switch IsHierarchy { get; set; }
            public TextView GroupName { get; set; }
        }
       
    }
}
