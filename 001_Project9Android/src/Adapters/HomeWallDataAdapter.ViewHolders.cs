/*
 * Holds the row view holders of the home wall adapter and the handlers for the like, share,
 * comment and answer actions on a wall item. The like, share and comment handlers each queue a
 * thread-pool work item that at once posts back to the UI thread. There they change the
 * Activity2PersonClientModel, write it to the local store through
 * SQLiteDB.Instance.UpdateActivity2Person, and then either refresh the list or open another
 * activity with the model serialized as JSON. GetItemsFrom builds the header and answer rows for a
 * question list and appends them to surveyQuestListGlobal. OnQuestionBtnCustomItemClicked records
 * a submitted answer, sends it to the server on the pool thread, and then refreshes the list on
 * the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Project9Android.Activities;
using Project9Android.LocalDB;
using Project9Android.Models;
using Project9Android.Util;
using Project9Entities.Entities;
using Project9Entities.Exceptions;
using Project9Entities.OperationalEntities;
using Object = Java.Lang.Object;
using Java.Lang;
using Project9Android.Fragments;
using PCLServiceLib;
using Square.Picasso;
using Android.Support.V7.Widget;
using Project9Android.Webservices.ServiceRequestors;
using Android.Media;
using Org.Json;
using Android.Text;
using System.Net.Http;

namespace Project9Android.Adapters
{
    public partial class HomeWallDataAdapter : BaseAdapter<Activity2PersonClientModel>
    {

        #region BaseViewHolder

        private partial class AnnouncementViewHolder : Object
        {
            /// <summary>
            /// Layout that holds the image progress bar's background for an announcement row.
            /// </summary>
            public RelativeLayout RelativeimageProgressBarBG { get; set; }
            public LinearLayout LinearBlogView { get; set; }
        }
        /// <summary>
        /// View references for a birth-type wall row: a title and one image, plus whatever
        /// BaseViewHolder supplies.
        /// </summary>
        private class BornViewHolder : BaseViewHolder
        {
            public TextView BornTitle { get; set; }
            public ImageView ImageItem { get; set; }
        }
        /// <summary>
        /// View references for a scheduled event row. It holds three pairs of label and count views
        /// (Engaged, Reached, Potential), the accept, decline and tentative labels with their
        /// counts and containers, and the event date, month, remaining time and venue views, along
        /// with the like, comment and share controls.
        /// </summary>
        private class ScheduleAssignViewHolder : BaseViewHolder
        {
            public TextView BlogPostDate { get; set; }
            public TextView AuthorName { get; set; }
            public TextView CategoryName { get; set; }
            public ImageView AuthotImageItem { get; set; }
            public TextView Engaged { get; set; }
            public TextView EngagedCount { get; set; }
            public TextView Reached { get; set; }
            public TextView ReachedCount { get; set; }
            public TextView Potential { get; set; }
            public TextView PotentialCount { get; set; }
            public TextView Accept { get; set; }
            public TextView Decline { get; set; }
            public TextView Tentative { get; set; }
            public TextView Puropose { get; set; }
            public TextView Dateinfo { get; set; }
            public TextView EventDate { get; set; }
            public TextView EventMonth { get; set; }
            public TextView Remainstime { get; set; }
            public TextView Venue { get; set; }
            public TextView AcceptCount { get; set; }
            public TextView TentativeCount { get; set; }
            public TextView DeclineCount { get; set; }
            public TextView SPoints { get; set; }
            public TextView Comments { get; set; }
            public TextView Share { get; set; }
            public TextView Likes { get; set; }
            public ImageView LikeImageView { get; set; }
            public LinearLayout LinearAcceptance { get; set; }
            public LinearLayout LinearDecline { get; set; }
            public LinearLayout LinearTentative { get; set; }
            public TextView AnsweredByMe { get; set; }
            public LinearLayout LinearOptionView { get; set; }
        }
        /// <summary>
        /// View references for a badge row: badge title, date and heading, the badge image and a
        /// second person's image, a container for person info, and the points, comments and likes
        /// views.
        /// </summary>
        private class BadgeViewHolder : BaseViewHolder
        {
            public TextView BadgeTitle { get; set; }
            public TextView BadgeDate { get; set; }
            public TextView BadgeHeading { get; set; }
            public LinearLayout LinearBadgePersonInfo { get; set; }
            public ImageView BadgeImage { get; set; }
            public ImageView FriendImage { get; set; }
            public TextView SPoints { get; set; }
            public TextView Comments { get; set; }
            public TextView Likes { get; set; }
           
        }
        /// <summary>
        /// View references for a blog row with a single BlogImage. Alongside it are an overlay icon
        /// view, a read-more label and two image views for the wall or blog type.
        /// </summary>
        private class BlogViewHolder : BaseViewHolder
        {
            public TextView BlogTitle { get; set; }
            public TextView BlogEngaged { get; set; }
            public TextView BlogEngagedCount { get; set; }
            public TextView BlogReached { get; set; }
            public TextView BlogReachedCount { get; set; }
            public TextView BlogPotential { get; set; }
            public TextView BlogPotentialCount { get; set; }
            public TextView ImageCount { get; set; }
            public TextView BlogPostDate { get; set; }
            public TextView PublishedBy { get; set; }
            public ImageView BlogImage { get; set; }
            public TextView AuthorName { get; set; }
            public LinearLayout LinearBlogView { get; set; }
            public ImageView AuthotImageItem { get; set; }
            public TextView SPoints { get; set; }
            public TextView Comments { get; set; }
            public TextView Share { get; set; }
            public TextView Likes { get; set; }
            public ImageView LikeImageView { get; set; }
            public TextView Description { get; set; }
            public ImageView VideoPlayIcon { get; set; }

            public TextView ReadMore { get; set; }
            public ImageView ImaWallType { get; set; }
            public ImageView BlogTypeImageView { get; set; }
        }
        /// <summary>
        /// Like BlogViewHolder, but besides BlogImage it keeps three groups of image views with
        /// two, three and four members (Blog2Image*, Blog3Image*, Blog4Image*).
        /// </summary>
        private class GalleryViewHolder : BaseViewHolder
        {
            public TextView BlogTitle { get; set; }
            public TextView GalleryEngaged { get; set; }
            public TextView GalleryEngagedCount { get; set; }
            public TextView GalleryReached { get; set; }
            public TextView GalleryReachedCount { get; set; }
            public TextView GalleryPotential { get; set; }
            public TextView GalleryPotentialCount { get; set; }
            public TextView ImageCount { get; set; }
            public TextView BlogPostDate { get; set; }
            public TextView PublishedBy { get; set; }
            public ImageView BlogImage { get; set; }
            /// <summary>
            /// The first of the two-member group of image views.
            /// </summary>
            public ImageView Blog2Image1 { get; set; }
            public ImageView Blog2Image2 { get; set; }
            public ImageView Blog3Image1 { get; set; }
            public ImageView Blog3Image2 { get; set; }
            public ImageView Blog3Image3 { get; set; }
            public ImageView Blog4Image1 { get; set; }
            public ImageView Blog4Image2 { get; set; }
            public ImageView Blog4Image3 { get; set; }
            public ImageView Blog4Image4 { get; set; }
            public TextView AuthorName { get; set; }
            public LinearLayout LinearBlogView { get; set; }
            public ImageView AuthotImageItem { get; set; }
            public TextView SPoints { get; set; }
            public TextView Comments { get; set; }
            public TextView Share { get; set; }
            public TextView Likes { get; set; }
            public ImageView LikeImageView { get; set; }
            public TextView Description { get; set; }
            public ImageView VideoPlayIcon { get; set; }
            public TextView ReadMore { get; set; }
            public ImageView ImaWallType { get; set; }
            public ImageView BlogTypeImageView { get; set; }


        }
        /// <summary>
        /// View references for a survey row. It derives from Java.Lang.Object instead of
        /// BaseViewHolder, so Android APIs that expect a Java object can hold it, such as a view's
        /// tag. It keeps its own question-and-answer and result-board adapters so a row can reuse
        /// them with its two ListViews.
        /// </summary>
        private class SurveryViewHolder : Object
        {
             public TextView SurveyEngaged { get; set; }
            public TextView SurveyEngagedCount { get; set; }
            public TextView SurveyReached { get; set; }
            public TextView SurveyReachedCount { get; set; }
            public TextView SurveyPotential { get; set; }
            public TextView SurveyPotentialCount { get; set; }

            public ImageView AuthotImageItem { get; set; }
            public TextView Title { get; set; }
            public TextView AuthorName { get; set; }
            public TextView AwardType { get; set; }
            public ImageView ImgDownArrow { get; set; }
            public TextView SPoints { get; set; }
            public TextView Comments { get; set; }
            public TextView Share { get; set; }
            public TextView Likes { get; set; }
            public ImageView LikeImageView { get; set; }
            public LinearLayout IsAudioAnnouncement { get; set; }
            public Button BtnCastMyVote { get; set; }
            public LinearLayout MultipleSelection { get; set; }
            public LinearLayout SingleSelection { get; set; }
            public TextView AnseredByMe { get; set; }
            public ListView QuestionAndAnswerListView { get; set; }
            public ListView ReportListView { get; set; }
            /// <summary>
            /// Adapter bound to QuestionAndAnswerListView; the rows it shows come from
            /// GetItemsFrom.
            /// </summary>
            public SurveyQuestionsAndAnswersDataAdapter SurveyQuestionAndAnswersDataAdapter { get; set; }
            /// <summary>
            /// Adapter bound to ReportListView, which shows the survey results.
            /// </summary>
            public SurveyResultboardDataAdapter SurveyResultdDataAdapter { get; set; }
        }
        /// <summary>
        /// View references for a knowledge game row. It mirrors SurveryViewHolder's question and
        /// result lists, adds an activity-status image, an audio image and a wall-type image, and
        /// uses BtnAnsweredGame as its submit button.
        /// </summary>
        private class KnowledgeGameViewHolder : Object
        {
            public ImageView ImageItem { get; set; }
            public TextView GameEngaged { get; set; }
            public TextView GameEngagedCount { get; set; }
            public TextView GameReached { get; set; }
            public TextView GameReachedCount { get; set; }
            public TextView GamePotential { get; set; }
            public TextView GamePotentialCount { get; set; }
            public ImageView ActivityStausImageItem { get; set; }
            public ImageView AuthotImageItem { get; set; }
            public TextView Title { get; set; }
            public TextView AuthorName { get; set; }
            public TextView AwardType { get; set; }
            public ImageView ImgDownArrow { get; set; }
            public TextView SPoints { get; set; }
            public TextView Comments { get; set; }
            public TextView Share { get; set; }
            public TextView Likes { get; set; }
            public ImageView LikeImageView { get; set; }
            public ImageView AudioImagePayl { get; set; }
            public LinearLayout IsAudioAnnouncement { get; set; }
            public ImageView ImaWallType { get; set; }
            public Button BtnAnsweredGame { get; set; }
            public TextView AnseredByMe { get; set; }
            public LinearLayout MultipleSelection { get; set; }
            public LinearLayout SingleSelection { get; set; }
            public SurveyQuestionsAndAnswersDataAdapter SurveyQuestionAndAnswerDataAdapter { get; set; }
            public ListView QuestionAndAnswerListView { get; set; }
            public ListView ReportListView { get; set; }
            public SurveyResultboardDataAdapter SurveyResultdDataAdapter { get; set; }
        }
        /// <summary>
        /// View references for the placeholder row that holds a message and an image.
        /// </summary>
        private class NoDataFoundViewHolder : Object
        {
            public TextView NoDataFoundMessage { get; set; }
            public ImageView ImageItem { get; set; }
        }
        #endregion

        /// <summary>
        /// Handles a tap on the likes or comments indicator of a wall item. A like action opens
        /// LikesActivity, unless the model reports zero likes, in which case a toast appears and
        /// nothing opens. The action name is compared case-insensitively, through ToUpper on both
        /// sides.
        /// </summary>
        protected void OnLikeShareCommentClicked(
            Project9Entities.OperationalEntities.Activity2PersonClientModel activityModel,
            string analytics2ActionType)
        {

            // The pool work item only posts the real work back to the UI thread, because toasts,
            // intents and the progress dialog must be touched there.
            System.Threading.ThreadPool.QueueUserWorkItem(delegate
            {
                // The outer try catches failures while posting to the UI thread. Exceptions thrown
                // inside the posted lambda are handled by the inner catches instead.
                try
                {
                    ((Activity)context).RunOnUiThread(() =>
                    {
                        try
                        {
                            // Only a like action does work here. For any other action type the
                            // method just dismisses the progress dialog at the end of the try.
                            if (analytics2ActionType.ToUpper().Equals(Analytic2ActionType.Like.ToString().ToUpper()))
                            {
                                // Zero likes means there is nothing to list. The dialog is
                                // dismissed before the early return, because the dismiss call
                                // after this block would be skipped.
                                if (activityModel.LikesCount == 0)
                                {
                                    Utility.DismissProgressDialogWithOutHeader();
                                    Toast.MakeText(context, "There are no likes to show", ToastLength.Long).Show();
                                    return;
                                }
                                // The model is stored locally with the Like action name before the
                                // likes screen opens.
                                SQLiteDB.Instance.UpdateActivity2Person(activityModel, Analytic2ActionType.Like.ToString());
                                Intent intent = new Intent(context, typeof(LikesActivity));
                                // The whole model travels to the next activity as a JSON string
                                // under the "GroupsDataDetails" key. The receiving activity must
                                // deserialize that same key.
                                intent.PutExtra("GroupsDataDetails", JsonConvert.SerializeObject(activityModel));
                                context.StartActivity(intent);
                            }
                            // Reached after a like has been shown or for a non-like action, so the
                            // dialog closes on every path through the try that returns normally.
                            Utility.DismissProgressDialogWithOutHeader();
                        }
                        catch (Project9Entities.Exceptions.ForbiddenException forbiddenException)
                        {
                            ((Activity)context).RunOnUiThread(() =>
                            {
                                Utility.ShowForbiddenException(context);
                                //Hide ProgressDialog
                                Utility.DismissProgressDialogWithOutHeader();
                                ExceptionHandler.Instance.HandleException(forbiddenException, context);
                            });
                        }
                        catch (TokenException tokenException)
                        {
                            ((Activity)context).RunOnUiThread(() =>
                            {
                                Utility.ShowInvalidTokenException(context);
                                //Hide ProgressDialog
                                Utility.DismissProgressDialogWithOutHeader();
                                ExceptionHandler.Instance.HandleException(tokenException, context);

                            });
                        }
                        catch (InternalCommunicationException communicationException)
                        {
                            ((Activity)context).RunOnUiThread(() =>
                            {
                                Utility.DismissProgressDialogWithOutHeader();
                                ExceptionHandler.Instance.HandleException(communicationException, context);
                            });
                        }
                        catch (ConnectivityException connectivityException)
                        {
                            ((Activity)context).RunOnUiThread(() =>
                            {
                                Utility.DismissProgressDialogWithOutHeader();
                                ExceptionHandler.Instance.HandleException(connectivityException, context);
                            });
                        }
                        catch (Project9Entities.Exceptions.NoDataFoundException ndException)
                        {
                            ((Activity)context).RunOnUiThread(() =>
                            {
                                ExceptionHandler.Instance.HandleException(ndException, context);
                                //Hide ProgressDialog
                                Utility.DismissProgressDialogWithOutHeader();

                                // If the request finds no data, a comment action still opens
                                // CommentsActivity with the same serialized model, so the user can
                                // write the first comment. A like action shows a toast instead.
                                if (analytics2ActionType.ToUpper().Equals(Analytic2ActionType.Comment.ToString().ToUpper()))
                                {
                                    Intent intent = new Intent(context, typeof(CommentsActivity));
                                    intent.PutExtra("GroupsDataDetails", JsonConvert.SerializeObject(activityModel));
                                    context.StartActivity(intent);
                                }
                                else if(analytics2ActionType.ToUpper().Equals(Analytic2ActionType.Like.ToString().ToUpper()))
                                {
                                    Toast.MakeText(context, "no data available", ToastLength.Long).Show();
                                }
                            });
                        }
                        catch (Project9Entities.Exceptions.BadRequestException badRequestException)
                        {
                            ((Activity)context).RunOnUiThread(() =>
                            {
                                Utility.DismissProgressDialogWithOutHeader();
                                Toast.MakeText(context, "Bad/Invalid request to server, please check all the parameters.", ToastLength.Long).Show();
                                ExceptionHandler.Instance.HandleException(badRequestException, context);
                            });
                        }
                        catch (System.Exception ex)
                        {
                            // The catch-all runs inside the UI lambda, so it dismisses the dialog
                            // and hands off the exception directly, with no further posting.
                            Project9Android.Util.Utility.DismissProgressDialogWithOutHeader();
                            ExceptionHandler.Instance.HandleException(ex, context);
                        }
                    });
                }
                catch (System.Exception ex)
                {
                    ((Activity)context).RunOnUiThread(() =>
                    {
                        // Reached only if posting to the UI thread fails. It logs the error, shows
                        // the generic error message and closes the dialog.
                        ExceptionHandler.Instance.HandleException(ex, context);
                        Utility.ShowGlobalException(context);
                        Utility.DismissProgressDialogWithOutHeader();
                    });
                }
            });
        }

        /// <summary>
        /// Applies a like, unlike or share to a wall item on the UI thread, saves it locally and
        /// redraws the list. Any other action name changes no counts, but it is still saved with
        /// that name and the list is still refreshed.
        /// </summary>
        protected void OnLikeShareClicked(
            Project9Entities.OperationalEntities.Activity2PersonClientModel model,
            string analytics2ActionType)
        {
            // Same pattern as OnLikeShareCommentClicked: the pool work item only posts the update
            // back to the UI thread, where the model and the adapter are changed.
            System.Threading.ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    ((Activity)context).RunOnUiThread(() =>
                    {
                        try
                        {
                            // The dialog is dismissed first, so it closes even when the update
                            // below throws.
                            Utility.DismissProgressDialogWithOutHeader();
                            // Like and UnLike must match exactly, with case, while Share below is
                            // compared case-insensitively.
                            if (analytics2ActionType.Equals(Analytic2ActionType.Like.ToString()) || analytics2ActionType.Equals(Analytic2ActionType.UnLike.ToString()))
                            {
                                // F4 holds this user's current like state, and this line toggles
                                // it. If it is empty it becomes "like" in lowercase, if it equals
                                // "like" in any case it becomes "UnLike", and anything else
                                // becomes "Like". The toggle depends only on the stored state, not
                                // on whether the caller passed Like or UnLike.
                                model.F4 = string.IsNullOrEmpty(model.F4) ? Analytic2ActionType.Like.ToString().ToLower()
                                                                            : model.F4.ToLower() == Analytic2ActionType.Like.ToString().ToLower()
                                                                                   ? Analytic2ActionType.UnLike.ToString()
                                                                                   : Analytic2ActionType.Like.ToString();
                                // The count follows the new F4: plus one when F4 now reads like,
                                // otherwise minus one. For example, F4 "Like" with LikesCount 5
                                // becomes "UnLike" with a count of 4, and an empty F4 with 5
                                // becomes "like" with 6. No lower bound is applied.
                                model.LikesCount = (string.IsNullOrEmpty(model.F4) || !model.F4.ToLower().Equals(Analytic2ActionType.Like.ToString().ToLower())) ? (model.LikesCount - 1) : (model.LikesCount + 1);
                            }
                            else if (analytics2ActionType.ToUpper().Equals(Analytic2ActionType.Share.ToString().ToUpper()))
                            {
                                // A share only increments the share counter; F4 is left alone.
                                model.SharesCount += 1;
                            }
                            // The model is persisted with the incoming action name, so the stored
                            // row records which action produced this state.
                            SQLiteDB.Instance.UpdateActivity2Person(model, analytics2ActionType);
                            // Rebinds every visible row so the new counts and the like icon show
                            // at once.
                            this.NotifyDataSetChanged();
                        }
                        catch (Project9Entities.Exceptions.BadRequestException badRequestException)
                        {
                            ((Activity)context).RunOnUiThread(() =>
                            {
                                Utility.DismissProgressDialogWithOutHeader();
                                Toast.MakeText(context, "Bad/Invalid request to server, please check all the parameters.", ToastLength.Long).Show();
                                ExceptionHandler.Instance.HandleException(badRequestException, context);
                            });
                        }
                        catch (Project9Entities.Exceptions.ForbiddenException forbiddenException)
                        {
                            ((Activity)context).RunOnUiThread(() =>
                            {
                                Utility.ShowForbiddenException(context);
                                //Hide ProgressDialog
                                Utility.DismissProgressDialogWithOutHeader();
                                ExceptionHandler.Instance.HandleException(forbiddenException, context);
                            });
                        }
                        catch (Project9Entities.Exceptions.TokenException tokenException)
                        {
                            ((Activity)context).RunOnUiThread(() =>
                            {
                                Utility.ShowInvalidTokenException(context);
                                //Hide ProgressDialog
                                Utility.DismissProgressDialogWithOutHeader();
                                ExceptionHandler.Instance.HandleException(tokenException, context);
                            });
                        }
                        catch (InvalidUserException userException)
                        {
                            ((Activity)context).RunOnUiThread(() =>
                            {
                                Utility.ShowInvalidUserException(context);
                                //Hide ProgressDialog
                                Utility.DismissProgressDialogWithOutHeader();
                                ExceptionHandler.Instance.HandleException(userException, context);
                            });
                        }
                        catch (System.Exception ex)
                        {
                            ((Activity)context).RunOnUiThread(() =>
                            {
                                Utility.DismissProgressDialogWithOutHeader();
                                Utility.ShowGlobalException(context);
                                ExceptionHandler.Instance.HandleException(ex, context);
                            });
                        }
                    });
                }
                catch (InternalCommunicationException communicationException)
                {
                    ((Activity)context).RunOnUiThread(() =>
                    {
                        // These outer catches only see exceptions raised while the UI lambda is
                        // posted; errors inside it go to the inner catches above.
                        Utility.DismissProgressDialogWithOutHeader();
                        ExceptionHandler.Instance.HandleException(communicationException, context);
                    });
                }
                catch (ConnectivityException connectivityException)
                {
                    ((Activity)context).RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        ExceptionHandler.Instance.HandleException(connectivityException, context);
                    });
                }
                catch (Project9Entities.Exceptions.NoDataFoundException ndException)
                {
                    ((Activity)context).RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        ExceptionHandler.Instance.HandleException(ndException, context);
                    });
                }
                catch (Project9Entities.Exceptions.BadRequestException badRequestException)
                {
                    ((Activity)context).RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        ExceptionHandler.Instance.HandleException(badRequestException, context);
                    });
                }
                catch (System.Exception ex)
                {
                    ((Activity)context).RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        ExceptionHandler.Instance.HandleException(ex, context);
                    });
                }
            });
        }

        #region QuestionAndAnswersAdapter

        /// <summary>
        /// Returns the rows the question list of a survey or game item shows. It first looks in
        /// surveyQuestListGlobal for rows whose QuetionId equals the model's Id as a string. If
        /// there are none, it builds them from model.CustomSurveyModel and model.Options. Whatever
        /// it returns is appended to surveyQuestListGlobal, and its count is written to
        /// model.SurveyQuestionsListSize.
        /// </summary>
        private List<CustomSurveyModel> GetItemsFrom(Activity2PersonClientModel model)
        {
            List<CustomSurveyModel> dataList = new List<CustomSurveyModel>();

            // The match compares strings, so model.Id is turned into text before comparing it with
            // each row's QuetionId.
            if(this.surveyQuestListGlobal.Any(m => m.QuetionId == model.Id.ToString()))
            {
                dataList = this.surveyQuestListGlobal.Where(m => m.QuetionId == model.Id.ToString()).ToList();
            }
            else
            {

                // The model's survey items are split by ItemType into answer rows (ListItem) and
                // header rows (ListHeader). The two lists are filtered separately from the same
                // source.
                var surveyAnswers = model.CustomSurveyModel.ToList<CustomSurveyModel>().Where(m => m.ItemType
                                      == Util.ItemType.ListItem.ToString()).ToList();

                var surveyHeaders = model.CustomSurveyModel.ToList<CustomSurveyModel>().Where(m => m.ItemType
                                    == Util.ItemType.ListHeader.ToString()).ToList();

                // An extra image header is added only when the model already has at least one
                // header row. A model without headers gets none.
                if (surveyHeaders.Count > 0)
                {
                    // The extra header holds awards looked up by the distinct, non-empty image
                    // URLs of the options. For example, options with the URLs a, a, "" and b make
                    // the query use a and b.
                    var imageIds = model.Options.Where(m => !string.IsNullOrEmpty(m.ImageUrl))
                                                .Select(m => m.ImageUrl).Distinct();
                    CustomSurveyModel customSurveyModel = new CustomSurveyModel();
                    customSurveyModel.ItemType = Util.ItemType.ListHeader.ToString();
                    customSurveyModel.SurveyImagesList = SQLiteDB.Instance.GetListOfAwards(imageIds);
                    surveyHeaders.Add(customSurveyModel);
                }

                // Every answer row is marked right or wrong and given the model's question type.
                // It is then kept only if its question id is not already in the list.
                surveyAnswers.ForEach(item =>
                {
                    var tempItem = item;

                    // When the multi-select preference is on, an answer counts as correct if any
                    // option that has a GameResult has the same answer text, compared trimmed and
                    // case-insensitively. The question ids are not checked.
                    if (SharedPreferencesHelper.GetSharedPreferenceBooleanValue(context, Utility.VersionIdMultiSelectEnabled))
                    {
                        if (model.Options.Any(x => !string.IsNullOrEmpty(x.GameResult)
                            && x.Answer.Trim().ToLower().Equals(item.Answer.Trim().ToLower())))
                        {
                            tempItem.IsCorrectAnswer = true;
                        }
                        else
                        {
                            tempItem.IsCorrectAnswer = false;
                        }
                    }
                    else
                    {
                        // With multi-select off, the option must also belong to the same question:
                        // its QueId must equal the row's QuetionId, besides the answer text
                        // matching.
                        if (model.Options.Any(x => !string.IsNullOrEmpty(x.GameResult)
                            && item.QuetionId == x.QueId && x.Answer.Trim().ToLower().Equals(item.Answer.Trim().ToLower())))
                        {
                            tempItem.IsCorrectAnswer = true;
                        }
                        else
                        {
                            tempItem.IsCorrectAnswer = false;
                        }
                    }

                    // The model's OptionType is copied onto each row as a string, so the row
                    // adapter can tell single from multiple selection without the model.
                    tempItem.QuestionType = model.OptionType.ToString();

                    // This keeps one row per question id. If header rows H(q1) and answers A(q1),
                    // B(q1) and C(q2) come in, A and B are skipped and C is appended. Skipped rows
                    // still receive the flag and type set above, because the edits happen before
                    // this check.
                    if (surveyHeaders.Any(m => m.QuetionId == item.QuetionId)) return;

                    surveyHeaders.Add(tempItem);
                }
                );

                // Headers come first in the result, followed by the answer rows that were
                // appended.
                dataList = surveyHeaders.ToList();
            }
            // The result is appended to the shared list that the lookup at the top of this method
            // searches.
            this.surveyQuestListGlobal.AddRange(dataList);
            model.SurveyQuestionsListSize = dataList.Count;
            return dataList;
        }
        /// <summary>
        /// Handles the submit button of a survey or game item. finalQuestOBJ maps a key to the
        /// answer strings chosen under it. A blank key stops the submission with a toast. Otherwise
        /// the vote counts are adjusted and the item is marked answered locally and on the server,
        /// then the list is refreshed.
        /// </summary>
        private void OnQuestionBtnCustomItemClicked(View view, Activity2PersonClientModel activityModel, Dictionary<string, string[]> finalQuestOBJ)
        {
            try
            {
                // A blank key is treated as an unanswered selection, so nothing is queued or
                // saved.
                if (finalQuestOBJ.ContainsKey(""))
                {
                    Toast.MakeText(context, "please select atleast one answer", ToastLength.Short).Show();
                    return;
                }
                System.Threading.ThreadPool.QueueUserWorkItem(delegate
                {
                    // All chosen answer strings are flattened into one sequence, whatever their
                    // keys were.
                    var diff = finalQuestOBJ.ToList().SelectMany(v => v.Value);
                    // The options whose answer text matches any chosen string, compared trimmed
                    // and case-insensitively. The query is lazy and is evaluated again on each
                    // loop below.
                    var wrongOptions = activityModel.Options.Where(x => diff.Any(z => x.Answer.Trim().ToLower().Equals(z.Trim().ToLower())));

                    // Votes are reduced by one only while they are above zero, so no count drops
                    // below zero here.
                    foreach (var item in wrongOptions)
                    {
                        if (item.Votes > 0)
                        {
                            item.Votes -= 1;
                        }
                    }
                    // The same matching rule is applied again, and only options without a
                    // GameResult gain a vote.
                    var rightOptions = activityModel.Options.Where(x => diff.Any(z => x.Answer.Trim().ToLower().Equals(z.Trim().ToLower())));
                    foreach (var item in rightOptions)
                    {
                        if (string.IsNullOrEmpty(item.GameResult))
                        {
                            item.Votes += 1;
                        }
                    }
                    // F2 and F8 mark the item as an answered survey or game. Rows for it can then
                    // show it as answered after the refresh at the end.
                    activityModel.F2 = "Survey_Game";
                    activityModel.F8 = Analytic2ActionType.Answered.ToString();
                    // Every adapter item that Equals the submitted model gets the new options and
                    // the answered flag, so the list shows the change even where the item is a
                    // separate object.
                    foreach (var item in Items.Where(i => i.Equals(activityModel)))
                    {
                        item.Options = activityModel.Options;
                        item.F8 = Analytic2ActionType.Answered.ToString();
                    }
                    // The local store is written while the options still include the result entry;
                    // that entry is removed only on the next line.
                    SQLiteDB.Instance.UpdateActivity2Person(activityModel, Analytic2ActionType.Answered.ToString());
                    // At most one option with a GameResult, the first found, is removed before the
                    // model is sent to the server.
                    var result = activityModel.Options.Where(x => !string.IsNullOrEmpty(x.GameResult)).FirstOrDefault();    //removing the data from result section
                    if (result != null) activityModel.Options.Remove(result);

                    // A requestor is created for each submission; the call below runs on this pool
                    // thread.
                    var analytic = new Analytic2ActivityServiceRequestor();

                    // Runs on the pool thread and blocks it until the server responds. The
                    // surrounding try only covers queuing the work, so a failure is caught here.
                    try
                    {
                        analytic.AddActivity2Person(activityModel, Analytic2ActionType.Answered.ToString());
                    }
                    catch (System.Exception ex)
                    {
                        ((Activity)context).RunOnUiThread(() => ExceptionHandler.Instance.HandleException(ex, context));
                    }

                    ((Activity)context).RunOnUiThread(() =>
                {
                        // The refresh must run on the UI thread, since the adapter is changed from
                        // the pool thread above.
                        NotifyDataSetChanged();
                    });


                });

            }
            catch (Java.Lang.Exception ex)
            {
                // Catches Java exceptions raised before the work is queued, such as while showing
                // the toast. Errors inside the queued delegate are caught there instead.
                ExceptionHandler.Instance.HandleException(ex, context);
            }
        }
        #endregion
    }
}
