/*
 * Shows Reward2Person entries as numbered rows with a date, reward name and points. GetView reuses
 * a row only when the recycled view is a LinearLayout, which it expects to carry a ViewHolder in
 * its Tag. Otherwise it inflates a new row, sets Roboto Light on all four text views and caches
 * them in a holder.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Widget;
using Android.Views;
using Project9Entities.Entities;
using Android.Graphics;
using Project9Android.Util;

namespace Project9Android.Adapters
{
    public class RewardsAdapter : BaseAdapter<Reward2Person>
    {
        private Activity activity;
        /// <summary>
        /// The list is stored as given; Count and GetView index it directly, so it must not be
        /// null.
        /// </summary>
        public RewardsAdapter(Activity c, List<Reward2Person> placesList)
        {
            activity = c;
            this.ListOfRewards = placesList;
        }

        public List<Reward2Person> ListOfRewards
        {
            get;
            set;
        }

        public override int Count
        {
            get { return ListOfRewards.Count; }
        }

        public override Reward2Person this[int index]
        {
            get { return ListOfRewards[index]; }
        }

        public override Android.Views.View GetView(int position, Android.Views.View convertView, ViewGroup parent)
        {
            View view = convertView;
            ViewHolder holder = null;
            // Read outside the try, so an out-of-range position throws to the ListView instead of
            // being logged.
            var item = ListOfRewards[position];

            try
            {
                // A convertView of any other type is discarded, so the Tag cast below only runs on
                // a view that is expected to have been built here.
                if (convertView == null || !(convertView is LinearLayout))
                {
                    // no view to re-use, create new
                    holder = new ViewHolder();
                    view = activity.LayoutInflater.Inflate(Resource.Layout.RewardsListSingleItem, parent, false);

                    holder.Sno = view.FindViewById<TextView>(Resource.Id.textSno);
                    holder.RewardDate = view.FindViewById<TextView>(Resource.Id.txtRewardDate);
                    holder.RewardType = view.FindViewById<TextView>(Resource.Id.txtRewardType);
                    holder.Points = view.FindViewById<TextView>(Resource.Id.txtRewardPoints);

                    Utility.SetTypeFaceRobotoLight(activity, holder.Sno, "", TypefaceStyle.Normal);
                    Utility.SetTypeFaceRobotoLight(activity, holder.RewardDate, "", TypefaceStyle.Normal);
                    Utility.SetTypeFaceRobotoLight(activity, holder.RewardType, "", TypefaceStyle.Normal);
                    Utility.SetTypeFaceRobotoLight(activity, holder.Points, "", TypefaceStyle.Normal);

                    view.Tag = holder;
                }
                else
                    holder = (ViewHolder)view.Tag;

                    // These assignments run for new and reused rows alike; the serial number is
                    // one-based, so position 0 shows "1".
                    holder.Sno.Text = (position + 1).ToString();
                    // Month and day without leading zeros and a two-digit year; the "/" becomes
                    // the current culture's date separator.
                    holder.RewardDate.Text = item.CreatedDateTime.ToString("M/d/yy");
                    holder.RewardType.Text = item.RewardName;
                    holder.Points.Text = item.RewardPoint.ToString();
            }
            catch (Exception ex)
            {
                // Binding errors are only logged, and the partly bound view is still returned.
                Android.Util.Log.Debug("Error in Receiving Rewards", ex.Message);
            }
            return view;
                   
        }

        public override long GetItemId(int position)
        {
            return position;
        }
        public class ViewHolder : Java.Lang.Object
        {
            public TextView Sno { get; set; }
            public TextView RewardType { get; set; }
            public TextView Points { get; set; }
            public TextView RewardDate { get; set; }
        }
    }
}
