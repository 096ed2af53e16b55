/*
 * Shows a flat list of survey entries in a ListView: header rows show a question, and option rows
 * show one answer as a checkbox or a radio button the user can tap. GetItemViewType turns each
 * entry's ItemType string into view type 0 (header) or 1 (option). GetView then inflates the
 * matching layout and caches its widgets in a holder stored in the row's Tag. Tapping an option
 * calls one of the two selection handlers. Each changes IsSelectedAsAnswer and OptionDataModel.F1
 * on entries of OptionsListModel and then calls NotifyDataSetChanged, so visible rows are rebound
 * from that list. The list given to the constructor is kept by reference, so the caller sees these
 * changes in its own list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Graphics;

using Android.Views;
using Android.Widget;
using Com.Squareup.Picasso;
using Project9Android.Models;
using Project9Android.Util;


namespace Project9Android.Adapters
{
	public class SurveyQuestionsAndAnswersDataAdapter : BaseAdapter<CustomSurveyModel>
	{
        /// <summary>
        /// Cast to Activity for inflating rows, and also passed to the typeface helpers and the
        /// exception handler.
        /// </summary>
        BaseActivity	context;
		public SurveyQuestionsAndAnswersDataAdapter(BaseActivity context, List<CustomSurveyModel> chatThreads)
		{
			this.context = context;
			// The caller's list object itself is stored, not a copy, so selections made here are
			// written into it.
			this.OptionsListModel = chatThreads;
		}

        /// <summary>
        /// With two view types, the ListView recycles header rows only as header rows and option
        /// rows only as option rows, so the Tag cast in GetView always meets the holder type it
        /// expects.
        /// </summary>
        public override int ViewTypeCount
        {
            get
            {

                return 2;
            }
        }

        /// <summary>
        /// Holds header and option entries together; the selection handlers find an option's
        /// siblings by matching QuetionId in this list.
        /// </summary>
        public List<CustomSurveyModel> OptionsListModel { get; set; }
        public override int Count
        {
            get
            { 
                return OptionsListModel.Count;
            }
        }

        public override CustomSurveyModel this[int position]
        {
            get
            {
                return OptionsListModel[position];
            }
        }

        /// <summary>
        /// type starts at 0, so an ItemType that parses to neither case, or one that throws while
        /// parsing (the exception is logged and handled), is drawn as a header row.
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


        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View viewItem = convertView;


            try
            {
                CustomSurveyModel dataItem = this.OptionsListModel[position];
                // The view type decides which layout and holder are used; a recycled convertView
                // of that type already carries the matching holder in its Tag.
                int listViewItemType = GetItemViewType(position);


                switch (listViewItemType)
                {
                    case 0:
                        {
                            ViewHolder viewHolder = null;
                            // A null convertView means there is no recycled row. The layout is
                            // inflated once and its widgets are cached in a holder stored in the
                            // Tag, so later reuse skips FindViewById.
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

					
							// For example, QuetionName "Age" is shown as "Q).Age".
							viewHolder.SenderName.Text = "Q)."+dataItem.QuetionName;
                            // The header branch returns here; the option branch breaks out and
                            // returns viewItem at the end of the method.
                            return viewItem;
                        }
                    case 1:
                        {
                            ScheduleViewHolder viewHolder = null;
                            if (viewItem == null)
                            {
                                viewHolder = new ScheduleViewHolder();
                                viewItem = ((Activity)context).LayoutInflater.Inflate(Resource.Layout.survay_option_item_selection, parent, false);

                                viewHolder.EventName = viewItem.FindViewById(Resource.Id.eventName) as TextView;
                                viewHolder.MutipuleAnswerType = viewItem.FindViewById(Resource.Id.multiplechk) as CheckBox;
                                viewHolder.SingleAnswerType = viewItem.FindViewById(Resource.Id.singlechk) as RadioButton;
                                viewHolder.LinearSelectedIndication = viewItem.FindViewById(Resource.Id.lineaselecte) as LinearLayout;

                                // Handlers are attached only when a row is first inflated, so a
                                // recycled row keeps the delegates from its first use. They read
                                // the control's Tag, which is refreshed on every bind, and fall
                                // back to the captured position only while Tag is still null.
                                viewHolder.SingleAnswerType.Click += delegate(object obj, EventArgs evt)
                                {
                                    SurveySingleAnswersSelection_Click(obj, evt, viewHolder.SingleAnswerType.Tag == null ? position : Convert.ToInt32(viewHolder.SingleAnswerType.Tag.ToString()),viewItem);

                                };

                                viewHolder.MutipuleAnswerType.Click += delegate(object obj, EventArgs evt)
                                {
                                    SurveyMutltipuleAnswersSelection_Click(obj, evt,  viewHolder.MutipuleAnswerType.Tag == null ? position : Convert.ToInt32(viewHolder.MutipuleAnswerType.Tag.ToString()),viewItem);
                                };

								Utility.SetTypeFacePoppinsLight(this.context, viewHolder.MutipuleAnswerType,TypefaceStyle.Normal);
								Utility.SetTypeFacePoppinsLight(this.context, viewHolder.SingleAnswerType, TypefaceStyle.Normal);

	
                                viewItem.Tag = viewHolder;
                            }
                            else
                                viewHolder = (ScheduleViewHolder)viewItem.Tag;

                            // These Tags must be reset on every bind because the click delegates
                            // use them to find which entry to change.
                            viewHolder.MutipuleAnswerType.Tag = position;
                            viewHolder.SingleAnswerType.Tag = position;

                            // Only the exact value "multiple" shows the checkbox; null, empty or
                            // any other AnswerType shows the radio button. The hidden control is
                            // set to Gone, not Invisible.
                            if (!string.IsNullOrEmpty(dataItem.AnswerType) && dataItem.AnswerType.Equals("multiple"))
                            {
                                viewHolder.MutipuleAnswerType.Visibility = Android.Views.ViewStates.Visible;
                                viewHolder.MutipuleAnswerType.Text = dataItem.OptionDataModel.Name;
                                viewHolder.SingleAnswerType.Visibility = Android.Views.ViewStates.Gone;

                            }
                            else
                            {
                                viewHolder.MutipuleAnswerType.Visibility = Android.Views.ViewStates.Gone;
                                viewHolder.SingleAnswerType.Visibility = Android.Views.ViewStates.Visible;
                                viewHolder.SingleAnswerType.Text = dataItem.OptionDataModel.Name;
                            }
                            // Any non-empty IsSelectedAsAnswer counts as selected and gives a
                            // light blue background with both controls checked (only one is
                            // visible). An empty value gives white and unchecked, which also
                            // clears state left behind on a recycled row.
                            if (string.IsNullOrEmpty(dataItem.IsSelectedAsAnswer))
                            {
                                viewHolder.LinearSelectedIndication.SetBackgroundColor(Android.Graphics.Color.ParseColor("#ffffff"));
                                viewHolder.MutipuleAnswerType.Checked = false;
                                viewHolder.SingleAnswerType.Checked = false;
                            }
                            else
                            {
                                viewHolder.LinearSelectedIndication.SetBackgroundColor(Android.Graphics.Color.ParseColor("#E3F2FD"));
                                
                                viewHolder.SingleAnswerType.Checked = true;

								viewHolder.SingleAnswerType.Focusable = true;

								viewHolder.MutipuleAnswerType.Checked = true;

                            }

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
        /// Returns the position boxed as a Java object; use the typed indexer or GetItemAtPosition
        /// to get the model.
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
            return OptionsListModel[position];
        }


       
        /// <summary>
        /// Cached widget for a header row's question text.
        /// </summary>
        public class ViewHolder : Java.Lang.Object
        {
            public TextView SenderName { get; set; }
        }

        /// <summary>
        /// Cached widgets for an option row; this adapter fills EventName, the two answer controls
        /// and LinearSelectedIndication.
        /// </summary>
        public class ScheduleViewHolder : Java.Lang.Object         
        {
            public TextView TotalCounst { get; set; }
            public ProgressBar ProgressBarResult { get; set; }

            public TextView EventName { get; set; }

            public CheckBox MutipuleAnswerType { get; set; }

            public RadioButton SingleAnswerType { get; set; }

            public LinearLayout LinearSelectedIndication{ get; set; }

            public LinearLayout LinearResultPoll { get; set; }
			public TextView TotalVotesPeople { get; set; }
        }

        #region VOtingSuvery Methods

        /// <summary>
        /// Toggles the selection of a multiple choice option
        /// </summary>
        /// <param name="obj">Sender.</param>
        /// <param name="evt">E.</param>
        /// <param name="position">Position.</param>
        /// <param name="view">View.</param>
        void SurveyMutltipuleAnswersSelection_Click(object obj, EventArgs evt, int position, View view)
        {
            try
            {
                var filterItems = OptionsListModel.Where(m => m.QuetionId == (OptionsListModel[position].QuetionId)).ToList();

                // Toggles this option only: empty becomes "true" and any non-empty value becomes
                // empty. Other options of the same question are left alone, so several can be
                // selected at once.
                OptionsListModel[position].IsSelectedAsAnswer = string.IsNullOrEmpty(OptionsListModel[position].IsSelectedAsAnswer) ? "true" : string.Empty;

                // F1 is toggled on its own rule: only an exact "true" becomes empty and anything
                // else becomes "true". If F1 and IsSelectedAsAnswer start out of step, they stay
                // out of step.
                OptionsListModel[position].OptionDataModel.F1 = !string.IsNullOrEmpty(OptionsListModel[position].OptionDataModel.F1) && OptionsListModel[position].OptionDataModel.F1.Equals("true") ? string.Empty : "true";


                // Rebinds the visible rows so the background and check state follow the changed
                // values.
                this.NotifyDataSetChanged();


            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this.context);
            }
        }



        /// <summary>
        /// Selects a single choice option and clears the other options of the question
        /// </summary>
        /// <param name="obj">Sender.</param>
        /// <param name="evt">E.</param>
        /// <param name="position">Position.</param>
        /// <param name="view">View.</param>
        void SurveySingleAnswersSelection_Click(object obj, EventArgs evt, int position, View view)
        {
            try
            {
                // The sender's Tag is set on every bind. If it is missing, the exception thrown
                // here skips every change below and goes to the handler.
                var answerType = (obj as RadioButton).Tag.ToString();
                
                // Collects the option entries, not the header, that share the tapped entry's
                // QuetionId. The tapped entry is included when its ItemType string is "ListItem".
                var filterItems = OptionsListModel.Where(m => m.QuetionId == (OptionsListModel[position].QuetionId) && m.ItemType.Equals(ItemType.ListItem.ToString())).ToList();

                // ToList forces the lazy Select to run, so the assignment clears
                // IsSelectedAsAnswer on every option of the question.
                filterItems.Select(m => m.IsSelectedAsAnswer = string.Empty).ToList();


				// The tapped entry was just cleared along with its siblings, so this yields
				// "true". Tapping an already selected radio button keeps it selected instead of
				// deselecting it.
				OptionsListModel[position].IsSelectedAsAnswer = !string.IsNullOrEmpty(OptionsListModel[position].IsSelectedAsAnswer) && OptionsListModel[position].IsSelectedAsAnswer.Equals("true") ? string.Empty : "true";

				// F1 is cleared on every option of this question before the tapped option's F1
				// is set.
				filterItems.Where(m=>m.OptionDataModel!=null).Select(o => o.OptionDataModel.F1 = string.Empty).ToList();
				// After the clearing above, F1 here is empty, so it is set to "true". This leaves
				// exactly one option of the question with F1 "true".
				OptionsListModel[position].OptionDataModel.F1 = !string.IsNullOrEmpty(OptionsListModel[position].OptionDataModel.F1) && OptionsListModel[position].OptionDataModel.F1.Equals("true") ? string.Empty : "true";

				// Rebinds the rows so the cleared siblings lose their highlight and the tapped
				// option shows it.
				this.NotifyDataSetChanged();

               
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this.context);
            }
        }
        #endregion



       
    }
}
