/*
 * Click handlers for the home wall adapter's cards. Each handler takes the card's position in
 * AdapterWallsList, reads that post, and then opens a screen, shares the post, toggles its
 * favourite state in the local SQLite store, or sends a vote or engagement over the socket
 * connection. Network requests follow one pattern: show a progress dialog, subscribe a response
 * handler and an error-or-close handler, then send. Whichever handler fires first unsubscribes
 * both and updates the UI on the UI thread. A confirmed comment raises the local count and
 * refreshes the list, and other engagements go to OnLikeShareClicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Project9Android.Activities;
using Project9Android.Fragments;
using Project9Android.LocalDB;
using Project9Android.Models;
using Project9Android.Util;
using Project9Entities.Entities;
using Project9Entities.OperationalEntities;
using Message = Project9Entities.Entities.Message;

namespace Project9Android.Adapters
{
    public partial class HomeWallDataAdapter : BaseAdapter<Activity2PersonClientModel>
    {
        /// <summary>
        /// The wall list that HomeFragment keeps, which removals from this adapter also touch.
        /// </summary>
        private List<Activity2PersonClientModel> activity2PersonsData
        {
            // The getter returns HomeFragment's static list itself and not a copy, so any change
            // made through this property is what that fragment sees.
            get { return HomeFragment.HomeWallActivity2PersonsData; }
        }

        private List<Activity2PersonClientModel> Items
        {
            // Another name for AdapterWallsList; both read the same list.
            get { return AdapterWallsList; }
        }

        private readonly List<CustomSurveyModel> surveyQuestListGlobal = new List<CustomSurveyModel>();

        /// <summary>
        /// Derives from Java.Lang.Object so an instance can be handed to Android APIs that expect a
        /// Java object, such as a view's tag.
        /// </summary>
        private class BaseViewHolder : Java.Lang.Object
        {
            public ImageView ImgDownArrow { get; set; }
        }

        private partial class AnnouncementViewHolder
        {
            public TextView AnnouncementReached { get; set; }
            public TextView AnnouncementReachedCount { get; set; }
            public TextView AnnouncementPotential { get; set; }
            public TextView AnnouncementPotentialCount { get; set; }
            public TextView AnnouncementEngaged { get; set; }
            public TextView AnnouncementEngagedCount { get; set; }
            public TextView AnnouncementInfo { get; set; }
            public TextView AnnouncedDate { get; set; }
            public ImageView AuthotImageItem { get; set; }
            public TextView AuthorName { get; set; }
            public TextView CategoryName { get; set; }
            public ImageView ImgDownArrow { get; set; }
            public ImageView ImageItem { get; set; }
            public ImageView VideoPlayIcon { get; set; }
            public ImageView VideoAnnouncement { get; set; }
            public ImageView ImaWallType { get; set; }
            public TextView SPoints { get; set; }
            public TextView Comments { get; set; }
            public TextView Share { get; set; }
            public TextView Likes { get; set; }
            public ImageView LikeImageView { get; set; }
            public ImageView AudioImagePayl { get; set; }
            public TextView AudioDuration { get; set; }
            public LinearLayout AudiloAnnouncemetBlock { get; set; }
        }

        /// <summary>
        /// Video and gallery posts open their viewer; other blog posts open the blog page.
        /// </summary>
        private void OpenBlogPost_Click(object sender, EventArgs e, BaseActivity activity, int position)
        {
            try
            {
                // The position indexes AdapterWallsList directly. A position that no longer exists
                // throws and ends in the catch.
                var model = AdapterWallsList[position];
                // F2 is compared case-insensitively, so "Video" or "GALLERY" posts go to
                // PlayBlogVideoMessage_Click before the network check below is reached.
                if (!string.IsNullOrEmpty(model.F2) && (model.F2.ToLower().Equals("video") || model.F2.ToLower().Equals("gallery")))
                {
                    PlayBlogVideoMessage_Click(sender, e, position, null);
                    return;
                }
                // Only the blog page path needs a connection here. Offline, it shows a toast and
                // opens nothing.
                if (!Utility.ISNETWORKAVAILABLE)
                {
                    Toast.MakeText(activity, "No internet connection. Please check network", ToastLength.Long).Show();
                    return;
                }
                Intent intent = new Intent(activity, typeof(BlogActivity));
                intent.PutExtra("BLOGERURL", model.URL);
                // The whole post goes along as JSON under the offline extra, next to its URL.
                intent.PutExtra("BLOGERDATAINOFFLINE", JsonConvert.SerializeObject(model));
                activity.StartActivity(intent);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        private void OpenAuthorsDetailsCard_Click(object sender, EventArgs e, int position)
        {
            try
            {
                var model = AdapterWallsList[position];
                Intent intent = new Intent(context, typeof(ProfileActivity));
                // The author's id is passed as a string extra.
                intent.PutExtra("PersonId", model.CreatedByPersonId.ToString());
                context.StartActivity(intent);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        /// <summary>
        /// Offers the post's title and text to the apps that share text, and records the share.
        /// </summary>
        private void ShareContentInfo(object sender, EventArgs e, BaseActivity activity, int position, string contentType)
        {
            try
            {
                var model = AdapterWallsList[position];
                Intent sendIntent = new Intent(Intent.ActionSend);
                sendIntent.SetType("text/plain");
                // The shared text is the title and description on two lines. A null part
                // concatenates as an empty string.
                sendIntent.PutExtra(Intent.ExtraText, model.RelevantDataTitle + "\n" + model.RelevantDataDescription);
                // The chooser is started before the engagement is sent, so the share is recorded
                // whether or not the user goes on to pick an app.
                activity.StartActivity(Intent.CreateChooser(sendIntent, "Share " + contentType + " via"));
                // Offline, the chooser still opens, but nothing is sent, so neither the server nor
                // the local share count changes.
                if (Utility.ISNETWORKAVAILABLE)
                    PerformEngageOperation(model, Analytic2ActionType.Share.ToString(), contentType);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        /// <summary>
        /// Marks the post as a favourite, or unmarks it, on this device.
        /// </summary>
        private void AddToFav(object sender, EventArgs e, BaseActivity activity, int position, View row)
        {
            try
            {
                Utility.VibrateMe(activity);
                var model = AdapterWallsList[position];
                // F9 carries the favourite flag and counts as set when it equals "FAVOURITES"
                // ignoring case.
                bool isFavourite = LandingPageContentTypes.FAVOURITES.ToString().Equals(model.F9, StringComparison.OrdinalIgnoreCase);
                // This is a toggle. A favourite is stored as REMOVEFAVOURITE and F9 is cleared.
                // Anything else is stored as FAVOURITES and F9 becomes "favourites", which the
                // case-insensitive check above still reads as set.
                string type = isFavourite ? LandingPageContentTypes.REMOVEFAVOURITE.ToString() : LandingPageContentTypes.FAVOURITES.ToString();
                model.F9 = isFavourite ? string.Empty : LandingPageContentTypes.FAVOURITES.ToString().ToLower();
                // Both the post row and the favourites table are updated before the row is
                // recoloured.
                SQLiteDB.Instance.UpdateActivity2Person(model, type);
                SQLiteDB.Instance.InsertOrUpdateOrDeleteFavOrImp(new MyImportants { ActivityId = model.Id, Type = type });
                // Only this row is recoloured, with no full list refresh.
                ApplyFavouriteAndLikesColor(row, model);
                Toast.MakeText(activity, isFavourite ? "Removed from favourites" : "Added to favourites", ToastLength.Short).Show();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        private void OpenRewardsInfo_Click(object sender, EventArgs e, BaseActivity activity, int position, string rewardType)
        {
            try
            {
                // The same reward screen opens for every card, with no extras.
                activity.StartActivity(new Intent(activity, typeof(RewardActivity)));
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        /// <summary>
        /// Colours the like button when the user likes the post and the favourites button when it
        /// is a favourite; a recycled card is reset first.
        /// </summary>
        private void ApplyFavouriteAndLikesColor(View row, Activity2PersonClientModel model)
        {
            try
            {
                Color liked = Color.ParseColor("#D9195A");
                Color plain = Color.ParseColor("#000000");
                // A like shows only when F4 equals "Like" ignoring case. Any other value, "UnLike"
                // included, paints the button black.
                bool isLiked = Analytic2ActionType.Like.ToString().Equals(model.F4, StringComparison.OrdinalIgnoreCase);
                bool isFavourite = LandingPageContentTypes.FAVOURITES.ToString().Equals(model.F9, StringComparison.OrdinalIgnoreCase);
                row.FindViewById<ImageView>(Resource.Id.likecontextDaialogues).SetColorFilter(isLiked ? liked : plain);
                row.FindViewById<TextView>(Resource.Id.likesTextView).SetTextColor(isLiked ? liked : plain);
                // Non-favourites get a transparent background, so an earlier post's pink does not
                // stay on the row.
                row.FindViewById<LinearLayout>(Resource.Id.favLinearlayout).SetBackgroundColor(isFavourite ? Color.ParseColor("#FCE4EC") : Color.Transparent);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        /// <summary>
        /// Sends the options chosen on a survey or knowledge game card, once every question has
        /// one.
        /// </summary>
        private void LetMeVote_Click(object sender, EventArgs e, int position, View row, SurveyQuestionsAndAnswersDataAdapter answersAdapter)
        {
            try
            {
                // Checked first, so offline no answers are checked at all.
                if (!Utility.ISNETWORKAVAILABLE)
                {
                    Toast.MakeText(context, "Your are not connected to internet check it and retry", ToastLength.Short).Show();
                    return;
                }
                var model = AdapterWallsList[position];
                // With no answers adapter the rows are empty, no question ids are found, and the
                // method returns at the count check below without sending anything.
                var rows = answersAdapter == null ? new List<CustomSurveyModel>() : answersAdapter.OptionsListModel;
                // Header rows mark questions. Distinct keeps each question id once, even if its
                // header appears twice.
                var questionIds = rows.Where(m => m.ItemType == ItemType.ListHeader.ToString()).Select(m => m.QuetionId).Distinct().ToList();
                var votes = new Dictionary<string, string[]>();
                foreach (var questionId in questionIds)
                {
                    // The chosen options are the option rows of this question with a non-empty
                    // IsSelectedAsAnswer, turned into strings. For question "q1" with options 11
                    // and 12 where only 12 is marked, this gives votes["q1"] = {"12"}.
                    var chosen = rows.Where(m => m.ItemType == ItemType.ListItem.ToString() && m.QuetionId == questionId && !string.IsNullOrEmpty(m.IsSelectedAsAnswer))
                                     .Select(m => m.OptionId.ToString()).ToArray();
                    // One unanswered question stops the whole vote, and nothing is sent for the
                    // questions already collected.
                    if (chosen.Length == 0)
                    {
                        Toast.MakeText(context, "please select atleast one answer", ToastLength.Short).Show();
                        return;
                    }
                    votes.Add(questionId, chosen);
                }
                if (votes.Count == 0)
                    return;
                // The dialog is closed by whichever of the two vote handlers runs, or by the catch
                // below if sending throws.
                Utility.ShowProgressDialogWithOutHeader(context, "Voting...", "");
                LetMeVote(model, votes);
            }
            catch (Exception ex)
            {
                // Closes the dialog in case it was already shown when the exception came.
                Utility.DismissProgressDialogWithOutHeader();
                ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        /// <summary>
        /// Opens the gallery on the post's images, whose paths URL holds joined by "~::~".
        /// </summary>
        private void ShowGallery_Click(object sender, EventArgs e, BaseActivity activity, int position)
        {
            try
            {
                var model = AdapterWallsList[position];
                // Splits on the "~::~" separator and drops empty pieces, so "a.jpg~::~b.jpg~::~"
                // gives two paths and an empty URL gives an empty list.
                var images = string.IsNullOrEmpty(model.URL) ? new List<string>() : Regex.Split(model.URL, "~::~").Where(x => !string.IsNullOrEmpty(x)).ToList();
                Intent intent = new Intent(activity, typeof(GalleryActivity));
                // Sent as a JSON array of strings, the form GalleryActivity deserializes from the
                // same extra key.
                intent.PutExtra("ProductDetails", JsonConvert.SerializeObject(images));
                activity.StartActivity(intent);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        public void LetMeVoteResponse(Exception serverEx, string activityId, Dictionary<string, string[]> questionWithVotes, Message m)
        {
            // Both subscriptions are removed first, so only one of the two vote handlers acts for
            // a request and later events do not reach this one.
            VALSAVANSocketManager.OnLetMeVoteResponse -= LetMeVoteResponse;
            Utility.MainConnection.OnErrorOrCloseResponse -= LetMeVoteErrorOrCloseResponse;
            // Dialog and toast work runs on the UI thread, because these handlers are called from
            // the connection's events.
            context.RunOnUiThread(() =>
            {
                Utility.DismissProgressDialogWithOutHeader();
                if (serverEx != null)
                    ExceptionHandler.Instance.HandleException(serverEx, context);
                else
                    Toast.MakeText(context, "Thank you for voting.", ToastLength.Short).Show();
            });
        }

        public void LetMeVoteErrorOrCloseResponse(ErrorType type)
        {
            // Mirrors the success handler's unsubscribes, so an error or closed connection also
            // ends the wait and a later reply is ignored. The error type is not inspected, and
            // every case shows the same toast.
            VALSAVANSocketManager.OnLetMeVoteResponse -= LetMeVoteResponse;
            Utility.MainConnection.OnErrorOrCloseResponse -= LetMeVoteErrorOrCloseResponse;
            context.RunOnUiThread(() =>
            {
                Utility.DismissProgressDialogWithOutHeader();
                Toast.MakeText(context, "Something went wrong unable to send your vote. Please try again later.", ToastLength.Short).Show();
            });
        }

        private void AddCommentToActivity2Person(Activity2PersonClientModel model, string comment, Dialog commentDialog, CommentListDataAdapter commentAdapter)
        {
            // A null or empty comment is rejected before any request is made; whitespace-only text
            // passes.
            if (string.IsNullOrEmpty(comment))
            {
                Toast.MakeText(context, "please provide comments", ToastLength.Long).Show();
                return;
            }
            // The compose box is cleared as soon as the request starts, before the server answers.
            commentDialog.FindViewById<EditText>(Resource.Id.comapose_message).Text = string.Empty;
            // The comment text travels as the remarks of a Comment engagement.
            PerformEngageOperation(model, Analytic2ActionType.Comment.ToString(), comment);
        }

        /// <summary>
        /// Sends a like, unlike, share or comment on the post; the local counts change when the
        /// server has recorded it.
        /// </summary>
        private void PerformEngageOperation(Activity2PersonClientModel model, string analyticType, string remarks)
        {
            try
            {
                Utility.ShowProgressDialogWithOutHeader(context, "Processing " + analyticType.ToLower() + " ", "");
                // Removing before adding leaves exactly one subscription, so repeated engagements
                // do not run the response handler more than once.
                VALSAVANSocketManager.OnLetMeEngageWithActivityResponse -= LetMeEngageWithActivityResponse;
                VALSAVANSocketManager.OnLetMeEngageWithActivityResponse += LetMeEngageWithActivityResponse;
                Utility.MainConnection.OnErrorOrCloseResponse -= LetMeEngageErrorOrCloseResponse;
                Utility.MainConnection.OnErrorOrCloseResponse += LetMeEngageErrorOrCloseResponse;
                // The post id is sent in a one-element array, and the response handler finds the
                // post again by the ids it gets back.
                Utility.MainConnection.LetMeEngageWithActivityAsync(new string[] { model.Id.ToString() }, analyticType, remarks);
            }
            catch (Exception ex)
            {
                Utility.DismissProgressDialogWithOutHeader();
                ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        private void LetMeEngageWithActivityResponse(Exception serverEx, string[] activityIds, string analyticType, Message m)
        {
            VALSAVANSocketManager.OnLetMeEngageWithActivityResponse -= LetMeEngageWithActivityResponse;
            Utility.MainConnection.OnErrorOrCloseResponse -= LetMeEngageErrorOrCloseResponse;
            context.RunOnUiThread(() =>
            {
                Utility.DismissProgressDialogWithOutHeader();
                if (serverEx != null)
                {
                    // Token and forbidden errors first show their own dialog. Every error is then
                    // also passed to the exception handler, and no counts change.
                    if (serverEx is Project9Entities.Exceptions.TokenException)
                        Utility.ShowInvalidTokenException(context);
                    else if (serverEx is Project9Entities.Exceptions.ForbiddenException)
                        Utility.ShowForbiddenException(context);
                    ExceptionHandler.Instance.HandleException(serverEx, context);
                    return;
                }
                // Takes the first wall post whose id is among the returned ids. If that post has
                // left the list in the meantime, nothing is updated.
                var model = activityIds == null ? null : AdapterWallsList.FirstOrDefault(a => activityIds.Contains(a.Id.ToString()));
                if (model == null || string.IsNullOrEmpty(analyticType))
                    return;
                // Comments are counted here, so a post showing 3 comments shows 4 once the server
                // confirms. Every other engagement type goes to OnLikeShareClicked.
                if (analyticType.Equals(Analytic2ActionType.Comment.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    model.CommentsCount += 1;
                    // The stored post row gets the new count as well as the in-memory model.
                    SQLiteDB.Instance.UpdateActivity2Person(model, analyticType);
                    NotifyDataSetChanged();
                }
                else
                {
                    OnLikeShareClicked(model, analyticType);
                }
            });
        }

        private void LetMeEngageErrorOrCloseResponse(ErrorType type)
        {
            // Same clean-up as the vote error handler, applied to the engagement subscriptions.
            VALSAVANSocketManager.OnLetMeEngageWithActivityResponse -= LetMeEngageWithActivityResponse;
            Utility.MainConnection.OnErrorOrCloseResponse -= LetMeEngageErrorOrCloseResponse;
            context.RunOnUiThread(() =>
            {
                Utility.DismissProgressDialogWithOutHeader();
                Toast.MakeText(context, "Something went wrong. Please try again later.", ToastLength.Short).Show();
            });
        }

        /// <summary>
        /// The stored engagements of the post: the like and unlike history for likes, else the
        /// entries of that type, oldest first.
        /// </summary>
        private List<Analytic2Activity> GetAnalyticsData(Activity2PersonClientModel model, string analyticType)
        {
            // For a like, both like and unlike entries are matched, so the result holds every
            // toggle. Any other type matches only itself. Both sides are lower-cased, so the match
            // ignores case: "Like" gives {"like", "unlike"}.
            var types = analyticType.Equals(Analytic2ActionType.Like.ToString(), StringComparison.OrdinalIgnoreCase)
                ? new[] { Analytic2ActionType.Like.ToString().ToLower(), Analytic2ActionType.UnLike.ToString().ToLower() }
                : new[] { analyticType.ToLower() };
            // A null result from the store counts as empty, entries with no type are skipped, and
            // the rest are ordered by creation time.
            return (SQLiteDB.Instance.GetAnalytics() ?? new List<Analytic2Activity>())
                .Where(a => a.ActivityId == model.Id && a.AnalyticType != null && types.Contains(a.AnalyticType.ToLower()))
                .OrderBy(a => a.CreatedDateTime).ToList();
        }
    }
}
