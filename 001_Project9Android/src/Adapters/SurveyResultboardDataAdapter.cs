/*
 * Shows survey results in a ListView made of question header rows and option rows. Each option row
 * has a progress bar of the option's votes out of the total, a "X of Y votes" label, and a
 * disabled checkbox or radio button marking whether this option was chosen. The view type comes
 * from parsing each entry's ItemType into 0 or 1, and widgets are cached in holders stored in each
 * row's Tag. Long-pressing an option's progress bar vibrates, serializes that entry to JSON and
 * opens EngagedActivity with it. The adapter only reads ListOfThreads and changes none of its
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Com.Squareup.Picasso;
using Newtonsoft.Json;
using Project9Android.Activities;
using Project9Android.Models;
using Project9Android.Util;

namespace Project9Android.Adapters
{
	public class SurveyResultboardDataAdapter : BaseAdapter<CustomSurveyModel>
	{
        /// <summary>
        /// Cast to Activity for inflating rows, and used to read resources and start
        /// EngagedActivity.
        /// </summary>
        BaseActivity context;

        public SurveyResultboardDataAdapter(BaseActivity context, List<CustomSurveyModel> chatThreads)
		{
			this.context = context;
			// The caller's list object itself is stored, not a copy; it can mix header and option
			// entries.
			this.ListOfThreads = chatThreads;
            var  listViewsData=ListOfThreads.Where(m => m.ItemType == ItemType.ListItem.ToString()).ToList();
        }

        public List<CustomSurveyModel> ListOfThreads { get; set; }

        /// <summary>
        /// Separate view types keep header and option rows from being recycled into each other, so
        /// the Tag casts in GetView match.
        /// </summary>
        public override int ViewTypeCount
        {
            get
            {
                return 2;        
            }
        }


        public override int Count
        {
            get
            { 
                return ListOfThreads.Count;
            }
        }

        public override CustomSurveyModel this[int position]
        {
            get
            {
                return ListOfThreads[position];
            }
        }

        /// <summary>
        /// An ItemType that parses to neither case, or that throws while parsing, falls back to 0
        /// and is drawn as a header.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            int type = 0;
            try
            {
                switch (Utility.ParseEnum<ItemType>(this.GetItemAtPosition(position).ItemType))
                {
                    case ItemType.ListHeader:
                        {
                            type = 0;
                        }
                    break;
                    case ItemType.ListItem:
                        {
                            type = 1;
                        }
                    break;
                }
              
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("YUVA KERATALU",ex.Message);
                ExceptionHandler.Instance.HandleException(ex,this.context);
            }
            return type;
        }


        /// <summary>
        /// Header rows return early from their case; option rows break out of the switch and return
        /// at the end.
        /// </summary>
        public override View GetView (int position, View convertView, ViewGroup parent)
        {
            View viewItem = convertView;


            try
            {
                CustomSurveyModel dataItem = this.ListOfThreads[position];
                int listViewItemType = GetItemViewType(position);


                switch (listViewItemType)
                {
                    case 0:
                        {
                            ViewHolder viewHolder = null;
                            // With no recycled row, the layout is inflated once and its lookups
                            // are cached in the Tag for later binds.
                            if (viewItem == null)
                            {
                                viewHolder = new ViewHolder();
                                viewItem = ((Activity)context).LayoutInflater.Inflate(Resource.Layout.list_survey_item, parent, false);


                                viewHolder = new ViewHolder();
                                viewHolder.SenderName = viewItem.FindViewById(Resource.Id.txt_option_names) as TextView;
                                Utility.SetTypeFacePoppinsLight(this.context, viewHolder.SenderName, TypefaceStyle.Normal);

                                viewItem.Tag = viewHolder;
                            }
                            else
                                viewHolder = (ViewHolder)viewItem.Tag;

							// The @ is only a verbatim identifier prefix and changes nothing;
							// QuetionName "Age" shows as "Q)Age", with no dot as in the answering
							// list.
							viewHolder.SenderName.Text ="Q)"+@dataItem.QuetionName;
                            return viewItem;
                        }
                    case 1:
                        {
                            ScheduleViewHolder viewHolder = null;
                            if (viewItem == null)
                            {
                                viewHolder = new ScheduleViewHolder();
                                viewItem = ((Activity)context).LayoutInflater.Inflate(Resource.Layout.grid_survey_item, parent, false);

                                viewHolder.ProgressBarResult = viewItem.FindViewById(Resource.Id.progressBar) as ProgressBar;
                                viewHolder.TotalCounst = viewItem.FindViewById<TextView>(Resource.Id.txt_option_name); 
                                viewHolder.MutipuleAnswerType = viewItem.FindViewById(Resource.Id.multiplechk) as CheckBox;
                                viewHolder.SingleAnswerType = viewItem.FindViewById(Resource.Id.singlechk) as RadioButton;
                                viewHolder.TotalVotesPeople = viewItem.FindViewById(Resource.Id.txt_option_votes) as TextView;

                                // Attached only at inflation, so a recycled row keeps its first
                                // delegate. The delegate reads the bar's Tag, refreshed below, to
                                // find the current entry.
                                viewHolder.ProgressBarResult.LongClick += delegate (object obj, View.LongClickEventArgs sen)
                                {
                                    ShowAllVotedUserForSurvey(obj, sen, viewHolder.ProgressBarResult.Tag == null ? position : Convert.ToInt32(viewHolder.ProgressBarResult.Tag.ToString()));

                                };
                                Utility.SetTypeFacePoppinsLight(this.context, viewHolder.TotalVotesPeople,TypefaceStyle.Normal);
                                Utility.SetTypeFacePoppinsLight(this.context, viewHolder.TotalCounst, TypefaceStyle.Normal);
                                viewItem.Tag = viewHolder;
                            }
                            else
                                viewHolder = (ScheduleViewHolder)viewItem.Tag;

                            // Must be reset on every bind, otherwise a recycled row would open the
                            // entry it first showed.
                            viewHolder.ProgressBarResult.Tag = position;
                            // Max is the question's total votes and Progress is this option's
                            // votes, both cast to int. For example, TotalVotes 12 and VotersCount
                            // 3 fill a quarter of the bar.
                            viewHolder.ProgressBarResult.Max = (int)dataItem.TotalVotes;
                            viewHolder.ProgressBarResult.Progress = (int)dataItem.VotersCount;
                            viewHolder.TotalCounst.Text = dataItem.OptionTitle.ToString();
                            // For the same numbers, the label reads "3 of 12 votes".
                            viewHolder.TotalVotesPeople.Text = dataItem.VotersCount.ToString()+" of "+ dataItem.TotalVotes.ToString()+ " votes"; 
                            Android.Content.Res.Resources res = context.Resources;
                            Drawable drawable = res.GetDrawable(Resource.Drawable.progress_drawable_prod);
                            // Only the exact AnswerType "multiple" shows the checkbox; any other
                            // value, including null or empty, shows the radio button.
                            if (!string.IsNullOrEmpty(dataItem.AnswerType) && dataItem.AnswerType.Equals("multiple"))
                            {
                                viewHolder.MutipuleAnswerType.Visibility = Android.Views.ViewStates.Visible;
                                viewHolder.SingleAnswerType.Visibility = Android.Views.ViewStates.Gone;

                            }
                            else
                            {
                                viewHolder.MutipuleAnswerType.Visibility = Android.Views.ViewStates.Gone;
                                viewHolder.SingleAnswerType.Visibility = Android.Views.ViewStates.Visible;
                            }
                            // Any non-empty IsSelectedAsAnswer marks the option as chosen. The
                            // empty case unchecks both controls, so a recycled row does not keep
                            // an old check.
                            if (!string.IsNullOrEmpty(dataItem.IsSelectedAsAnswer))
                            {
                                viewHolder.SingleAnswerType.Checked = true;
                                viewHolder.MutipuleAnswerType.Checked = true;
                            }
                            else
                            {
                                viewHolder.SingleAnswerType.Checked = false;
                                viewHolder.MutipuleAnswerType.Checked = false;
                            }
                            // The controls only display the answer: with clicks disabled, tapping
                            // them cannot change the check state on this results screen.
                            viewHolder.SingleAnswerType.Clickable = false;
                            viewHolder.MutipuleAnswerType.Clickable = false;

                            // Non-focusable children leave focus and row clicks to the ListView
                            // row instead of the controls.
                            viewHolder.SingleAnswerType.Focusable = false;
                            viewHolder.MutipuleAnswerType.Focusable = false;

                            break;
                        }
                }
            }
            catch (System.Exception ex)
            {
                Android.Util.Log.Debug("Error", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, this.context);
            }
            return viewItem;
        }

        /// <summary>
        /// Returns the position boxed as a Java object, not the model; GetItemAtPosition returns
        /// the entry itself.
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
        /// Get The Item At Position
        /// </summary>
        /// <param name="position">Position().</param>
        public CustomSurveyModel GetItemAtPosition(int position)
        {
            return ListOfThreads[position];
        }


       
        /// <summary>
        /// Cached widget for a header row's question text.
        /// </summary>
        public class ViewHolder : Java.Lang.Object
        {
            public TextView SenderName { get; set; }
        }

        /// <summary>
        /// Cached widgets for an option row: the vote bar, the option title, the two answer
        /// controls and the vote count label.
        /// </summary>
        public class ScheduleViewHolder : Java.Lang.Object         
        {
            public ProgressBar ProgressBarResult { get; set; }

            public TextView TotalCounst { get; set; }

            public CheckBox MutipuleAnswerType { get; set; }

            public RadioButton SingleAnswerType { get; set; }
            public TextView TotalVotesPeople { get; set; }
        }

        #region VOtingSuvery Methods

        /// <summary>
        /// Shows the members of all voted member on SurvayResult
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        /// <param name="position">Position.</param>
        void ShowAllVotedUserForSurvey(object sender, EventArgs e, int position)
        {
            try
            {
                // Vibrates to show that the long press was recognised before the new screen opens.
                Utility.VibrateMe(this.context);

                var optionItem = ListOfThreads[position];

                Intent votedUsersActivity = new Intent(this.context, typeof(EngagedActivity));

                // The whole entry is sent as a Newtonsoft JSON string, so EngagedActivity has to
                // deserialize it back into a CustomSurveyModel-shaped object.
                votedUsersActivity.PutExtra("VotedData", JsonConvert.SerializeObject(optionItem));

                // Tells EngagedActivity which kind of engagement list to show for this entry.
                votedUsersActivity.PutExtra("ActionType", "Vote");

                this.context.StartActivity(votedUsersActivity);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this.context);
            }


        }
        #endregion
       
    }
}
