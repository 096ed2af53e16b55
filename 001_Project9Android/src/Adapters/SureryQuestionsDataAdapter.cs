/*
 * Builds the editable list of survey questions. Each row holds a title field, a single or multiple
 * choice switch and a nested ListView of answer options run by its own SureryOptionsDataAdapter.
 * The nested adapter is created once per inflated row and re-pointed at the bound question's
 * InnerOptions on every GetView, so both adapters edit the same option lists held by the
 * SurveyModel objects. Row handlers are wired only at inflation and resolve their question through
 * the position stored in the RadioGroup Tag. Options are added through the footer's Add Option
 * link, which enforces blank, count and uniqueness rules; removed questions are reported to
 * AddNewSurveyFragmentActivity.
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
using Project9Entities.Entities;

namespace Project9Android.Adapters
{
	public class SureryQuestionsDataAdapter : BaseAdapter<SurveyModel>
    {
        #region Fields

        private BaseActivity context;
        /// <summary>
        /// Holds the caller's list by reference. When it is unset, the property getter hands out a
        /// new empty list on each read.
        /// </summary>
        private List<SurveyModel> listOfSurveys;
        /// <summary>
        /// Passed down to every nested options adapter, and told through UpdatedSurveyItems about
        /// each removed question.
        /// </summary>
        private Activities.AddSurveyActivity.AddNewSurveyFragmentActivity surveyFragmentActivity;

        #endregion

        #region Constructors

        public SureryQuestionsDataAdapter(BaseActivity context, List<SurveyModel> surveyModelList, Activities.AddSurveyActivity.AddNewSurveyFragmentActivity surveyFragment)
        {
            this.context = context;
            this.SurveyQuetionsList = surveyModelList;
            surveyFragmentActivity = surveyFragment;
        }
        #endregion

        #region Properties

        public List<SurveyModel> SurveyQuetionsList
        {
            get
            {
                if (listOfSurveys == null)
                {
                    return new List<SurveyModel>();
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
                return SurveyQuetionsList.Count;
            }
        }

        public override SurveyModel this[int position]
        {
            get
            {
                return SurveyQuetionsList[position];
            }
        }

        /// <summary>
        /// Besides the row's views, the holder keeps the nested options adapter, so a recycled row
        /// reuses it instead of building a new one.
        /// </summary>
        public class ViewHolder : Java.Lang.Object
        {
            public EditText SureryQuestions { get; set; }
            public ListView OptionsListview { get; set; }
            public RadioGroup RadioQuestionType { get; set; }
            public RadioButton MultipleQuetion { get; set; }
            public RadioButton SingleQuetion { get; set; }
            public SureryOptionsDataAdapter SureryOptionsdataAdapter { get; set; }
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
                SurveyModel item = SurveyQuetionsList[position];
              
                if (view == null)
                {
                    blogHolder = new ViewHolder();
                    view = ((Activity)context).LayoutInflater.Inflate(Resource.Layout.add_survey_quetions_item, parent, false);

                    blogHolder.SureryQuestions = view.FindViewById<EditText>(Resource.Id.tblSureryQuestions);
                    blogHolder.RadioQuestionType = view.FindViewById<RadioGroup>(Resource.Id.rgSurveyQuestionTyp);
                    blogHolder.OptionsListview = view.FindViewById<ListView>(Resource.Id.lstViewOptions);
                    blogHolder.MultipleQuetion = view.FindViewById<RadioButton>(Resource.Id.rbtnMultipleQuestion);
                    // These tags let SurveyTypeSelection_Click tell which of the two buttons
                    // raised the click.
                    blogHolder.MultipleQuetion.Tag = "multiple";
                    blogHolder.SingleQuetion = view.FindViewById<RadioButton>(Resource.Id.rbtnSingleQuestion);
                    blogHolder.SingleQuetion.Tag = "single";
                    blogHolder.ImageClose = view.FindViewById<ImageView>(Resource.Id.imgCloseSurveryOptions);
                    Utility.SetTypeFacePoppinsLight(context, blogHolder.SureryQuestions, Android.Graphics.TypefaceStyle.Normal);

                    // The footer is added before the adapter is assigned below. On releases before
                    // API level 19, ListView only accepts a footer added before its adapter is
                    // set.
                    var innerFooterView = ((Activity)context).LayoutInflater.Inflate(Resource.Layout.add_options_footer, null);
                    innerFooterView.FindViewById<TextView>(Resource.Id.tvAddOption).Text = "Add Option";
                    blogHolder.OptionsListview.AddFooterView(innerFooterView);

                    // On a fresh row the tag is normally unset, so this is the current position.
                    // InnerOptions is created when null so the nested adapter gets a real list to
                    // add to and remove from, not the throwaway list its getter would return.
                    int innerOptionposition = blogHolder.RadioQuestionType.Tag == null ? position : System.Convert.ToInt32(blogHolder.RadioQuestionType.Tag.ToString());
                    var outerModel = SurveyQuetionsList[innerOptionposition];
                    if (outerModel.InnerOptions == null)
                    {
                        outerModel.InnerOptions = new List<ChoiceModel>();
                    }
                    blogHolder.SureryOptionsdataAdapter = new SureryOptionsDataAdapter(context, outerModel, outerModel.InnerOptions, this, surveyFragmentActivity);
                    blogHolder.OptionsListview.Adapter = blogHolder.SureryOptionsdataAdapter;

                    // Passes the nested adapter held in the holder. The item captured at inflation
                    // is passed too, but the add itself works from the tag position.
                    innerFooterView.FindViewById<TextView>(Resource.Id.tvAddOption).Click += delegate (object send, EventArgs obj)
                    {
                        
                        AddSurveryQuestion_Click(send, obj, view, blogHolder.SureryOptionsdataAdapter, item, blogHolder.RadioQuestionType.Tag == null ? position : System.Convert.ToInt32(blogHolder.RadioQuestionType.Tag.ToString()),item.InnerOptions);
                    };
                    blogHolder.SureryQuestions.AfterTextChanged += delegate (object obj, Android.Text.AfterTextChangedEventArgs evt)
                    {
                        AddorUpdateSurveyQuestion_AfterTextChange(obj, evt, blogHolder.RadioQuestionType.Tag == null ? position : System.Convert.ToInt32(blogHolder.RadioQuestionType.Tag.ToString()), view,blogHolder.SureryOptionsdataAdapter);
                    };
                    blogHolder.ImageClose.Click += delegate (object obj, EventArgs evt)
                    {
                        RemoveQuestionFromsSrvey_Click(obj, evt, blogHolder.RadioQuestionType.Tag == null ? position : System.Convert.ToInt32(blogHolder.RadioQuestionType.Tag.ToString()), view);
                    };

                    blogHolder.SingleQuetion.Click += delegate (object obj, EventArgs evt)
                    {

                        SurveyTypeSelection_Click(obj, evt,blogHolder.RadioQuestionType.Tag == null ? position : System.Convert.ToInt32(blogHolder.RadioQuestionType.Tag.ToString()), view);
                    };
                    blogHolder.MultipleQuetion.Click += delegate (object obj, EventArgs evt)
                    {

                        SurveyTypeSelection_Click(obj, evt, blogHolder.RadioQuestionType.Tag == null ? position : System.Convert.ToInt32(blogHolder.RadioQuestionType.Tag.ToString()), view);
                    };

                    Utility.SetTypeFacePoppinsLight(context, blogHolder.SureryQuestions, Android.Graphics.TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(context, blogHolder.MultipleQuetion, Android.Graphics.TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(context, blogHolder.SingleQuetion, Android.Graphics.TypefaceStyle.Normal);
                    view.Tag = blogHolder;
                }
                else
                {
                    blogHolder = (ViewHolder)view.Tag;
                }
                if (null != view)
                {
                    view.ClearFocus();
                }
                // Set before Text, because assigning Text fires AfterTextChanged, whose handler
                // takes its position from this tag to decide which question gets the title.
                blogHolder.RadioQuestionType.Tag = position;
                // Zero-based, so the first question's hint reads Survey Question 0.
                blogHolder.SureryQuestions.Hint = "Survey Question " + position;
                blogHolder.SureryQuestions.Text = item.SurveyQuestionTitle;
                // A missing SurveyType counts as multiple. The mode is pushed onto every option's
                // IsMultiChoice so nested rows show check boxes for multiple and radio buttons for
                // single; ToList forces those lazy Select assignments to run.
                if (string.IsNullOrEmpty(item.SurveyType) || item.SurveyType.Equals("multiple"))
                {
                    blogHolder.MultipleQuetion.Checked = true;
                    item.InnerOptions?.Select(m => m.IsMultiChoice = true).ToList();
                }
                else
                {
                    blogHolder.SingleQuetion.Checked = true;
                    item.InnerOptions?.Select(m => m.IsMultiChoice = false).ToList();
                }
                // Re-points the nested adapter at this question's options, which matters when the
                // row was recycled from another question. If InnerOptions is null, the nested
                // adapter shows no rows.
                blogHolder.SureryOptionsdataAdapter.SurveyChooseModelList = item.InnerOptions;
                blogHolder.SureryOptionsdataAdapter.NotifyDataSetChanged();

                if (position == SurveyQuetionsList.Count - 1)
                {
                    // The last question row takes focus, so a newly appended question is ready for
                    // typing.
                    blogHolder.SureryQuestions.RequestFocus();
                }

            }
            
            catch (Exception ex)
            {
                // Errors are logged and reported, and the returned view may be null or partly
                // bound.
                global::Android.Util.Log.Debug("Error", ex.Message);
                ExceptionHandler.Instance.HandleException(ex,context);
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
            // Returns the boxed position, not the SurveyModel; the indexer or GetItemAtPosition
            // gives the model.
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


        public SurveyModel GetItemAtPosition(int position)
        {
            return SurveyQuetionsList[position];
        }
        /// <summary>
        /// Updateds the survey options.
        /// </summary>
        /// <param name="item">Item.</param>
        public void UpdatedSurveyOptions(ChoiceModel item = null)
        {
            try
            {
                // Checks the backing field, because the property would hide a missing list behind
                // a new empty one.
                if (this.listOfSurveys == null || this.listOfSurveys.Count <= 0 ) {
                    return;
                }
                if ((this.SurveyQuetionsList != null && this.SurveyQuetionsList.Count > 0 && item != null))
                {
                    // The first match across all questions is returned. A question whose
                    // InnerOptions is null is skipped.
                    var model = this.SurveyQuetionsList.SelectMany(m => m.InnerOptions ?? Enumerable.Empty<ChoiceModel>()).Where(t => t.Id.Equals(item.Id)).FirstOrDefault();
                    if (model != null)
                        model.RecordState = RecordState.Delete.ToString();
                }         
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this.context);
            }
        }
        /// <summary>
        /// Updateds the inner option items.
        /// </summary>
        /// <param name="tblViewOptions">Table view options.</param>
        /// <param name="choice">Choice.</param>
        public void UpdatedInnerOptionItems(Activities.AddSurveyActivity.AddNewSurveyFragmentActivity tblViewOptions, ChoiceModel choice = null)
        {
            // Copies choice.RecordState onto the first entry of the fragment's optionsSqlite with
            // the same Id. Nothing changes when choice is null, optionsSqlite is null or empty, or
            // no Id matches. SureryOptionsDataAdapter calls this after setting the state to
            // Delete.
            try
            {
                if (this.SurveyQuetionsList == null)
                {
                    return;
                }
                if ((tblViewOptions.optionsSqlite != null && tblViewOptions.optionsSqlite.Count > 0 && choice != null))
                {
                    var model = tblViewOptions.optionsSqlite.Where(m => m.Id.Equals(choice.Id))?.FirstOrDefault();
                    if (model != null)
                        model.RecordState = choice.RecordState;
                }

            }
            catch (System.Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this.context);
            }
        }
        /// <summary>
        /// Adds the orupdate survey question_ after text change.
        /// </summary>
		/// <param name="obj">Object.</param>
		/// <param name="evt">Evt.</param>
		/// <param name="position">Position.</param>
		/// <param name="view">View.</param>
        private void AddorUpdateSurveyQuestion_AfterTextChange(object obj, Android.Text.AfterTextChangedEventArgs evt, int position, View view,SureryOptionsDataAdapter sureryOptionsDataAdapter)
        {
            try
            {
                EditText quetion = obj as EditText;
                // The sender is the row's EditText, and its full current text replaces the
                // question title on every change.
                SurveyQuetionsList[position].SurveyQuestionTitle = quetion.Text;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, context);
                global::Android.Util.Log.Error("SURVEY EDITOR", ex.Message);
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
                // The question is removed first and then passed to the fragment's
                // UpdatedSurveyItems. After the refresh every later question moves up one place
                // and its row tag is rewritten. Example: removing position 1 of three questions
                // makes the former position 2 the new position 1.
                SurveyModel class_PostAuthor = SurveyQuetionsList[position];
                SurveyQuetionsList.Remove(class_PostAuthor);
                surveyFragmentActivity.UpdatedSurveyItems(class_PostAuthor);
                NotifyDataSetChanged();

            }
            catch (Exception ex)
            {
                global::Android.Util.Log.Error("SURVEY EDITOR", ex.Message);
                ExceptionHandler.Instance.HandleException(ex,context);
            }

        }

        private void SurveyTypeSelection_Click(object obj, EventArgs evt, int position, View view)
        {
            try
            {
                // The clicked button's Tag, set at inflation, picks the mode; any tag other than
                // single is treated as multiple.
                var typeSelected = obj as RadioButton;
                if (!string.IsNullOrEmpty(typeSelected.Tag.ToString()) && typeSelected.Tag.Equals("single"))
                {
                    SurveyQuetionsList[position].SurveyType = "single";
                    if (this.SurveyQuetionsList[position].InnerOptions == null)
                        this.SurveyQuetionsList[position].InnerOptions = new List<ChoiceModel>();
                    // Switching to single clears every selection, since a single-choice question
                    // may hold at most one selected option and earlier multiple selections could
                    // break that. Switching to multiple keeps the selections.
                    this.SurveyQuetionsList[position].InnerOptions.Select(m => m.IsSelected=false).ToList();
                    this.SurveyQuetionsList[position].InnerOptions.Select(m => m.IsMultiChoice=false).ToList();
                }
                else
                {
                    SurveyQuetionsList[position].SurveyType = "multiple";
                    if (this.SurveyQuetionsList[position].InnerOptions == null)
                        this.SurveyQuetionsList[position].InnerOptions = new List<ChoiceModel>();
                    this.SurveyQuetionsList[position].InnerOptions.Select(m => m.IsMultiChoice = true).ToList();
                }
                // The refresh rebinds the row. GetView then re-applies IsMultiChoice from
                // SurveyType and re-points the nested adapter.
                NotifyDataSetChanged();

            }
            catch (Exception ex)
            {
                global::Android.Util.Log.Error("SURVEY EDITOR", ex.Message);
                ExceptionHandler.Instance.HandleException(ex,context);
            }

        }
        /// <summary>
        /// Adds the surverry question_ click.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        /// <param name="view">View.</param>
        /// <param name="sureryOptionssDataAdapter">Surery optionss data adapter.</param>
        /// <param name="questionModel">Question model.</param>
        /// <param name="position">Position.</param>
        /// <param name="optionsList">Options list.</param>
        private void AddSurveryQuestion_Click(object sender, EventArgs e, View view, SureryOptionsDataAdapter sureryOptionssDataAdapter, SurveyModel questionModel, int position, List<ChoiceModel> optionsList)
        {
            try
            {
                // This branch only attaches a new options adapter to the row's ListView and adds
                // no option. It does not store the adapter in the row holder.
                if (sureryOptionssDataAdapter == null)
                {
					if (questionModel.InnerOptions == null)
					{
                        questionModel.InnerOptions = new List<ChoiceModel>();
					}
                    sureryOptionssDataAdapter = new SureryOptionsDataAdapter(context, questionModel, questionModel.InnerOptions, this,surveyFragmentActivity);
                    view.FindViewById<ListView>(Resource.Id.lstViewOptions).Adapter = sureryOptionssDataAdapter;
                }
                else
                {
                    // Checks run in order, and the first failing one shows a Toast and stops: any
                    // option still blank, four options already present, or two non-blank options
                    // equal after trimming. A freshly added option has no content, so a second
                    // click before typing is refused.
                    if (this.SurveyQuetionsList[position] != null && this.SurveyQuetionsList[position].InnerOptions != null)
                    {
                        var inputOptions = this.SurveyQuetionsList[position].InnerOptions.Where(m => string.IsNullOrEmpty(m.OptionContent)).ToList();
                        if (inputOptions != null && inputOptions.Count > 0)
                        {
                            Toast.MakeText(context, "Please enter option to add next option", ToastLength.Long).Show();
                            return;
                        }
                        // At most four options: with three present a fourth is added, and with
                        // four the click is refused.
                        if (this.SurveyQuetionsList[position].InnerOptions.Count >= 4)
                        {
                            Toast.MakeText(context, "You Can give 4 Options only...", ToastLength.Long).Show();
                            return;
                        }
                        // Comparison is after trimming and case-sensitive. Example: Yes and ' Yes'
                        // are refused as duplicates, while Yes and yes are accepted.
                        if (this.SurveyQuetionsList[position]?.InnerOptions?.Where(m => !string.IsNullOrEmpty(m.OptionContent))?.GroupBy(n => n.OptionContent.Trim())?.Any(c => c.Count() > 1) == true)
                        {
                            Toast.MakeText(context, "Please provide unique option", ToastLength.Long).Show();
                            return;
                        }
                    }

                    var innerOptionModel = new ChoiceModel();
                    // The new option takes its mode from the row's multiple button as it stands at
                    // the click.
                    innerOptionModel.IsMultiChoice = view.FindViewById<RadioButton>(Resource.Id.rbtnMultipleQuestion).Checked;
                    if (this.SurveyQuetionsList[position].InnerOptions == null)
                        this.SurveyQuetionsList[position].InnerOptions = new List<ChoiceModel>();
                    this.SurveyQuetionsList[position].InnerOptions.Add(innerOptionModel);

                    // The nested adapter is re-pointed at the list that now holds the new option,
                    // then both adapters redraw so the new blank row appears. The nested GetView
                    // then focuses that last option.
                    sureryOptionssDataAdapter.SurveyChooseModelList = this.SurveyQuetionsList[position].InnerOptions;
                    sureryOptionssDataAdapter.NotifyDataSetChanged();
                    this.NotifyDataSetChanged();
                }

            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, context);
            }
        }
        #endregion
    }
}
