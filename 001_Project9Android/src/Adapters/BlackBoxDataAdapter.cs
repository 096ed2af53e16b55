/*
 * Lists logged events (errors, comments and warnings) with their method name, message, screen name
 * and creation time, and colours each row by its log type. Rows are built in GetView from
 * ErrorsOrWarnnigsList, which the constructor or SetListToAdapter fills. Each inflated BlackBoxRow
 * keeps its views in a ViewHolder in its Tag, so recycled rows skip the lookups. After the texts
 * are written, the LogType parsed from the item chooses the icon and the colours.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Project9Android.Util;
using Project9Android;
using Project9Entities.Entities;

namespace Project9Android.Adapters
{
    public class BlackBoxDataAdapter : BaseAdapter<BlackBoxModel>
    {
        /// <summary>
        /// A plain Activity is enough here: it supplies the LayoutInflater and serves as the
        /// context for typefaces and the exception handler.
        /// </summary>
        private Android.App.Activity context;
        private List<BlackBoxModel> listOfErrors;

        public BlackBoxDataAdapter(
            Android.App.Activity context,
            List<BlackBoxModel> chatThreads) : base()
        {
            this.context = context;
            ErrorsOrWarnnigsList = chatThreads;
        }

        public List<BlackBoxModel> ErrorsOrWarnnigsList
        {
            get
            {
                // A null list reads as a new empty list, so Count is 0; that empty list is not
                // kept.
                if (listOfErrors == null)
                {
                    return new List<BlackBoxModel>();
                }
                return listOfErrors;
            }
            set
            {
                listOfErrors = value;
            }
        }

        public override int Count
        {
            get { return ErrorsOrWarnnigsList.Count; }
        }

        public override BlackBoxModel this[int position]
        {
            get { return ErrorsOrWarnnigsList[position]; }
        }

        public class ViewHolder : Java.Lang.Object
        {
            public ImageView ImageItem { get; set; }
            public TextView MethodName { get; set; }
            public TextView MessageDescription { get; set; }
            public TextView ScreenName { get; set; }
            public TextView CreateDateTime { get; set; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {

            View row = convertView;
            ViewHolder viewHolder = null;
            try
            {
                var item = ErrorsOrWarnnigsList[position];
                // A recycled view is reused only when it is a LinearLayout; otherwise a new
                // BlackBoxRow is inflated and its holder is stored in Tag.
                if (convertView == null || !(convertView is LinearLayout))
                {
                    row = context.LayoutInflater.Inflate(Resource.Layout.BlackBoxRow, parent, false);
                    viewHolder = new ViewHolder();
                    viewHolder.MethodName = row.FindViewById(Resource.Id.blackboxrow_txtMethodNameValue) as TextView;
                    viewHolder.MessageDescription = row.FindViewById(Resource.Id.blackboxrow_txtMessageValue) as TextView;
                    viewHolder.ScreenName = row.FindViewById(Resource.Id.blackboxrow_txtScreenNameValue) as TextView;
                    viewHolder.CreateDateTime = row.FindViewById(Resource.Id.blackboxrow_txtCreatedDateTime) as TextView;
                    viewHolder.ImageItem = row.FindViewById<ImageView>(Resource.Id.blackboxrow_imgBlackBox);
                    // The four typefaces are applied once per inflated row, not on every bind.
                    Utility.SetTypeFacePoppinsLight(context, viewHolder.MethodName);
                    Utility.SetTypeFacePoppinsLight(context, viewHolder.MessageDescription);
                    Utility.SetTypeFacePoppinsLight(context, viewHolder.ScreenName);
                    Utility.SetTypeFacePoppinsLight(context, viewHolder.CreateDateTime);
                    row.Tag = viewHolder;
                }
                else
                {
                    viewHolder = (ViewHolder)row.Tag;
                }
                viewHolder.MethodName.Text = item.MethodName;
                // Each double space becomes one space and each newline becomes a space, so the
                // message reads as one line. For example, "a  b\nc" shows as "a b c". Replace
                // makes a single pass, so four spaces become two.
                viewHolder.MessageDescription.Text = item.Message.Replace("  ", " ").Replace("\n", " ");
                viewHolder.ScreenName.Text = item.ScreenName;
                viewHolder.CreateDateTime.Text = item.CreatedDateTime.ToString();
                // Only ERROR, COMMENT and WARNING set an icon or colours; any other parsed value
                // leaves them untouched.
                switch (Utility.ParseEnum<LogType>(item.LogType))
                {
                    // For errors, the method name, message, screen name, date and icon tint all
                    // use the same error colour, with the alert icon.
                    case LogType.ERROR:
                        viewHolder.MethodName.SetTextColor(Color.ParseColor("#D9195A"));
                        viewHolder.MessageDescription.SetTextColor(Color.ParseColor("#D9195A"));
                        viewHolder.ScreenName.SetTextColor(Color.ParseColor("#D9195A"));
                        viewHolder.ImageItem.SetImageResource(Resource.Drawable.ic_alert);
                        viewHolder.ImageItem.SetColorFilter(Color.ParseColor("#D9195A"));
                        viewHolder.CreateDateTime.SetTextColor(Color.ParseColor("#D9195A"));
                        break;
                    // For comments, the texts start black and the comment icon is shown; the tint
                    // is then chosen from the message text.
                    case LogType.COMMENT:
                        viewHolder.MethodName.SetTextColor(Color.ParseColor("#000000"));
                        viewHolder.MessageDescription.SetTextColor(Color.ParseColor("#000000"));
                        viewHolder.ScreenName.SetTextColor(Color.ParseColor("#000000"));
                        viewHolder.ImageItem.SetImageResource(Resource.Drawable.ic_comment_black);
                        // This is a substring test on the upper-cased message, so "Rest call
                        // failed" matches. A match tints the icon and method name with the error
                        // colour; otherwise the name is black and the icon green.
                        if (!string.IsNullOrEmpty(item.Message) && item.Message.ToUpper().Contains("REST"))
                        {
                            viewHolder.ImageItem.SetColorFilter(Color.ParseColor("#D9195A"));
                            viewHolder.MethodName.SetTextColor(Color.ParseColor("#D9195A"));
                        }
                        else
                        {
                            viewHolder.MethodName.SetTextColor(Color.Black);
                            viewHolder.ImageItem.SetColorFilter(Color.Green);
                        }
                        break;
                    case LogType.WARNING:
                        // For warnings, only the icon and its yellow tint change.
                        viewHolder.ImageItem.SetImageResource(Resource.Drawable.round_warning_light_18);
                        viewHolder.ImageItem.SetColorFilter(Color.Yellow);
                        break;
                }
            }
            catch (Exception ex)
            {
                // A binding error is logged and sent to the handler, and the row is returned as
                // far as it was filled.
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
        /// This swaps the list reference without notifying the view; the caller must trigger the
        /// redraw.
        /// </summary>
        public void SetListToAdapter(List<BlackBoxModel> list)
        {
            ErrorsOrWarnnigsList = list;
        }

        //remove item from adapter
        public void RemoveItem(int position)
        {
            try
            {
                if (ErrorsOrWarnnigsList != null)
                {
                    // An out-of-range position makes RemoveAt throw. The handler receives the
                    // exception and the list stays as it was.
                    ErrorsOrWarnnigsList.RemoveAt(position);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, context);
            }
        }


        public BlackBoxModel GetItemAtPosition(int position)
        {
            // This throws ArgumentOutOfRangeException for a position outside 0..Count-1.
            return ErrorsOrWarnnigsList[position];
        }
    }
}
