/*
 * Binds a list of ChoiceModel answer options to editable rows. Each row has a text field for the
 * option's content, a radio button or a checkbox depending on IsMultiChoice, and a close icon.
 * User input flows straight back into the same list: typing updates OptionContent, the radio
 * button makes its option the only selected one, and the checkbox sets IsSelected. The close icon
 * removes the option and hands it, marked for deletion, to the owning KnowledgeFragment. Because
 * rows are recycled, every handler finds its target through the row's RadioGroup Tag, which
 * GetView resets to the current position on each bind.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Graphics;
using Android.Widget;
using Android.Views;
using Android.Content;
using Square.Picasso;
using Android.Text;
using Java.Lang;
using Project9Android.Util;
using Android.Runtime;
using Project9Android.Activities;
using Project9Android.Adapters;
using Android.Provider;
using Java.IO;
using Android.App;
using Project9Android.Models;
using Android.Net;

namespace Project9Android.Adapters
{
    /// <summary>
    /// Data adapter for creating premade/Custom games
    /// </summary>
    public class GameOptionsDataAdapter : BaseAdapter<ChoiceModel>
    {
        #region Private fields       
        /// <summary>
        /// Activity used to inflate rows, apply fonts and report errors to the shared exception
        /// handler.
        /// </summary>
        BaseActivity context;
        /// <summary>
        /// Backing list kept by reference from the constructor; the row handlers change its items
        /// and its membership in place.
        /// </summary>
        private List<ChoiceModel> listOfSurveys;
        /// <summary>
        /// Receives each removed option so the deletion can be recorded outside this adapter.
        /// </summary>
        private Project9Android.Activities.AddKnowledgeActivity.KnowledgeFragment gameFragment;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the List of surveys.
        /// </summary>
        /// <value>The list of surveys.</value>
        public List<ChoiceModel> SurveyChooseModelList
        {
            // A null backing list reads as a fresh empty list on every access, so Count reports 0
            // and no rows are drawn; items added to that returned list are not kept.
            get
            {
                if (listOfSurveys == null)
                    return new List<ChoiceModel>();

                return listOfSurveys;
            }
            set
            {
                listOfSurveys = value;
            }
        }

        /// <summary>
        /// Helper to get the Number of surveys.
        /// </summary>
        /// <value>The count.</value>
        public override int Count
        {
            get
            {
                return this.SurveyChooseModelList.Count;
            }
        }

        ///Override Index
        public override ChoiceModel this[int position]
        {
            get
            {
                return this.SurveyChooseModelList[position];
            }
        }

        #endregion
        /// <summary>
        /// Caches a row's child views in the row's Tag so recycled rows skip FindViewById;
        /// RadioQuestionType's own Tag holds the position the row is currently bound to.
        /// </summary>
        public class ViewHolder : Java.Lang.Object
        {
            public EditText SureryOptionsTitle { get; set; }
            public RadioGroup RadioQuestionType { get; set; }
            public CheckBox MultipleQuetion { get; set; }
            public RadioButton SingleQuetion { get; set; }
            public ImageView ImageClose { get; set; }

        }
        #region Constructors

        /// <summary>
        /// The list is kept by reference, so edits made here and by the caller are seen by both.
        /// </summary>
        public GameOptionsDataAdapter(BaseActivity context, List<ChoiceModel> choiceModelList, Project9Android.Activities.AddKnowledgeActivity.KnowledgeFragment gameFragment) : base()
        {
            this.context = context;
            this.SurveyChooseModelList = choiceModelList;
            this.gameFragment = gameFragment;
        }

        #endregion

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
            ViewHolder blogHolder = null;
            try
            {
                ChoiceModel choiceModel = SurveyChooseModelList[position];

                // Handlers are attached only when a row is first inflated, and a recycled row
                // keeps them, so they cannot rely on the position captured at that moment.
                if (view == null)
                {
                    blogHolder = new ViewHolder();
                    view = this.context.LayoutInflater.Inflate(Resource.Layout.GameOptionLayout, parent, false);
                    blogHolder.SureryOptionsTitle = view.FindViewById<EditText>(Resource.Id.txtSurveyQuestion);
                    blogHolder.MultipleQuetion = view.FindViewById<CheckBox>(Resource.Id.Mutiplecheckbox);
                    blogHolder.SingleQuetion = view.FindViewById<RadioButton>(Resource.Id.Singlecheckbox);
                    blogHolder.RadioQuestionType = view.FindViewById<RadioGroup>(Resource.Id.RadioQuestionType);
                    blogHolder.ImageClose = view.FindViewById<ImageView>(Resource.Id.imageviewClose);
                    Utility.SetTypeFacePoppinsLight(context, blogHolder.SureryOptionsTitle, TypefaceStyle.Normal);
                    // Each handler reads the position from RadioQuestionType.Tag when the event
                    // fires and uses the captured position only while the Tag is unset. Example: a
                    // row inflated for position 0 and later rebound to position 5 has Tag 5, so a
                    // tap on it updates item 5.
                    blogHolder.SingleQuetion.Click += (obj, evt) => GameAnswerOptionsGroupChanged(obj, evt, blogHolder.RadioQuestionType.Tag == null ? position : Convert.ToInt32(blogHolder.RadioQuestionType.Tag.ToString()), view);
                    blogHolder.ImageClose.Click += (obj, evt) => RemoveQuestionFromsSrvey_Click(obj, evt, blogHolder.RadioQuestionType.Tag == null ? position : Convert.ToInt32(blogHolder.RadioQuestionType.Tag.ToString()), view);
                    blogHolder.SureryOptionsTitle.AfterTextChanged += (obj, evt) => AddorUpdateSurveyOption_AfterTextChange(obj, evt, blogHolder.RadioQuestionType.Tag == null ? position : Convert.ToInt32(blogHolder.RadioQuestionType.Tag.ToString()), view);
                    blogHolder.MultipleQuetion.CheckedChange += (obj, evt) => SelectMultipleOptionsSlected(obj, evt, blogHolder.RadioQuestionType.Tag == null ? position : Convert.ToInt32(blogHolder.RadioQuestionType.Tag.ToString()), view);
                    view.Tag = blogHolder;
                }
                else
                {
                    blogHolder = (ViewHolder)view.Tag;
                }
                if (view != null)
                {
                    // Drops any focus a recycled row still holds from its previous item, so that
                    // only the last row, below, takes focus.
                    view.ClearFocus();
                }

                // Must come before the Text and Checked assignments below, because both can fire
                // the text and checked handlers; those handlers read this Tag, so they write back
                // to this row's own item and not to the one it showed before.
                blogHolder.RadioQuestionType.Tag = position;
                blogHolder.SureryOptionsTitle.Text = string.IsNullOrEmpty(choiceModel.OptionContent) ? string.Empty : choiceModel.OptionContent;
                // Positions are zero-based, so the first row's hint reads enter Option 0.
                blogHolder.SureryOptionsTitle.Hint = "enter Option " + position;
                // Single choice shows the radio button and mirrors IsSelected; multi choice shows
                // the checkbox, whose checked state mirrors IsSelected on every bind.
                if (choiceModel.IsMultiChoice == false)
                {
                    blogHolder.MultipleQuetion.Visibility = ViewStates.Gone;
                    blogHolder.SingleQuetion.Visibility = ViewStates.Visible;
                    if (choiceModel.IsSelected)
                        blogHolder.SingleQuetion.Checked = true;
                    else
                        blogHolder.SingleQuetion.Checked = false;
                }
                else
                {
                    blogHolder.MultipleQuetion.Visibility = ViewStates.Visible;
                    blogHolder.SingleQuetion.Visibility = ViewStates.Gone;
                    blogHolder.MultipleQuetion.Checked = choiceModel.IsSelected;
                }
                //Setting Focus for last element.
                if (position == SurveyChooseModelList.Count - 1)
                {
                    blogHolder.SureryOptionsTitle.RequestFocus();
                }
            }
            catch (global::System.Exception e)
            {
                // Errors are logged and reported without being rethrown; if inflation failed, the
                // returned view can be null.
                Android.Util.Log.Debug("Error", e.Message);
                Project9Android.Util.ExceptionHandler.Instance.HandleException(e, context);
            }
            return view;
        }

        #endregion

        /// <summary>
        /// Returns the position itself as a Java object rather than the ChoiceModel; use the
        /// indexer or GetItemAtPosition to get the model.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        /// <summary>
        /// Ids are plain positions, so they shift when an option is removed.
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
        public ChoiceModel GetItemAtPosition(int position)
        {
            return this.SurveyChooseModelList[position];
        }


        #region Private Methods
        /// <summary>
        /// Selects the multiple options slected.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        /// <param name="position">Position.</param>
        /// <param name="view">View.</param>
        private void SelectMultipleOptionsSlected(object sender, CompoundButton.CheckedChangeEventArgs e, int position, View view)
        {
            try
            {
                // The option's selection follows the checkbox's checked state.
                SurveyChooseModelList[position].IsSelected = e.IsChecked;
                // Rebinds the visible rows from the updated list.
                this.NotifyDataSetChanged();

            }
            catch (System.Exception ex)
            {
                Android.Util.Log.Error("APP LOG", ex.Message);
            }
        }
        /// <summary>
        /// Addors the update survey option after text change.
        /// </summary>
        /// <param name="obj">Object.</param>
        /// <param name="evt">Evt.</param>
        /// <param name="position">Position.</param>
        /// <param name="view">View.</param>
        private void AddorUpdateSurveyOption_AfterTextChange(object obj, AfterTextChangedEventArgs evt, int position, View view)
        {
            try
            {
                // obj is the row's EditText; its whole current text replaces OptionContent, with
                // no trimming or checks.
                EditText edittext = obj as EditText;
                SurveyChooseModelList[position].OptionContent = edittext.Text;
            }
            catch (System.Exception ex)
            {
                Android.Util.Log.Error("APP LOG", ex.Message);
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);
            }
        }
        /// <summary>
        /// Removes the question from s srvey click.
        /// </summary>
        /// <param name="obj">Object.</param>
        /// <param name="evt">Evt.</param>
        /// <param name="position">Position.</param>
        /// <param name="view">View.</param>
        private void RemoveQuestionFromsSrvey_Click(object obj, EventArgs evt, int position, View view)
        {
            try
            {
                // The item is read before removal so that it can still be marked and passed on
                // after it leaves the list.
                var SelectedSurveyChoiceModel = SurveyChooseModelList[position];
                // Remove deletes the first element equal to the item, and each later option moves
                // down by one position; the rebind below gives every row its new Tag.
                SurveyChooseModelList.Remove(SelectedSurveyChoiceModel);
                SelectedSurveyChoiceModel.RecordState = Util.RecordState.Delete.ToString();
                // The fragment receives the item already flagged with the Delete record state.
                gameFragment.UpdatedSurveyOptions(SelectedSurveyChoiceModel);
                this.NotifyDataSetChanged();
            }
            catch (System.Exception ex)
            {
                // Removal errors are only logged; they are not passed to the exception handler.
                Android.Util.Log.Error("APP LOG", ex.Message);
            }
        }

        /// <summary>
        /// Games the answer options group changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        /// <param name="position">Position.</param>
        /// <param name="view">View.</param>
        private void GameAnswerOptionsGroupChanged(object sender, EventArgs e, int position, View view)
        {
            try
            {
                // Select is lazy, and ToList forces it to run, so the assignment inside it clears
                // IsSelected on every option.
                SurveyChooseModelList.Select(m => m.IsSelected = false).ToList();
                // Example: with three options and a tap on row 1, the flags become false, true,
                // false, which gives single-choice behaviour.
                SurveyChooseModelList[position].IsSelected = true;
                this.NotifyDataSetChanged();

            }
            catch (System.Exception ex)
            {
                Android.Util.Log.Error("APP LOG", ex.Message);
            }
        }
        #endregion
    }
}
