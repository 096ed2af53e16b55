/*
 * Binds each answer option of one survey question to an editable row, and writes edits straight
 * back into the question's InnerOptions list, which the adapter holds by reference rather than as
 * a copy. Rows are recycled: event handlers are attached only when a row is first inflated, and on
 * every bind they find their item through the position stored in the row's RadioGroup Tag. Each
 * option row shows either a check box or a radio button, depending on the option's IsMultiChoice
 * flag. Deleting an option marks it with the Delete record state and hands it to the owning
 * SureryQuestionsDataAdapter, so the fragment's stored copy gets the same state. The option is
 * then dropped from the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Widget;
using Android.Views;
using Android.Content;
using Project9Android.Util;
using Project9Android.Models;

namespace Project9Android.Adapters
{
	public class SureryOptionsDataAdapter : BaseAdapter<ChoiceModel>
    {
        #region Fields

        /// <summary>
        /// Cast to Activity to inflate rows, and passed to ExceptionHandler when an error is
        /// reported.
        /// </summary>
        private BaseActivity context;
        private List<ChoiceModel> listOfSurveys;
        /// <summary>
        /// Owning question adapter, told about each removed option so the Delete state reaches the
        /// fragment's stored options.
        /// </summary>
        private SureryQuestionsDataAdapter surevyQuestionAdapter;
        private Activities.AddSurveyActivity.AddNewSurveyFragmentActivity surveyFragmentActivity;

        #endregion

        #region Constructors

        /// <summary>
        /// The backing list comes from surveyModel.InnerOptions, not from optionModelList. If
        /// InnerOptions is null, the adapter starts with no backing list.
        /// </summary>
        public SureryOptionsDataAdapter(BaseActivity context, SurveyModel surveyModel, List<ChoiceModel> optionModelList, SureryQuestionsDataAdapter surevyQuestionAdapter, Activities.AddSurveyActivity.AddNewSurveyFragmentActivity surveyFragmentActivity)
        {
            this.context = context;
            this.SurveyChooseModelList = surveyModel.InnerOptions;
            this.surevyQuestionAdapter = surevyQuestionAdapter;
            this.surveyFragmentActivity = surveyFragmentActivity;
        }
        #endregion

        #region Properties

        /// <summary>
        /// When no backing list is set, every get returns a new empty list. Count is then 0, and
        /// anything added to or removed from that returned list is not kept.
        /// </summary>
        public List<ChoiceModel> SurveyChooseModelList
        {
            get
            {
                if (listOfSurveys == null)
                {
                    return new List<ChoiceModel>();
                }
                return listOfSurveys;
            }
            set
            {
                listOfSurveys = value;
            }
        }

        public override int Count
        {
            get
            {
                return SurveyChooseModelList.Count;
            }
        }

        public override ChoiceModel this[int position]
        {
            get
            {
                return SurveyChooseModelList[position];
            }
        }

        /// <summary>
        /// Extends Java.Lang.Object so it can be stored in View.Tag and read back when Android
        /// hands a recycled row to GetView.
        /// </summary>
        public class ViewHolder : Java.Lang.Object
        {
            public EditText SureryOptionsTitle { get; set; }
            public RadioGroup RadioQuestionType { get; set; }
            public CheckBox MultipleQuetion { get; set; }
            public RadioButton SingleQuetion { get; set; }
            public ImageView ImageClose { get; set; }

        }
        #endregion

        #region Methods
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
            ViewHolder blogHolder = null;

            try
            {
                ChoiceModel item = SurveyChooseModelList[position];

                if (view == null)
                {
                    blogHolder = new ViewHolder();
                    view = ((Activity)context).LayoutInflater.Inflate(Resource.Layout.add_survey_options_item,parent,false);

                    blogHolder.SureryOptionsTitle = view.FindViewById<EditText>(Resource.Id.tblSureryOptionsTitle);
                    blogHolder.MultipleQuetion = view.FindViewById<CheckBox>(Resource.Id.chkMultipleQuestion);
                    blogHolder.SingleQuetion = view.FindViewById<RadioButton>(Resource.Id.rbtnSingleQuestion);
                    blogHolder.RadioQuestionType = view.FindViewById<RadioGroup>(Resource.Id.rgSurveyQuestionTyp);
                    blogHolder.ImageClose = view.FindViewById<ImageView>(Resource.Id.imgCloseSurveryOptions);

                    Utility.SetTypeFacePoppinsLight(context, blogHolder.SureryOptionsTitle,Android.Graphics.TypefaceStyle.Normal);

                    // Handlers are attached once per inflated row and outlive the position
                    // captured here. Each reads the current position from RadioQuestionType.Tag,
                    // which is rewritten on every bind, and uses the captured position only when
                    // that tag is unset. For example, a row built for position 0 and later reused
                    // for position 3 acts on option 3.
                    blogHolder.SingleQuetion.Click += delegate (object obj, EventArgs evt)
                    {
                        SurevyAnswerOptionsGroupChanged(obj, evt, blogHolder.RadioQuestionType.Tag == null ? position : System.Convert.ToInt32(blogHolder.RadioQuestionType.Tag.ToString()), view);
                    };
                    blogHolder.ImageClose.Click += delegate (object obj, EventArgs evt)
                    {
                        RemoveQuestionFromsSrvey_Click(obj, evt, blogHolder.RadioQuestionType.Tag == null ? position : System.Convert.ToInt32(blogHolder.RadioQuestionType.Tag.ToString()), view);
                    };
                    blogHolder.SureryOptionsTitle.AfterTextChanged += delegate (object obj, Android.Text.AfterTextChangedEventArgs evt)
                    {
                        AddorUpdateSurveyOption_AfterTextChange(obj, evt, blogHolder.RadioQuestionType.Tag == null ? position : System.Convert.ToInt32(blogHolder.RadioQuestionType.Tag.ToString()), view);
                    };
                    // Setting Checked from code fires this handler too. The bind code sets it from
                    // the model, so that write-back stores the value the model already holds.
                    blogHolder.MultipleQuetion.CheckedChange += delegate (object obj, CompoundButton.CheckedChangeEventArgs evt)
                    {

                        SelectSurveyMultipleOptionsSlected(obj, evt, blogHolder.RadioQuestionType.Tag == null ? position : System.Convert.ToInt32(blogHolder.RadioQuestionType.Tag.ToString()), view);
                    };
                    view.Tag = blogHolder;
                }
                else
                {
                    blogHolder = (ViewHolder)view.Tag;
                }
                if (null != view)
                {
                    // Dropping focus from a reused row keeps the cursor from staying in a field
                    // that is about to show another option's text.
                    view.ClearFocus();
                }
                // Must be set before Text and Checked below, because assigning them fires
                // AfterTextChanged and CheckedChange. Those handlers take their position from this
                // tag, so a stale tag would write the values into the wrong option.
                blogHolder.RadioQuestionType.Tag = position;

                blogHolder.SureryOptionsTitle.Text = string.IsNullOrEmpty(item.OptionContent) ? string.Empty : item.OptionContent;
                // Positions are zero-based, so the first row's hint reads Option 0.
                blogHolder.SureryOptionsTitle.Hint = "Option " + position;

                // Single-choice options show the radio button and hide the check box; multi-choice
                // options show the reverse.
                if (!item.IsMultiChoice)
                {
                    blogHolder.MultipleQuetion.Visibility = ViewStates.Gone;
                    blogHolder.SingleQuetion.Visibility = ViewStates.Visible;

                    if (item.IsSelected)
                    {
                        blogHolder.SingleQuetion.Checked = true;
                    }
                    else
                    {
                        blogHolder.SingleQuetion.Checked = false;
                    }
                }
                else
                {
                    blogHolder.MultipleQuetion.Visibility = ViewStates.Visible;
                    blogHolder.SingleQuetion.Visibility = ViewStates.Gone;
                    blogHolder.MultipleQuetion.Checked = item.IsSelected;
                }

                // The last row takes focus, so an option just appended at the end is ready for
                // typing.
                if (position == SurveyChooseModelList.Count - 1)
                {
                    blogHolder.SureryOptionsTitle.RequestFocus();
                }

            }

            catch (Exception ex)
            {
                // Errors are logged and reported, and the view returned may then be null or only
                // partly bound.
                global::Android.Util.Log.Debug("Error", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, context);
            }
            return view;

        }
        /// <summary>
        /// Gets the item.
        /// </summary>
        /// <returns>The item.</returns>
        /// <param name="position">Position.</param>
        public override Java.Lang.Object GetItem(int position)
        {
            // Returns the position boxed as a Java object, not the ChoiceModel; the indexer or
            // GetItemAtPosition gives the model.
            return position;
        }

        /// <summary>
        /// Gets the item identifier.
        /// </summary>
        /// <returns>The item identifier.</returns>
        /// <param name="position">Position.</param>
        public override long GetItemId(int position)
        {
            return position;
        }


        public ChoiceModel GetItemAtPosition(int position)
        {
            return SurveyChooseModelList[position];
        }
        /// <summary>
        /// Selects the survey multiple options slected.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        /// <param name="position">Position.</param>
        /// <param name="view">View.</param>
        private void SelectSurveyMultipleOptionsSlected(object sender, CompoundButton.CheckedChangeEventArgs e, int position, View view)
        {
            try
            {
                // Stores the box's state on the option, then redraws every row.
                SurveyChooseModelList[position].IsSelected = e.IsChecked;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                global::Android.Util.Log.Error("SURVEY EDITOR", ex.Message);
            }

        }
        /// <summary>
        /// Adds the orupdate survey option_ after text change.
        /// </summary>
        /// <param name="obj">Object.</param>
        /// <param name="evt">Evt.</param>
        /// <param name="position">Position.</param>
        /// <param name="view">View.</param>
        private void AddorUpdateSurveyOption_AfterTextChange(object obj, Android.Text.AfterTextChangedEventArgs evt, int position, View view)
        {
            try
            {
                EditText quetion = obj as EditText;
                // The sender is the row's EditText. Its whole current text replaces OptionContent
                // on every change.
                SurveyChooseModelList[position].OptionContent = quetion.Text;
            }
            catch (Exception ex)
            {
                global::Android.Util.Log.Error("SURVEY EDITOR", ex.Message);
                ExceptionHandler.Instance.HandleException(ex,context);
            }
        }
        /// <summary>
        /// Removes the question from sssrvey_ click.
        /// </summary>
        /// <param name="obj">Object.</param>
        /// <param name="evt">Evt.</param>
        /// <param name="position">Position.</param>
        /// <param name="view">View.</param>
        private void RemoveQuestionFromsSrvey_Click(object obj, EventArgs evt, int position, View view)
        {
            try
            {
                ChoiceModel class_PostAuthor = SurveyChooseModelList[position];
                // The Delete state is set before the call so that UpdatedInnerOptionItems can copy
                // it onto the fragment's matching stored option.
                class_PostAuthor.RecordState = RecordState.Delete.ToString();

                surevyQuestionAdapter.UpdatedInnerOptionItems(surveyFragmentActivity, class_PostAuthor);

                // Removing from the shared list also removes the option from the question's
                // InnerOptions. The refresh then rewrites each row's tag, so later rows move up
                // one position.
                SurveyChooseModelList.Remove(class_PostAuthor);
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                global::Android.Util.Log.Error("SURVEY EDITOR", ex.Message);
            }

        }

        private void SurevyAnswerOptionsGroupChanged(object sender, EventArgs e, int position, View view)
        {
            try
            {
                // ToList forces the assignment lambda to run on every option; a bare Select is
                // lazy and would clear nothing. Clearing all options and then setting one keeps at
                // most one selected, since each radio button sits in its own row. Example: with
                // options 0 and 2 selected, clicking row 1 leaves only option 1 selected.
                SurveyChooseModelList.Select(m => m.IsSelected = false).ToList();
                SurveyChooseModelList[position].IsSelected = true;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                global::Android.Util.Log.Error("SURVEY EDITOR", ex.Message);
            }

        }
        #endregion
    }


}
