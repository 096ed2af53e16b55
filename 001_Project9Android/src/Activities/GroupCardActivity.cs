/*
 * Shows one group's details on a portrait screen. OnCreate puts the group-card layout on screen,
 * and the nested fragment fills that layout from a group that arrives as JSON in the host intent's
 * "GroupsDataDetails" extra. The fragment deserializes the group once, writes its name,
 * description and member, admin and moderator counts, and then wires taps. The admin, moderator
 * and member rows open a members screen with the same JSON, the member text opens child groups,
 * and the logo opens the home screen. Up and Back both finish the activity, and errors are passed
 * to ExceptionHandler with the current activity.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Project9Android.Util;
using Project9Entities.Helpers;
using System;
using Android.Util;
using PCLServiceLib;
using Project9Entities.OperationalEntities;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using System.Linq;
using Project9Android.Fragments;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Project9Android.Activities
{
    [Activity(Label = "GroupCardActivity", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateVisible)]
    public class GroupCardActivity : Activity
    {
        #region [ ---- public Method ------]      

        /// <summary>
        /// Only the action bar's Home item is handled here, and it closes the screen. Every other
        /// item goes to the base implementation.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                // Handle action buttons
                switch (item.ItemId)
                {
                    // Respond to the action bar's Up/Home button
                    case Android.Resource.Id.Home:
                        this.Finish();
                        return true;
                }

                return base.OnOptionsItemSelected(item);
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Instance.HandleException(e, this);
            }
            // Reached only when the try block threw. The error has already been reported, so the
            // base result is returned as a fallback.
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Finish runs after the base back handling. Both calls sit in the try, so a failure in
        /// either is reported instead of escaping.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                this.Finish();
            }
            catch (Exception ex)
            {
                // ----- Catch Exception --------
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }
        #endregion

        #region [ ---- Protected Method ----]

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The activity shows the fragment_group_card layout that the nested fragment also
            // inflates and then reads through FindViewById.
            SetContentView(Resource.Layout.fragment_group_card);
        }
        #endregion

        #region [ ----- Class - GroupCardsActivity ----]

        public class GroupCardsActivity : BaseFragment
        {
            /// <summary>
            /// Assigned only in OnActivityCreated, when the intent extra is non-empty. The row
            /// click handlers are attached in that same branch, so ShowGroupMembers_Click always
            /// finds it set.
            /// </summary>
            ClientGroupsModel groupDetails;

            #region [ ---- Over Tride Methods -----]

            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                View view = null;
                try
                {
                    // If inflation fails, the error is logged and null is returned as the view.
                    view = inflater.Inflate(Resource.Layout.fragment_group_card, container, false);

                }
                catch (System.Exception ex)
                {
                    Log.Error("error", ex.Message);
                }
                return view;
            }

            public override void OnActivityCreated(Bundle p0)
            {
                try
                {
                    base.OnActivityCreated(p0);
                    // The host activity must be a BaseActivity. The cast supplies the title, the
                    // action bar and, further down, the image download.
                    var actoin = ((BaseActivity)this.Activity);

                    actoin.Title = string.Empty;
                    actoin.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                    this.Activity.FindViewById<ImageView>(Resource.Id.imageViewLogo).Visibility = ViewStates.Visible;
                    this.Activity.FindViewById<ImageView>(Resource.Id.imageViewLogo).SetImageResource(Resource.Drawable.logo_of_dalravo);

                    this.Activity.FindViewById<ImageView>(Resource.Id.imageViewLogo).Click += (loginsender, loginobj) =>
                    {
                        try
                        {
                            Intent intent = new Intent(this.Activity, typeof(HomeActivity));
                            this.Activity.StartActivity(intent);
                        }
                        catch (Exception ex)
                        {
                            // ----- Catch Exception Exception --------
                            ExceptionHandler.Instance.HandleException(ex, this.Activity);
                        }
                    };


                    // Read from the host activity's intent, not from fragment arguments. An empty
                    // or missing extra skips all data binding but still applies the fonts below.
                    string groupData = Activity.Intent.GetStringExtra("GroupsDataDetails");
                    if (!string.IsNullOrEmpty(groupData))
                    {
                        ClientGroupsModel tempGroups = JsonConvert.DeserializeObject<ClientGroupsModel>(groupData);
                        groupDetails = tempGroups;

                        this.Activity.FindViewById<TextView>(Resource.Id.textViewGroupHeader).Text = tempGroups.Name;
                        this.Activity.FindViewById<TextView>(Resource.Id.textViewGroupDescription).Text = tempGroups.Description;

                        // A null role list is replaced with an empty one so the counts display 0
                        // and the role filters below do not throw.
                        if (tempGroups.Role2People == null)
                        {
                            tempGroups.Role2People = new List<People2Group>();
                        }
                        // The member count is the size of the whole role list, so it includes
                        // admins and moderators.
                        this.Activity.FindViewById<TextView>(Resource.Id.textViewGroupMemberCount).Text = tempGroups.Role2People.Count.ToString(); ;
                        this.Activity.FindViewById<TextView>(Resource.Id.textViewHierarchyMemberCount).Text = tempGroups.HierarchyMembersCount.ToString();

                        // Matching lowercases the role text and compares it exactly, and null or
                        // empty roles are skipped. For example, "Group Administrator" counts as an
                        // admin, but "Group Admin" counts as neither admin nor moderator.
                        var admins = tempGroups.Role2People.Where(m => !string.IsNullOrEmpty(m.RoleType) && m.RoleType.ToLower().Equals("group administrator")).ToList();
                        var moderators = tempGroups.Role2People.Where(m => !string.IsNullOrEmpty(m.RoleType) && m.RoleType.ToLower().Equals("group moderator")).ToList();
                        this.Activity.FindViewById<TextView>(Resource.Id.textViewModeratorCount).Text = moderators.Count.ToString();
                        this.Activity.FindViewById<TextView>(Resource.Id.textViewAdminCount).Text = admins.Count.ToString();

                        // All three rows share one handler, which tells them apart by the Tag
                        // values set just below.
                        this.Activity.FindViewById<LinearLayout>(Resource.Id.linearLayoutAdmin).Click += ShowGroupMembers_Click;
                        this.Activity.FindViewById<LinearLayout>(Resource.Id.linearLayoutModerators).Click += ShowGroupMembers_Click;
                        this.Activity.FindViewById<LinearLayout>(Resource.Id.linearLayoutMember).Click += ShowGroupMembers_Click;

                        this.Activity.FindViewById<LinearLayout>(Resource.Id.linearLayoutAdmin).Tag = "admin";
                        this.Activity.FindViewById<LinearLayout>(Resource.Id.linearLayoutModerators).Tag = "moderator";
                        this.Activity.FindViewById<LinearLayout>(Resource.Id.linearLayoutMember).Tag = "member";

                        this.Activity.FindViewById<TextView>(Resource.Id.textViewMember).Click += delegate
                        {
                            try
                            {
                                // A child group screen opens only when the group has at least one
                                // child. If ChildGroups is null, Count throws and the catch
                                // reports the error.
                                if (tempGroups.ChildGroups.Count != 0)
                                {
                                    var intent = new Intent(this.Activity, typeof(ChildGroupActivity));
                                    // Only the child list is passed on, under the key
                                    // "GroupsData". The receiving screen must read that key.
                                    intent.PutExtra("GroupsData", JsonConvert.SerializeObject(tempGroups.ChildGroups));
                                    StartActivity(intent);                                    
                                }
                            }
                            catch (Exception ex)
                            {
                                ExceptionHandler.Instance.HandleException(ex, this.Activity);
                            }
                        };

                        // No image is requested when ImageUrl is null or empty, so img_logo keeps
                        // whatever the layout gives it.
                        if (!string.IsNullOrEmpty(tempGroups.ImageUrl))
                        {
                            var groupImage = this.Activity.FindViewById<ImageView>(Resource.Id.img_logo);
                            var temporary = tempGroups.ImageUrl;
                            // Any URL containing "http" anywhere is used as it is. Any other URL
                            // is treated as a relative path, so "groups/a.png" becomes
                            // LibraryConstants.IMAGECDNPATH + "groups/a.png" before
                            // BeginDownloadingImage is called with the "H" argument.
                            if (tempGroups.ImageUrl.Contains("http"))
                            {
                                temporary = tempGroups.ImageUrl;
                            }
                            else
                            {
                                temporary = LibraryConstants.IMAGECDNPATH + tempGroups.ImageUrl;
                            }
                            ((BaseActivity)this.Activity).BeginDownloadingImage(groupImage, temporary, this.Activity, false, "H");
                        }
                    }


                    // Fonts are applied to the labels and counts whether or not group data was
                    // found. A missing view id would throw into the catch below.
                    Utility.SetTypeFacePoppinsLight(this.Activity, this.Activity.FindViewById<TextView>(Resource.Id.textViewGroupHeader), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(this.Activity, this.Activity.FindViewById<TextView>(Resource.Id.textViewGroupDescription), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(this.Activity, this.Activity.FindViewById<TextView>(Resource.Id.textView2), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(this.Activity, this.Activity.FindViewById<TextView>(Resource.Id.textView4), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(this.Activity, this.Activity.FindViewById<TextView>(Resource.Id.textView6), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(this.Activity, this.Activity.FindViewById<TextView>(Resource.Id.textView8), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(this.Activity, this.Activity.FindViewById<TextView>(Resource.Id.textViewMember), TypefaceStyle.Normal);

                    Utility.SetTypeFacePoppinsLight(this.Activity, this.Activity.FindViewById<TextView>(Resource.Id.textViewGroupMemberCount), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(this.Activity, this.Activity.FindViewById<TextView>(Resource.Id.textViewHierarchyMemberCount), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(this.Activity, this.Activity.FindViewById<TextView>(Resource.Id.textViewModeratorCount), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(this.Activity, this.Activity.FindViewById<TextView>(Resource.Id.textViewAdminCount), TypefaceStyle.Normal);
                }

                catch (System.Exception e)
                {
                    // The error is logged with its message and then passed to the shared handler
                    // with the host activity.
                    Log.Error("ERROR::", e.Message);
                    ExceptionHandler.Instance.HandleException(e, this.Activity);
                }
            }

            /// <summary>
            /// Opens GroupMembersActivity with the whole group serialized under the same
            /// "GroupsDataDetails" key this screen reads.
            /// </summary>
            private void ShowGroupMembers_Click(object sender, EventArgs e)
            {
                try
                {
                    // The sender must be one of the tagged LinearLayout rows. Any other sender
                    // makes the cast yield null, and the Tag access then throws into the catch.
                    String selectType = (sender as LinearLayout).Tag.ToString();
                    var intent = new Intent(this.Activity, typeof(GroupMembersActivity));
                    intent.PutExtra("GroupsDataDetails", JsonConvert.SerializeObject(groupDetails));
                    StartActivity(intent);
                }
                catch (Exception ex)
                {
                    Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }            

            #endregion
        }
    }

    #endregion
}
