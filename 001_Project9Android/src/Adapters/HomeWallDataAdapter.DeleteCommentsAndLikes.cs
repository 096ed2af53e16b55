/*
 * Handles the per-post actions on the home wall: the options dialog (mark an author important,
 * hide, delete, the edit check), deleting a post over the socket connection, and opening the
 * comment and like views. Taps on a wall row arrive with a position into AdapterWallsList. The
 * handlers change that list, the shared HomeFragment.HomeWallActivity2PersonsData list, the local
 * SQLite store and stored user preferences, then call NotifyDataSetChanged so the list redraws.
 * Deletion happens in two steps: DeleteMyPost removes the post locally and sends the request, and
 * DeleteDataByActivityResponse or DeleteDataByActivityErrorOrCloseResponse finish it when the
 * connection answers. Like and comment loading runs on a thread-pool thread and returns to the UI
 * thread with RunOnUiThread before it touches any view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Project9Android.Activities;
using Project9Android.Fragments;
using Project9Android.LocalDB;
using Project9Android.Models;
using Project9Android.Util;
using Project9Entities.Entities;
using Project9Entities.Exceptions;
using Project9Entities.OperationalEntities;
using Square.Picasso;

namespace Project9Android.Adapters
{
    public partial class HomeWallDataAdapter : BaseAdapter<Activity2PersonClientModel>
    {
        /// <summary>
        /// Handles a tap in the per-post options dialog. e.Position picks the chosen option from
        /// socialadapter.ListOfBloodRequests, and act2Person is the wall post the dialog was opened
        /// for. dialog is the options dialog, which is closed after the chosen branch runs.
        /// </summary>
        private void ListviewItem_ItemClick(object sender, AdapterView.ItemClickEventArgs e, Activity activity, Activity2PersonClientModel act2Person, Dialog dialog)
        {
            try
            {
                Utility.VibrateMe(activity);

                // The option's Type decides the action through the switch below. An out-of-range
                // position throws, and the outer catch handles it.
                var item = socialadapter.ListOfBloodRequests[e.Position];
                var optionsList = HomeFragment.OptionsList;
                // These are the vote options that belong to this post. Only the EDIT case reads
                // them and selectedOption.
                var voteOptionsList = optionsList.Where(m => m.ActivityId == act2Person.Id).ToList();
                // These are the options the user has marked as voted. F5 is lower-cased before the
                // compare, so "Voted" and "VOTED" also count. An empty F5 is skipped.
                var selectedOption = voteOptionsList.Where(m => !string.IsNullOrEmpty(m.F5) && m.F5.ToLower() == "voted").ToList();


                // The type is turned into a string and parsed back into LandingPageContentTypes,
                // so only names of that enum reach a case.
                switch (Utility.ParseEnum<LandingPageContentTypes>(item.Type.ToString()))
                {
                    case LandingPageContentTypes.ADDTOIMPORTANT:
                    case LandingPageContentTypes.REMOVEFROMIMPORTANT:
                        // The list starts empty, so a missing or empty preference acts like an
                        // empty list. Otherwise it is replaced by the stored JSON array of person
                        // id strings.
                        var importnatPersonList = new List<string>();
                        var personIdList = Utility.GetUserPreference("ImportantList"); // ImportantList is the key for add and remove posts
                        if (!string.IsNullOrEmpty(personIdList))
                        {
                            importnatPersonList = JsonConvert.DeserializeObject<List<string>>(personIdList);
                        }
                        if (item.Type.ToString() == LandingPageContentTypes.ADDTOIMPORTANT.ToString())
                        {
                            // Ids are kept as strings. The same ToString form is used when
                            // removing an id and when matching posts in the filter below.
                            importnatPersonList.Add(act2Person.CreatedByPersonId.ToString());
                            Toast.MakeText(context, act2Person.CreatedByPersonName + " Added as a Important", ToastLength.Short).Show();
                        }
                        else
                        {
                            importnatPersonList.Remove(act2Person.CreatedByPersonId.ToString());
                            Toast.MakeText(context, act2Person.CreatedByPersonName + " Removed from Importants", ToastLength.Short).Show();

                            // This reads the preference as it stood before this tap, because the
                            // changed list is saved only after this branch. The wall is filtered
                            // only when something had been stored before.
                            var importantList = Utility.GetUserPreference("ImportantList");
                            if (!string.IsNullOrEmpty(importantList))
                            {
                                // importantPersonList points to the same list object as
                                // importnatPersonList, not to a copy.
                                var importantPersonList = importnatPersonList;
                                // The wall is narrowed to posts whose author id is in the updated
                                // important list, which no longer holds the removed person. It is
                                // then limited to templates for the empty role string and sorted
                                // newest first.
                                AdapterWallsList = AdapterWallsList.Where(m => importantPersonList.Contains(m.CreatedByPersonId.ToString())).ToList();
                                AdapterWallsList = AdapterWallsList.Where(x => Utility.GetWallTemplatesBasedOnRole("").Contains(x.ActionType)).OrderByDescending(x => x.CreatedDateTime).ToList();
                            }
                        }
                        // This runs for both add and remove. It writes the whole list back as a
                        // JSON array of strings, for example ["12","40"].
                        Utility.SetUserPreference("ImportantList", JsonConvert.SerializeObject(importnatPersonList));
                        break;
                    case LandingPageContentTypes.HIDE:
                        // The post is removed only when the user confirms. The options dialog is
                        // dismissed after the switch without waiting for this answer.
                        Alert confirmDialog = new Alert(context, AlertType.ERROR, string.Empty, "Are you sure you want to hide this post?", "ok", "cancel", true);
                        confirmDialog.Click += (object o, EventArgs e1) =>
                        {
                            try
                            {
                                // The Alert raises Click with the chosen button as its sender, so
                                // this cast gives YES or the other answer.
                                var result = (AlertResult)o;
                                if (result == AlertResult.YES)
                                {
                                    Utility.VibrateMe(activity);
                                    confirmDialog.Dismiss();
                                    // The post object is marked with "HIDE" in F9 before it is
                                    // saved to SQLite under the same state name further down.
                                    act2Person.F9 = "HIDE";
                                    // The post is removed from both the shared HomeFragment list
                                    // and this adapter's list. It then disappears from this view
                                    // and from the data other screens read.
                                    HomeFragment.HomeWallActivity2PersonsData.Remove(act2Person);
                                    AdapterWallsList.Remove(act2Person);
                                    this.NotifyDataSetChanged();
                                    // When the last post goes, the empty-state panel and its text
                                    // replace the blank list.
                                    if (AdapterWallsList.Count <= 0)
                                    {
                                        wallView.FindViewById<RelativeLayout>(Resource.Id.errorMessageTxtStatus).Visibility = ViewStates.Visible;
                                        wallView.FindViewById<TextView>(Resource.Id.emptyStatusTxt).Text = "All your walls will be shown here";
                                    }
                                    // IsUpdatedWall is set on the main walls fragment to mark that
                                    // the wall has changed.
                                    HomeFragment.MainWallsFragment.IsUpdatedWall = true;
                                    SQLiteDB.Instance.UpdateActivity2Person(act2Person, LandingPageContentTypes.HIDE.ToString());
                                }
                                else
                                {
                                    confirmDialog.Dismiss();
                                }
                            }
                            catch (Exception ex)
                            {
                                Android.Util.Log.Error("HOMEWALL LOG", ex.Message);
                            }
                        };
                        break;
                    case LandingPageContentTypes.DELETE:
                        // This uses the same confirmation pattern as hide. On YES the work goes to
                        // DeleteMyPost, which removes the post locally and then sends the request.
                        Alert confirmdelete = new Alert(context, AlertType.ERROR, string.Empty, "Are you sure you want to delete this post?", "ok", "cancel", true);
                        confirmdelete.Click += (object o, EventArgs e1) =>
                        {
                            try
                            {
                                var result = (AlertResult)o;
                                if (result == AlertResult.YES)
                                {
                                    Utility.VibrateMe(activity);
                                    confirmdelete.Dismiss();
                                    DeleteMyPost(act2Person);
                                }
                                else
                                {
                                    confirmdelete.Dismiss();
                                }
                            }
                            catch (Exception ex)
                            {
                                Android.Util.Log.Error("HOMEWALL LOG", ex.Message);
                            }
                        };
                        break;
                    case LandingPageContentTypes.EDIT:
                        // Editing is refused once any option of this post is marked as voted. The
                        // dialog closes, a game or survey message is chosen by ActionType, and the
                        // method returns before the shared dismissal below. Both lists come from
                        // ToList, so the count check decides.
                        if (voteOptionsList != null && selectedOption != null && selectedOption.Count > 0) // If User already voted the survey or vote game                        
                        {
                            dialog.Dismiss();
                            if (act2Person.ActionType.ToString().ToLower().Equals(ActivityType.KnowledgeGameCreated.ToString().ToLower()))
                                Toast.MakeText(context, "Already Voted on this game. You can not perform edit operation", ToastLength.Short).Show();
                            else
                                Toast.MakeText(context, "Already Voted on this survey. You can not perform edit operation", ToastLength.Short).Show();
                            return;
                        }
                        break;
                }
                // Every branch reaches this except a refused edit or an exception. For hide and
                // delete it runs while the confirmation is still open.
                dialog.Dismiss();
                this.NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                // Any error above is logged and passed to the shared exception handler, so a
                // failed click does not crash the screen.
                Android.Util.Log.Error("ERROR", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, activity);
            }
        }

        /// <summary>
        /// Removes a post from the device and asks the server to delete it. Each -= comes before
        /// its +=, so this class holds a single subscription of each handler even when posts are
        /// deleted one after another. A response is then not handled twice.
        /// </summary>
        private void DeleteMyPost(Activity2PersonClientModel activityModel)
        {
            try
            {
                VALSAVANSocketManager.OnDeleteDataByActivityResponse -= DeleteDataByActivityResponse;
                VALSAVANSocketManager.OnDeleteDataByActivityResponse += DeleteDataByActivityResponse;
                Utility.MainConnection.OnErrorOrCloseResponse -= DeleteDataByActivityErrorOrCloseResponse;
                Utility.MainConnection.OnErrorOrCloseResponse += DeleteDataByActivityErrorOrCloseResponse;

                Utility.ShowProgressDialogWithOutHeader(context, "Deleting...", "");
                // The queued work item only posts back to the UI thread. All the steps run there
                // in order: local removal first, then the server call.
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(t =>
                {
                    try
                    {
                        context.RunOnUiThread(() =>
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            // The model is marked with RecordState Delete. It is then removed from
                            // SQLite, from the shared HomeFragment list and from this adapter's
                            // list before the server is asked, so the post disappears at once
                            // whatever the answer.
                            activityModel.RecordState = RecordState.Delete.ToString();
                            SQLiteDB.Instance.DeleteActivity2PersonModel(activityModel);
                            HomeFragment.HomeWallActivity2PersonsData.Remove(activityModel);
                            AdapterWallsList.Remove(activityModel);
                            this.NotifyDataSetChanged();
                            if (AdapterWallsList == null || AdapterWallsList.Count <= 0)
                            {
                                wallView.FindViewById<RelativeLayout>(Resource.Id.errorMessageTxtStatus).Visibility = ViewStates.Visible;
                                wallView.FindViewById<TextView>(Resource.Id.emptyStatusTxt).Text = "All your walls will be shown here";
                            }
                            // Only the post id is sent. The answer comes later through
                            // OnDeleteDataByActivityResponse, which stays subscribed until
                            // DeleteDataByActivityResponse removes it.
                            Utility.MainConnection.DeleteDataByActivityAsync(activityModel.Id.ToString());

                            // The error-or-close handler is removed right after the request is
                            // sent. A connection error or close after this point therefore does
                            // not reach DeleteDataByActivityErrorOrCloseResponse.
                            Utility.MainConnection.OnErrorOrCloseResponse -= DeleteDataByActivityErrorOrCloseResponse;
                            Utility.DismissProgressDialogWithOutHeader();
                        });
                    }
                    catch (BadRequestException ex)
                    {
                        // Each exception type gets its own response on the UI thread: a toast for
                        // a bad request, dedicated screens for forbidden and token errors, and the
                        // global message for anything else. Every case also goes to the shared
                        // handler.
                        context.RunOnUiThread(() =>
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            Toast.MakeText(context, "Bad/Invalid request to server, please check all the parameters.", ToastLength.Short).Show();
                            ExceptionHandler.Instance.HandleException(ex, context);
                        });
                    }
                    catch (ForbiddenException ex)
                    {
                        context.RunOnUiThread(() =>
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            Utility.ShowForbiddenException(context);
                            ExceptionHandler.Instance.HandleException(ex, context);
                        });
                    }
                    catch (TokenException ex)
                    {
                        context.RunOnUiThread(() =>
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            Utility.ShowInvalidTokenException(context);
                            ExceptionHandler.Instance.HandleException(ex, context);
                        });
                    }
                    catch (Exception ex)
                    {
                        context.RunOnUiThread(() =>
                        {
                            ExceptionHandler.Instance.HandleException(ex, context);
                            Utility.DismissProgressDialogWithOutHeader();
                            Utility.ShowGlobalException(context);
                        });
                    }
                }));
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleException(e, context);
            }
        }
        /// <summary>
        /// Handles the server's answer to a delete request. Both delete handlers are unsubscribed
        /// first, so each request is answered once. A server error is then rethrown, so the catch
        /// blocks below pick the message by its type. responseData is the deleted post's id as a
        /// string and is compared with Id.ToString().
        /// </summary>
        public void DeleteDataByActivityResponse(Exception serverEx, string responseData, bool? e)
        {
            try
            {
                VALSAVANSocketManager.OnDeleteDataByActivityResponse -= DeleteDataByActivityResponse;
                Utility.MainConnection.OnErrorOrCloseResponse -= DeleteDataByActivityErrorOrCloseResponse;


                if (serverEx != null) throw serverEx;

                context.RunOnUiThread(() =>
                {
                    try
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        // activity2PersonsData can be null, so it is checked first. RemoveAll
                        // drops every entry with that id: for example, "57" removes each entry
                        // whose Id prints as "57".
                        if (activity2PersonsData != null)
                        {
                            activity2PersonsData.RemoveAll(d => d.Id.ToString().Equals(responseData));
                        }
                        // The matching post is looked up before the RemoveAll, so its F3 path is
                        // still available for the file check below.
                        var selectedListOfActivity2person = AdapterWallsList.Where(x => x.Id.ToString().Equals(responseData)).FirstOrDefault();
                        AdapterWallsList.RemoveAll(d => d.Id.ToString().Equals(responseData));
                        if (AdapterWallsList == null || AdapterWallsList.Count <= 0)
                        {
                            wallView.FindViewById<RelativeLayout>(Resource.Id.errorMessageTxtStatus).Visibility = ViewStates.Visible;
                            wallView.FindViewById<TextView>(Resource.Id.emptyStatusTxt).Text = "All your walls will be shown here";
                        }
                        // The SQLite row is also removed by the id string.
                        SQLiteDB.Instance.DeleteActivity2PersonModelByID(responseData);
                        // F3 holds a path to a file on the device. The file is deleted only when
                        // the path is set and the file exists, so a missing file is not treated as
                        // an error.
                        if (selectedListOfActivity2person != null && !string.IsNullOrEmpty(selectedListOfActivity2person.F3) && System.IO.File.Exists(selectedListOfActivity2person.F3))
                        {
                            System.IO.File.Delete(selectedListOfActivity2person.F3);
                        }
                        // DeleteMyPost has already taken the row off the list, so success is the
                        // server returning the id.
                        Toast.MakeText(context, string.IsNullOrEmpty(responseData) ? "Something went wrong. Please try again later." : "Successfully deleted.",ToastLength.Short).Show();
                    }
                    catch (Exception ex)
                    {
                        // Errors while updating the UI dismiss the progress dialog and show the
                        // global message.
                        context.RunOnUiThread(() =>
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            Utility.ShowGlobalException(context);
                            ExceptionHandler.Instance.HandleException(ex, context);
                        });
                    }
                });
            }
            catch (ForbiddenException ex)
            {
                // Forbidden and token errors show their own screens. Internal communication,
                // connectivity and no-data errors only dismiss the progress dialog and go to the
                // shared handler. Bad requests show a toast, and any other error shows the global
                // message.
                context.RunOnUiThread(() =>
                {
                    Utility.ShowForbiddenException(context);
                    Utility.DismissProgressDialogWithOutHeader();
                    ExceptionHandler.Instance.HandleException(ex, context);
                });
            }
            catch (TokenException ex)
            {
                context.RunOnUiThread(() =>
                {
                    Utility.ShowInvalidTokenException(context);
                    Utility.DismissProgressDialogWithOutHeader();
                    ExceptionHandler.Instance.HandleException(ex, context);
                });
            }
            catch (PCLServiceLib.InternalCommunicationException ex)
            {
                context.RunOnUiThread(() =>
                {
                    Utility.DismissProgressDialogWithOutHeader();
                    ExceptionHandler.Instance.HandleException(ex, context);
                });
            }
            catch (PCLServiceLib.ConnectivityException ex)
            {
                context.RunOnUiThread(() =>
                {
                    Utility.DismissProgressDialogWithOutHeader();
                    ExceptionHandler.Instance.HandleException(ex, context);
                });
            }
            catch (NoDataFoundException ex)
            {
                context.RunOnUiThread(() =>
                {
                    ExceptionHandler.Instance.HandleException(ex, context);
                    Utility.DismissProgressDialogWithOutHeader();
                });
            }
            catch (BadRequestException ex)
            {
                context.RunOnUiThread(() =>
                {
                    Utility.DismissProgressDialogWithOutHeader();
                    Toast.MakeText(context, "Bad/Invalid request to server, please check all the parameters.", ToastLength.Short).Show();
                    ExceptionHandler.Instance.HandleException(ex, context);
                });
            }
            catch (Exception ex)
            {
                context.RunOnUiThread(() =>
                {
                    Utility.DismissProgressDialogWithOutHeader();
                    Utility.ShowGlobalException(context);
                    ExceptionHandler.Instance.HandleException(ex, context);
                });
            }
        }

        /// <summary>
        /// Runs when the main connection reports an error or closes while a delete is still
        /// pending. Both delete handlers are unsubscribed, so a later answer is ignored, and a
        /// try-again toast is shown on the UI thread.
        /// </summary>
        public void DeleteDataByActivityErrorOrCloseResponse(ErrorType type)
        {
            try
            {
                VALSAVANSocketManager.OnDeleteDataByActivityResponse -= DeleteDataByActivityResponse;
                Utility.MainConnection.OnErrorOrCloseResponse -= DeleteDataByActivityErrorOrCloseResponse;

                context.RunOnUiThread(() =>
                {
                    try
                    {
                        Toast.MakeText(context, "Something went wrong unable to get the wall data. Please try again later.", ToastLength.Short).Show();
                    }
                    catch (Exception ex)
                    {
                        context.RunOnUiThread(() =>
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            Utility.ShowGlobalException(context);
                            ExceptionHandler.Instance.HandleException(ex, context);
                        });
                    }
                });
            }
            catch (Exception ex)
            {
                context.RunOnUiThread(() =>
                {
                    Utility.DismissProgressDialogWithOutHeader();
                    Utility.ShowGlobalException(context);
                    ExceptionHandler.Instance.HandleException(ex, context);
                });
            }
        }

        /// <summary>
        /// Opens the comments screen for the post at position in AdapterWallsList. The whole post
        /// is passed as JSON in the "GroupsDataDetails" extra. Without a network, only a toast is
        /// shown.
        /// </summary>
        private void ShowComments(object sender, EventArgs e, int position)
        {
            try
            {
                if (!Utility.ISNETWORKAVAILABLE)
                {
                    Toast.MakeText(context, "Comments will work only when you connect to internet.", ToastLength.Short).Show();
                    return;
                }
                Utility.VibrateMe(context);

                var a2Cmodel = AdapterWallsList[position];

                // Failures while building or starting the intent are handled here, apart from the
                // outer network and index checks.
                try
                {
                    var intent = new Intent(context, typeof(CommentsActivity));
                    intent.PutExtra("GroupsDataDetails", JsonConvert.SerializeObject(a2Cmodel));
                    context.StartActivity(intent);
                }
                catch (Exception oe)
                {
                    ExceptionHandler.Instance.HandleException(oe, context);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        /// <summary>
        /// Fills an existing comments dialog. With at least one comment, it binds the list and
        /// writes the count into the post and into each matching entry of the shared HomeFragment
        /// list: for example, 3 comments set CommentsCount to 3 in both. With none, it shows the
        /// empty panel, and commentAdapter stays null.
        /// </summary>
        private void ShowAllCommentedOverlayDialog(List<Analytic2Activity> analytics2Actvity, Activity2PersonClientModel a2Cmodel, Dialog commentDialog)
        {
            try
            {
                CommentListDataAdapter commentAdapter = null;

                if (analytics2Actvity != null && analytics2Actvity.Count > 0)
                {
                    commentAdapter = new CommentListDataAdapter(context, analytics2Actvity);
                    commentDialog.FindViewById<ListView>(Resource.Id.likedAndCommentedUserList).Adapter = commentAdapter;
                    a2Cmodel.CommentsCount = analytics2Actvity.Count;
                    // Select is lazy. ToList forces it to run, and the assignment inside it
                    // updates each matching entry. The resulting list itself is thrown away.
                    HomeFragment.HomeWallActivity2PersonsData.Where(m => m.Id == a2Cmodel.Id).Select(m => m.CommentsCount = analytics2Actvity.Count).ToList();
                    this.NotifyDataSetChanged();
                }
                else
                {
                    commentDialog.FindViewById<RelativeLayout>(Resource.Id.errorMessageTxtStatus).Visibility = ViewStates.Visible;
                }
                // A tap on the add button sends the compose box text as it is at tap time,
                // together with the adapter. The adapter is null when there were no comments.
                commentDialog.FindViewById<LinearLayout>(Resource.Id.addNewComment).Click += (a, c) =>
                {
                    AddCommentToActivity2Person(a2Cmodel, commentDialog.FindViewById<EditText>(Resource.Id.comapose_message).Text, commentDialog, commentAdapter);
                };
                // Closes the progress dialog that GetEngagedDataFromServer opened.
                Utility.DismissProgressDialogWithOutHeader();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        /// <summary>
        /// Loads like or comment entries for a post and shows them. analytics2ActionType sets both
        /// the progress text, for example "Loading Like data...", and which dialog opens.
        /// commentDialog is needed only for comments.
        /// </summary>
        private void GetEngagedDataFromServer(Activity2PersonClientModel activityModel, string analytics2ActionType, Dialog commentDialog = null)
        {
            try
            {
                Utility.ShowProgressDialogWithOutHeader(context, "Loading " + analytics2ActionType + " data...", "");

                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(t =>
                {
                    try
                    {
                        // When online, the server list is fetched and stored in SQLite before the
                        // local data is read. When offline, the dialog is built from
                        // GetAnalyticsData alone.
                        if (Utility.ISNETWORKAVAILABLE)
                        {
                            var responseData = PCLCrypto.WebUtility.HttpGetAsync(Utility.GetRestApi(BaseActivity.ACTIVITY2PERSON, activityModel.Id.ToString(), HomeFragment.ApplicationID.ToString(), HomeFragment.TenantID.ToString()), "GetActivity2PersonsByActivityId");
                            if (!string.IsNullOrEmpty(responseData))
                            {
                                var receivedJsonData = JsonConvert.DeserializeObject<JObject>(responseData);
                                // The response is a JSON object with TotalCount and Data, and Data
                                // is parsed only when TotalCount is above zero. A missing or
                                // non-numeric TotalCount throws and ends in the global error
                                // message.
                                if (Convert.ToInt32(receivedJsonData["TotalCount"].ToString()) > 0)
                                {
                                    var receivedData = receivedJsonData["Data"].ToString();
                                    var receivedObject = JsonConvert.DeserializeObject<List<Analytic2Activity>>(receivedData);
                                    if (receivedObject != null & receivedObject.Count > 0)
                                        SQLiteDB.Instance.InsertAnalytic2Model(receivedObject);
                                }
                            }
                        }

                        // This runs on the worker thread after the optional insert, whether or not
                        // the fetch ran.
                        var analytics2Actvity = GetAnalyticsData(activityModel, analytics2ActionType);

                        context.RunOnUiThread(() =>
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            // The compare uses the enum name, so "Comment" opens the comments
                            // dialog and every other type opens the likes dialog.
                            if (analytics2ActionType == Analytic2ActionType.Comment.ToString())
                            {
                                ShowAllCommentedOverlayDialog(analytics2Actvity, activityModel, commentDialog);
                            }
                            else
                            {
                                // Only people whose last entry is a like are kept. A null result
                                // becomes an empty list, so the dialog shows a count of 0 instead
                                // of failing.
                                analytics2Actvity = GetMePersonWhohasRecentlyLikedIt(analytics2Actvity) ?? new List<Analytic2Activity>();
                                ShowAllLikesAnalyticsOverLayDialog(analytics2Actvity, activityModel);
                            }
                        });
                    }
                    catch (BadRequestException ex)
                    {
                        context.RunOnUiThread(() =>
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            Toast.MakeText(context, "Bad/Invalid request to server, please check all the parameters.", ToastLength.Short).Show();
                            ExceptionHandler.Instance.HandleException(ex, context);
                        });
                    }
                    catch (ForbiddenException ex)
                    {
                        context.RunOnUiThread(() =>
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            Utility.ShowForbiddenException(context);
                            ExceptionHandler.Instance.HandleException(ex, context);
                        });
                    }
                    catch (TokenException ex)
                    {
                        context.RunOnUiThread(() =>
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            Utility.ShowInvalidTokenException(context);
                            ExceptionHandler.Instance.HandleException(ex, context);
                        });
                    }
                    catch (Exception ex)
                    {
                        context.RunOnUiThread(() =>
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            Utility.ShowGlobalException(context);
                            ExceptionHandler.Instance.HandleException(ex, context);
                        });
                    }
                }));
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        /// <summary>
        /// For each PersonId, keeps only that person's last entry in list order, then returns the
        /// ones that are likes, compared without regard to case. For example, A Like then A UnLike,
        /// plus B Like, gives only B's entry. Returns null for null or empty input, or when an
        /// error is caught.
        /// </summary>
        internal List<Analytic2Activity> GetMePersonWhohasRecentlyLikedIt(List<Analytic2Activity> analyticList)
        {
            List<Analytic2Activity> latestlydLikedList = null;
            try
            {
                if (analyticList != null && analyticList.Count > 0)
                {
                    latestlydLikedList = analyticList.GroupBy(x => x.PersonId, (key, group) => group.Last())
                                                     .Where(x => x.AnalyticType.ToLowerInvariant().Equals(Analytic2ActionType.Like.ToString().ToLowerInvariant())).ToList();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, context);
            }
            return latestlydLikedList;
        }

        /// <summary>
        /// The like counterpart of ShowComments. It needs the network, then loads and shows who
        /// liked the post at position, with no comment dialog passed, so the likes dialog opens.
        /// </summary>
        private void ShowAllLikedUser(object sender, EventArgs e, int position)
        {
            try
            {
                if (!Utility.ISNETWORKAVAILABLE)
                {
                    Toast.MakeText(context, "Like will work only when you connect to server.", ToastLength.Short).Show();
                    return;
                }
                Utility.VibrateMe(context);

                var a2Cmodel = AdapterWallsList[position];
                GetEngagedDataFromServer(a2Cmodel, Analytic2ActionType.Like.ToString());
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        /// <summary>
        /// Builds a full-width dialog at the bottom of the screen, with no title and a transparent
        /// background. The count shown is the number of entries passed in, so analytics2Actvity
        /// must not be null.
        /// </summary>
        private void ShowAllLikesAnalyticsOverLayDialog(List<Analytic2Activity> analytics2Actvity, Activity2PersonClientModel a2Cmodel)
        {
            try
            {
                Dialog commentDialog = new Dialog(context, Resource.Style.DialogSlideAnim);
                commentDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
                commentDialog.SetContentView(Resource.Layout.LikedorCommentedUsersListView);
                commentDialog.SetCancelable(true);
                commentDialog.SetCanceledOnTouchOutside(true);
                commentDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));

                LikedUsersListDataAdapter likesAdapter = null;

                commentDialog.FindViewById<TextView>(Resource.Id.userLikedsCount).Text = analytics2Actvity.Count.ToString();

                likesAdapter = new LikedUsersListDataAdapter(context, analytics2Actvity);
                commentDialog.FindViewById<ListView>(Resource.Id.likedAndCommentedUserList).Adapter = likesAdapter;

                Window window = commentDialog.Window;

                window.SetLayout(WindowManagerLayoutParams.MatchParent, WindowManagerLayoutParams.WrapContent);
                window.SetGravity(GravityFlags.Bottom);

                commentDialog.Show();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        /// <summary>
        /// Toggles the user's like on the post at position in AdapterWallsList, and only when
        /// online. A stale position throws, and the catch below handles it.
        /// </summary>
        private void LikeorUnlikeWallItem(object sender, EventArgs e, int position, View view)
        {
            try
            {
                if (!Utility.ISNETWORKAVAILABLE)
                {
                    Toast.MakeText(context, "Likes will work only when you connect to internet.", ToastLength.Short).Show();
                    return;
                }
                Utility.VibrateMe(context);
                var a2CLikedPersonsmodel = AdapterWallsList[position];

                // F4 "like" (any case) means the user likes the post, so the tap sends UnLike;
                // empty or "UnLike" sends Like.
                string analytic2ActionType = Analytic2ActionType.Like.ToString().Equals(a2CLikedPersonsmodel.F4, StringComparison.OrdinalIgnoreCase) ? Analytic2ActionType.UnLike.ToString() : Analytic2ActionType.Like.ToString();
                // The post, the chosen action name and an empty string are handed to
                // PerformEngageOperation.
                PerformEngageOperation(a2CLikedPersonsmodel, analytic2ActionType, string.Empty);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, context);
            }
        }
    }
}
