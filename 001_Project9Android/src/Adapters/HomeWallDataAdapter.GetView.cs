/*
 * Turns each entry of AdapterWallsList into one of ten card kinds, picked by the number
 * GetItemViewType returns for its position. Each case does one of two things. It can inflate a
 * layout, cache the child views in a holder stored in row.Tag, and attach click handlers once. Or
 * it can take the cached holder from a recycled row. Either way, it then rebinds text, images and
 * visibility from the item. Most handlers find their item at click time through the position
 * written to ImgDownArrow.Tag on each bind. Survey, game and calendar cards read the static
 * HomeFragment.QuestionsList and OptionsList and turn the entries for the item into nested list
 * adapters kept in the holder.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Project9Android.Fragments;
using Project9Android.Util;
using Project9Entities.Entities;
using Project9Entities.OperationalEntities;
using PCLServiceLib;
using Square.Picasso;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Project9Android.Models;
using VerticalViewPagerXamarin;
using Environment = Android.OS.Environment;
using File = Java.IO.File;

namespace Project9Android.Adapters
{
    public partial class HomeWallDataAdapter : BaseAdapter<Activity2PersonClientModel>
    {
        /// <summary>
        /// Binds one wall item to a card. The layout comes from GetItemViewType. A row is inflated,
        /// and its click handlers attached, only when convertView is null. A recycled row reuses
        /// the view holder stored in its Tag and only has its data rebound. Any exception is logged
        /// and passed to ExceptionHandler, and the row is then returned as it stands, which can be
        /// null or only partly bound.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Every case binds into this variable. It starts as the recycled view, becomes a
            // freshly inflated card when that is null, and is what the method hands back. It is
            // declared outside the try block so the catch path can still return whatever existed
            // when a failure happened.
            var row = convertView; 
            try
            {
                // The entry is fetched once, before the view type is known, so every card kind
                // reads its data from this object, including the empty-list notice. No click
                // handler captures this variable. Each handler passes a position instead, and any
                // work it does on the item starts from that position.
                var item = AdapterWallsList[position];
                // Each view type number selects one card: 0 badge, 1 blog or benefit post, 2
                // survey, 3 image gallery, 4 calendar event, 5 birthday, 6 announcement, 7
                // knowledge game, 8 empty-list notice, 9 video announcement. Any other number
                // falls through to the final return. A recycled row always came from the same view
                // type, so the cast of row.Tag to that case's holder type depends on
                // GetItemViewType being stable for each position.
                int count = GetItemViewType(position);
                // Cases 6 and 9 end with break and reach the return after the catch blocks. Every
                // other listed case returns from inside its own block. A number with no case, such
                // as 10, binds nothing, and the row passed in is returned as it was given.
                switch (count)
                {
                    case 0:
                        // Badge card. Its holder is filled only when the row is inflated. A reused
                        // row supplies the same holder object through its Tag, so the fields read
                        // below are already set.
                        BadgeViewHolder badgeViewHolder = null;
                        if (row == null)
                        {
                            badgeViewHolder = new BadgeViewHolder();
                            // Inflate receives the parent so the layout parameters in the XML are
                            // resolved against it, while false keeps the new view detached,
                            // because the list attaches the returned row itself. The cast requires
                            // context to be an Activity, and a failed cast ends in the general
                            // catch.
                            row = ((Activity)context).LayoutInflater.Inflate(Resource.Layout.BadgesHomeviewCard, parent, false);
                            badgeViewHolder.BadgeTitle = row.FindViewById<TextView>(Resource.Id.badgeTitle);
                            badgeViewHolder.BadgeDate = row.FindViewById<TextView>(Resource.Id.badgeDate);
                            badgeViewHolder.BadgeHeading = row.FindViewById<TextView>(Resource.Id.BadgeHeading);
                            badgeViewHolder.LinearBadgePersonInfo = row.FindViewById<LinearLayout>(Resource.Id.LinearBadgePersonInfo);
                            badgeViewHolder.ImgDownArrow = row.FindViewById<ImageView>(Resource.Id.ImgDownArrow);
                            badgeViewHolder.BadgeImage = row.FindViewById<ImageView>(Resource.Id.badgeImage);
                            badgeViewHolder.FriendImage = row.FindViewById<ImageView>(Resource.Id.SlikrAdapterImage);
                            // The celebration image is not kept in the holder. It is found and
                            // tinted once, here, because nothing about it changes from one badge
                            // item to the next.
                            ImageView imageView = row.FindViewById<ImageView>(Resource.Id.badgeCelebration);
                            // Color.Argb(255, 85, 85, 85) is an opaque dark grey. The tint stays
                            // on this view for as long as the row is reused.
                            imageView.SetColorFilter(Color.Argb(255, 85, 85, 85));
                            // The bold typeface for the date text is applied only at inflation. A
                            // recycled row keeps the typeface it was given, so rebinding does not
                            // need to set it again.
                            Utility.SetTypeFaceRobotoLight(context, badgeViewHolder.BadgeDate, string.Empty, TypefaceStyle.Bold);
                            // Storing the holder in Tag lets the else branch below recover the
                            // cached views when this row comes back for another badge position.
                            row.Tag = badgeViewHolder;
                        }
                        else
                        {
                            badgeViewHolder = (BadgeViewHolder)row.Tag;
                        }
                        // The contextMenu layout is looked up by id on every bind rather than
                        // cached in the holder, and its Tag is overwritten with the current
                        // position each time.
                        row.FindViewById<LinearLayout>(Resource.Id.contextMenu).Tag = position;
                        // ImgDownArrow.Tag carries the bound position. Click handlers read it at
                        // click time, and fall back to the captured position only while it is
                        // still null.
                        badgeViewHolder.ImgDownArrow.Tag = position;
                        if (!string.IsNullOrEmpty(item.ImageURL))
                        {
                            // The address is the CDN prefix from LibraryConstants joined directly
                            // to the stored relative path, with no separator added between them.
                            // With an empty ImageURL no request is made, and the image view keeps
                            // whatever it showed before.
                            context.BeginDownloadingImage(badgeViewHolder.BadgeImage, LibraryConstants.IMAGECDNPATH + item.ImageURL, context);
                        }
                        // These three visibilities are set on every bind. A recycled badge row
                        // therefore always shows the arrow and heading and hides the person panel,
                        // whatever its previous item left behind.
                        badgeViewHolder.ImgDownArrow.Visibility = ViewStates.Visible;
                        badgeViewHolder.LinearBadgePersonInfo.Visibility = ViewStates.Gone;
                        badgeViewHolder.BadgeHeading.Visibility = ViewStates.Visible;
                        // The badge text is fixed. The date field shows TargetPersonName.
                        badgeViewHolder.BadgeTitle.Text = "you have earned ZENTRA hero badge";
                        badgeViewHolder.BadgeDate.Text = item.TargetPersonName;
                        return row;
                    case 1:
                        // Blog and benefit card. The lambdas below capture this local, not
                        // row.Tag. The same holder object is stored in Tag, so when a later bind
                        // rewrites the holder's view tags, the lambdas attached here see the new
                        // values.
                        BlogViewHolder blogViewHolder = null;
                        if (row == null)
                        {
                            blogViewHolder = new BlogViewHolder();
                            // The blog layout is inflated only for a fresh row. The holder fields
                            // after it are looked up once and reused for every later item this row
                            // shows.
                            row = ((Activity)context).LayoutInflater.Inflate(Resource.Layout.BlogcardView, parent, false);
                            blogViewHolder.BlogReached = row.FindViewById<TextView>(Resource.Id.blogReached);
                            blogViewHolder.BlogReachedCount = row.FindViewById<TextView>(Resource.Id.blogReachedCount);
                            blogViewHolder.BlogPotential = row.FindViewById<TextView>(Resource.Id.BlogPotential);
                            blogViewHolder.BlogPotentialCount = row.FindViewById<TextView>(Resource.Id.blogPotentialCount);
                            blogViewHolder.BlogEngaged = row.FindViewById<TextView>(Resource.Id.blogEngaged);
                            blogViewHolder.BlogEngagedCount = row.FindViewById<TextView>(Resource.Id.blogEngagedCount);
                            blogViewHolder.VideoPlayIcon = row.FindViewById<ImageView>(Resource.Id.videoPlayIcon);
                            blogViewHolder.BlogImage = row.FindViewById<ImageView>(Resource.Id.blogImage);
                            blogViewHolder.ImageCount = row.FindViewById<TextView>(Resource.Id.imageCount);
                            blogViewHolder.AuthorName = row.FindViewById<TextView>(Resource.Id.authorname);
                            blogViewHolder.BlogTitle = row.FindViewById<TextView>(Resource.Id.blogTitle);
                            blogViewHolder.BlogPostDate = row.FindViewById<TextView>(Resource.Id.blogpostdate);
                            blogViewHolder.SPoints = row.FindViewById<TextView>(Resource.Id.SPointss);
                            blogViewHolder.Comments = row.FindViewById<TextView>(Resource.Id.commentsTextView);
                            blogViewHolder.Share = row.FindViewById<TextView>(Resource.Id.shareTextView);
                            blogViewHolder.Likes = row.FindViewById<TextView>(Resource.Id.likesTextView);
                            blogViewHolder.LikeImageView = row.FindViewById<ImageView>(Resource.Id.likecontextDaialogues);
                            blogViewHolder.Description = row.FindViewById<TextView>(Resource.Id.blogDescription);
                            blogViewHolder.ImgDownArrow = row.FindViewById<ImageView>(Resource.Id.ImgDownArrow);
                            blogViewHolder.AuthotImageItem = row.FindViewById<ImageView>(Resource.Id.SlikrAdapterImage);
                            blogViewHolder.LinearBlogView = row.FindViewById<LinearLayout>(Resource.Id.linearBlogView);
                            blogViewHolder.ReadMore = row.FindViewById<TextView>(Resource.Id.ReadMore);
                            blogViewHolder.BlogTypeImageView = row.FindViewById<ImageView>(Resource.Id.blogs_type_icon);
                            // On a freshly inflated view the Tag is normally null, so it becomes
                            // the position. If the layout already gave the view a tag, that value
                            // is converted to an int instead, and a non-numeric tag throws into
                            // the catch.
                            row.FindViewById<LinearLayout>(Resource.Id.contextMenu).Tag = row.FindViewById<LinearLayout>(Resource.Id.contextMenu).Tag == null ? position : Convert.ToInt32(row.FindViewById<LinearLayout>(Resource.Id.contextMenu).Tag.ToString());
                            // Handlers are attached only once, when the row is inflated. Handlers
                            // that read ImgDownArrow.Tag act on the position bound most recently,
                            // because that Tag is rewritten on every bind. Handlers that pass
                            // position directly keep the position from the moment the row was
                            // inflated.
                            blogViewHolder.LinearBlogView.Click += (object obj, EventArgs sen) =>
                            {
                                // Tapping the body opens the post for the position read from
                                // ImgDownArrow.Tag at click time. ToString followed by
                                // Convert.ToInt32 turns the boxed object back into an int, so that
                                // Tag must only ever hold a number. For example, a row inflated at
                                // position 2 and later rebound to 17 opens item 17.
                                OpenBlogPost_Click(obj, sen, context, (blogViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(blogViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            blogViewHolder.ImgDownArrow.Click += (object obj, EventArgs sen) =>
                            {
                                OpenContextMenuDialog_Click(obj, sen, context, position);
                            };
                            blogViewHolder.AuthorName.Click += (object obj, EventArgs sen) =>
                            {
                                OpenAuthorsDetailsCard_Click(obj, sen, (blogViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(blogViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            blogViewHolder.AuthotImageItem.Click += (object obj, EventArgs sen) =>
                            {
                                OpenAuthorsDetailsCard_Click(obj, sen, (blogViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(blogViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.contextMenu).Click += (object obj, EventArgs sen) =>
                            {
                                // The last argument is the content label for ShareContentInfo.
                                // This card sends "blogpost" for both blog and benefit items, and
                                // the survey card sends the same label.
                                ShareContentInfo(obj, sen, context, (blogViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(blogViewHolder.ImgDownArrow.Tag.ToString()), "blogpost");
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.favLinearlayout).Click += (object obj, EventArgs sen) =>
                            {
                                // AddToFav gets the row instance captured at inflation. After
                                // recycling it is still the same view object, now showing
                                // whichever item was bound last. That matches the position read
                                // from the Tag, so the favourite state is applied to the card on
                                // screen.
                                AddToFav(obj, sen, context, (blogViewHolder.ImgDownArrow.Tag)== null ? position : Convert.ToInt32(blogViewHolder.ImgDownArrow.Tag.ToString()), row);
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.SpointsLinearLayout).Click += (object obj, EventArgs sen) =>
                            {
                                // The rewards dialog always gets the label "assignment" here, and
                                // every other card kind below passes the same string, whatever the
                                // item's type.
                                OpenRewardsInfo_Click(obj, sen, context, position, "assignment");
                            };
                            blogViewHolder.Comments.Click += (object obj, EventArgs sen) =>
                            {
                                ShowComments(obj, sen, (blogViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(blogViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.likesLinearLayout).Click += (object obj, EventArgs sen) =>
                            {
                                // Like handling receives the row as well as the current position,
                                // so it can update the like views of the card that was tapped.
                                LikeorUnlikeWallItem(obj, sen, (blogViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(blogViewHolder.ImgDownArrow.Tag.ToString()), row);
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.likesLinearLayout).LongClick += (object obj, Android.Views.View.LongClickEventArgs sen) =>
                            {
                                ShowAllLikedUser(obj, sen, (blogViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(blogViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.postInsightsLayout).Click += (object obj, EventArgs sen) =>
                            {
                                // The three insight layouts share PeopleEngaged and differ only in
                                // the mode string. The first two send the names of
                                // Analytic2ActionType.Engaged and Reached. The third sends the
                                // literal "POTENTIAL", which is not taken from that enum here.
                                PeopleEngaged(obj, sen, Analytic2ActionType.Engaged.ToString(), (blogViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(blogViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.postReachedLayout).Click += (object obj, EventArgs sen) =>
                            {
                                PeopleEngaged(obj, sen, Analytic2ActionType.Reached.ToString(), (blogViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(blogViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.postPotentialLayout).Click += (object obj, EventArgs sen) =>
                            {
                                PeopleEngaged(obj, sen, "POTENTIAL", (blogViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(blogViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            // The wall-type icon is only looked up here. Its image is chosen on
                            // each bind further down, because it depends on the item's ActionType
                            // and F2.
                            blogViewHolder.ImaWallType = row.FindViewById<ImageView>(Resource.Id.imagewalltype);
                            // The play-icon handler is attached only if the inflated layout
                            // contains the videoPlayIcon view, since FindViewById returns null
                            // when it does not.
                            if (blogViewHolder.VideoPlayIcon != null)
                            {
                                blogViewHolder.VideoPlayIcon.Click += (object obj, EventArgs sen) =>
                                {
                                    // The video handler receives the bound position and the row,
                                    // in the same way as the like and favourite handlers.
                                    PlayBlogVideoMessage_Click(obj, sen, (blogViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(blogViewHolder.ImgDownArrow.Tag.ToString()), row);
                                };
                            }
                            // Fonts for the fixed labels and counters are applied once. Because
                            // the same TextViews are reused, they keep these fonts across every
                            // later bind. The title and description fonts depend on the text, so
                            // they are picked per bind further down.
                            Utility.SetTypeFacePoppinsLight(context, blogViewHolder.BlogReached, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, blogViewHolder.BlogReachedCount, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, blogViewHolder.BlogPotential, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, blogViewHolder.BlogPotentialCount, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, blogViewHolder.BlogEngaged, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, blogViewHolder.BlogEngagedCount, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, blogViewHolder.AuthorName, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, blogViewHolder.BlogPostDate, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, row.FindViewById<TextView>(Resource.Id.SPointss), TypefaceStyle.Normal);
                            Utility.SetTypeFaceRobotoLight(context, blogViewHolder.Comments, "", TypefaceStyle.Normal);
                            Utility.SetTypeFaceRobotoLight(context, blogViewHolder.Likes, "", TypefaceStyle.Normal);
                            Utility.SetTypeFaceRobotoLight(context, row.FindViewById<TextView>(Resource.Id.shareTextView), "", TypefaceStyle.Normal);
                            Utility.SetTypeFaceRobotoLight(context, row.FindViewById<TextView>(Resource.Id.commentsTextView), "", TypefaceStyle.Normal);
                            Utility.SetTypeFaceRobotoLight(context, row.FindViewById<TextView>(Resource.Id.likesTextView), "", TypefaceStyle.Normal);
                            // The holder must be stored before the method returns. Without it a
                            // later reuse would read a null Tag, the cast would give null, and the
                            // first field access below would throw into the catch.
                            row.Tag = blogViewHolder;
                        }
                        else
                        {
                            blogViewHolder = (BlogViewHolder)row.Tag;
                        }
                        // The owner check runs on every bind, because a reused row may hold another
                        // post. Utility.GetUserPreference must return a valid Guid string. Null or
                        // malformed text makes the Guid constructor throw, and the outer catch
                        // handles it.
                        if (item.CreatedByPersonId.Equals(new Guid(Utility.GetUserPreference("UserUniqueId"))))
                        {
                            // LinearLayout1 holds the reach and engagement counters. Only the
                            // item's creator sees it, and the three counts are written as plain
                            // integers. For anyone else it is hidden, so a recycled row never
                            // shows another item's numbers.
                            row.FindViewById<LinearLayout>(Resource.Id.LinearLayout1).Visibility = ViewStates.Visible;
                            blogViewHolder.BlogPotentialCount.Text = item.PotentialReachCount.ToString();
                            blogViewHolder.BlogReachedCount.Text = item.ActualReachCount.ToString();
                            blogViewHolder.BlogEngagedCount.Text = item.ActualEngagedCount.ToString();
                        }
                        else
                            row.FindViewById<LinearLayout>(Resource.Id.LinearLayout1).Visibility = ViewStates.Gone;

                        // The check runs on the title only, but its result picks the typeface for
                        // both the title and the description. Both fonts are set on every bind,
                        // because the row's previous item may have used the other typeface.
                        if (Utility.CheckIsTeluguOrEnglishText(item.RelevantDataTitle))
                        {
                            Utility.SetTypeFaceRobotoLight(context, blogViewHolder.BlogTitle, "", TypefaceStyle.Normal);
                            Utility.SetTypeFaceRobotoLight(context, blogViewHolder.Description, "", TypefaceStyle.Normal);
                        }
                        else
                        {
                            Utility.SetTypeFaceMalana(context, blogViewHolder.BlogTitle, TypefaceStyle.Normal);
                            Utility.SetTypeFaceMalana(context, blogViewHolder.Description, TypefaceStyle.Normal);
                        }
                        blogViewHolder.LinearBlogView.Tag = position;
                        // The title is written as it is stored. The date line below carries the
                        // category and relative time.
                        blogViewHolder.BlogTitle.Text = item.RelevantDataTitle;
                        // Posts without a creator name show the app's default name.
                        blogViewHolder.AuthorName.Text = string.IsNullOrEmpty(item.CreatedByPersonName) ? "CIVIC PULSE" : item.CreatedByPersonName;
                        // Example: ActionType "BlogPost" with F2 "VIDEO" gives "Video News /
                        // <time>". BlogPost with an empty F2 gives "BlogPost / <time>". Any other
                        // ActionType gives "Benefits / <time>".
                        blogViewHolder.BlogPostDate.Text = item.ActionType.ToString() == ActivityType.BlogPost.ToString() ? (!string.IsNullOrEmpty(item.F2) && item.F2.ToLower().Equals("video") ? "Video News" : item.ActionType) + " / " + Utility.GetTimeString(item.CreatedDateTime) : "Benefits / " + Utility.GetTimeString(item.CreatedDateTime);
                        if (!string.IsNullOrEmpty(item.ImageURL))
                        {

                            // When ImageURL is empty no download starts and BlogImage keeps the
                            // picture of the previous item this row showed.
                            context.BeginDownloadingImage(blogViewHolder.BlogImage, LibraryConstants.IMAGECDNPATH + item.ImageURL, context);
                        }
                        // The play icon set here can be replaced below. A BlogPost shows the
                        // gallery video icon, and the F2 branch then chooses the final icon.
                        if (item.ActionType.ToString() == ActivityType.BenefitPost.ToString())
                        {
                            // A benefit post gets the benefits wall icon and a visible play icon
                            // showing the upload image. Later blocks only run for BlogPost items
                            // or a non-empty F2, so a benefit with an empty F2 keeps these exact
                            // settings.
                            blogViewHolder.ImaWallType.SetImageResource(Resource.Drawable.benefitsicon);
                            blogViewHolder.VideoPlayIcon.Visibility = ViewStates.Visible;
                            blogViewHolder.VideoPlayIcon.SetImageResource(Resource.Drawable.videouploadicon);
                        }
                        else
                        {
                            // Any other action type hides the play icon and uses the blog wall
                            // icon. The BlogPost check that follows may show the icon again with a
                            // different image.
                            blogViewHolder.VideoPlayIcon.Visibility = ViewStates.Gone;
                            blogViewHolder.ImaWallType.SetImageResource(Resource.Drawable.blogimage);
                        }

                        
                        // This is a case-sensitive string comparison on ActionType, so "blogpost"
                        // in lower case would not match. On a match, the icon hidden just above is
                        // shown again with the gallery video image, and the F2 branch may still
                        // replace it.
                        if (item.ActionType.Equals("BlogPost"))
                        {
                            blogViewHolder.VideoPlayIcon.SetImageResource(Resource.Drawable.gallery_video_icon);
                            blogViewHolder.VideoPlayIcon.Visibility = ViewStates.Visible;

                        }


                        // F2 is compared case-insensitively. Only "video", "gallery" and "news"
                        // hide Read More and set the type icons, and in every branch the type icon
                        // ends hidden.
                        if (!string.IsNullOrEmpty(item.F2))
                        {
                            // Example: F2 "Gallery" lowers to "gallery". That hides Read More,
                            // shows the gallery image as the play icon and sets the gallery wall
                            // icon. F2 "article" takes the else branch below and only hides the
                            // type icon.
                            if (item.F2.ToLower().Equals("video") || item.F2.ToLower().Equals("gallery") || item.F2.ToLower().Equals("news"))
                            {
                                blogViewHolder.ReadMore.Visibility = ViewStates.Gone;

                                // The null check guards only the icon updates. Read More is hidden
                                // even when the layout has no play-icon view.
                                if (blogViewHolder.VideoPlayIcon != null)
                                {
                                    if (item.F2.ToLower().Equals("gallery"))
                                    {
                                        blogViewHolder.VideoPlayIcon.SetImageResource(Resource.Drawable.gallery_icon);
                                        blogViewHolder.ImaWallType.SetImageResource(Resource.Drawable.blog_gallery_icon);
                                        blogViewHolder.VideoPlayIcon.Visibility = ViewStates.Visible;
                                        blogViewHolder.BlogTypeImageView.Visibility = ViewStates.Gone;
                                        blogViewHolder.BlogTypeImageView.SetImageResource(Resource.Drawable.img_blog);
                                    }
                                    else if (item.F2.ToLower().Equals("video"))
                                    {
                                        // For a video the play icon shows the gallery image. The
                                        // wall icon keeps whatever the ActionType branches above
                                        // assigned.
                                        blogViewHolder.VideoPlayIcon.SetImageResource(Resource.Drawable.blog_gallery_icon);
                                        blogViewHolder.VideoPlayIcon.Visibility = ViewStates.Visible;
                                        blogViewHolder.BlogTypeImageView.SetImageResource(Resource.Drawable.icon_news_blue);
                                        blogViewHolder.BlogTypeImageView.Visibility = ViewStates.Gone;
                                    }
                                    else if (item.F2.ToLower().Equals("news"))
                                    {
                                        // News keeps the current wall icon and swaps the play icon
                                        // for the news video image.
                                        blogViewHolder.VideoPlayIcon.Visibility = ViewStates.Visible;
                                        blogViewHolder.VideoPlayIcon.SetImageResource(Resource.Drawable.news_video_lightblue);
                                        blogViewHolder.BlogTypeImageView.Visibility = ViewStates.Gone;
                                    }
                                    else
                                    {
                                        blogViewHolder.BlogTypeImageView.Visibility = ViewStates.Gone;
                                        blogViewHolder.VideoPlayIcon.Visibility = ViewStates.Visible;
                                    }

                                   
                                }
                            }
                            else
                            {
                                blogViewHolder.BlogTypeImageView.Visibility = ViewStates.Gone;
                            }
                        }
                        else
                        {
                            blogViewHolder.BlogTypeImageView.Visibility = ViewStates.Gone;
                        }

                        // ApplyFavouriteAndLikesColor gets both the row and the current item. It
                        // runs on every bind of this card, after the icons, so the favourite and
                        // like views reflect the item now shown.
                        ApplyFavouriteAndLikesColor(row, item);
                        // The creator id is stored as text on the author name view on every bind,
                        // alongside the position stored on the arrow.
                        blogViewHolder.AuthorName.Tag = item.CreatedByPersonId.ToString();
                        // Rewritten on every bind so the handlers attached at inflation act on the
                        // item now shown.
                        blogViewHolder.ImgDownArrow.Tag = position;
                        return row;
                    case 2:
                        // Survey card. Its holder also keeps two nested adapters, one for the
                        // questions and one for results. Both survive recycling along with the
                        // holder, so later binds only swap their lists.
                        SurveryViewHolder surveryViewHolder = null;
                        if (row == null)
                        {
                            surveryViewHolder = new SurveryViewHolder();
                            row = ((Activity)context).LayoutInflater.Inflate(Resource.Layout.SurveryHomeCardView, parent, false);
                            surveryViewHolder.AuthotImageItem = row.FindViewById<ImageView>(Resource.Id.SlikrAdapterImage);
                            surveryViewHolder.AuthorName = row.FindViewById<TextView>(Resource.Id.authorname);
                            surveryViewHolder.AwardType = row.FindViewById<TextView>(Resource.Id.blogpostdate);
                            surveryViewHolder.Title = row.FindViewById<TextView>(Resource.Id.blogTitle);
                            surveryViewHolder.ImgDownArrow = row.FindViewById<ImageView>(Resource.Id.ImgDownArrow);
                            // The arrow tint, an opaque mid grey, is applied once at inflation and
                            // stays on the reused view.
                            surveryViewHolder.ImgDownArrow.SetColorFilter(Color.Argb(255, 153, 153, 153));
                            surveryViewHolder.SPoints = row.FindViewById<TextView>(Resource.Id.SPointss);
                            surveryViewHolder.Comments = row.FindViewById<TextView>(Resource.Id.commentsTextView);
                            surveryViewHolder.Share = row.FindViewById<TextView>(Resource.Id.shareTextView);
                            surveryViewHolder.Likes = row.FindViewById<TextView>(Resource.Id.likesTextView);
                            surveryViewHolder.LikeImageView = row.FindViewById<ImageView>(Resource.Id.likecontextDaialogues);
                            surveryViewHolder.IsAudioAnnouncement = row.FindViewById<LinearLayout>(Resource.Id.IsAudioAnnouncement);
                            surveryViewHolder.AnseredByMe = row.FindViewById<TextView>(Resource.Id.AnsweredOn);
                            surveryViewHolder.QuestionAndAnswerListView = row.FindViewById<ListView>(Resource.Id.QuestionAndAnswerListView);
                            surveryViewHolder.ReportListView = row.FindViewById<ListView>(Resource.Id.ReportListView);
                            // The vote button is cached in the holder. Its visibility is switched
                            // on every bind between the unanswered and answered states.
                            surveryViewHolder.BtnCastMyVote = row.FindViewById<Button>(Resource.Id.BtnCastMyVote);
                            surveryViewHolder.ImgDownArrow.Click += (object obj, EventArgs sen) =>
                            {
                                OpenContextMenuDialog_Click(obj, sen, context, position);
                            };
                            surveryViewHolder.AuthorName.Click += (object obj, EventArgs sen) =>
                            {
                                OpenAuthorsDetailsCard_Click(obj, sen, (surveryViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(surveryViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            surveryViewHolder.AuthotImageItem.Click += (object obj, EventArgs sen) =>
                            {
                                OpenAuthorsDetailsCard_Click(obj, sen, (surveryViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(surveryViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            surveryViewHolder.SPoints = row.FindViewById<TextView>(Resource.Id.SPointss);
                            surveryViewHolder.SurveyReached = row.FindViewById<TextView>(Resource.Id.surveyReached);
                            surveryViewHolder.SurveyReachedCount = row.FindViewById<TextView>(Resource.Id.surveyReachedCount);
                            surveryViewHolder.SurveyPotential = row.FindViewById<TextView>(Resource.Id.surveyPotential);
                            surveryViewHolder.SurveyPotentialCount = row.FindViewById<TextView>(Resource.Id.surveyPotentialCount);
                            surveryViewHolder.SurveyEngaged = row.FindViewById<TextView>(Resource.Id.surveyEngaged);
                            surveryViewHolder.SurveyEngagedCount = row.FindViewById<TextView>(Resource.Id.surveyEngagedCount);
                            // The insight layouts in this card use the ids LinearEngaged,
                            // LinearReached and LinearPotential, and they pass the same three mode
                            // strings as the blog card.
                            row.FindViewById<LinearLayout>(Resource.Id.LinearEngaged).Click += (object obj, EventArgs sen) =>
                            {
                                PeopleEngaged(obj, sen, Analytic2ActionType.Engaged.ToString(), (surveryViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(surveryViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.LinearReached).Click += (object obj, EventArgs sen) =>
                            {
                                PeopleEngaged(obj, sen, Analytic2ActionType.Reached.ToString(), (surveryViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(surveryViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.LinearPotential).Click += (object obj, EventArgs sen) =>
                            {
                                PeopleEngaged(obj, sen, "POTENTIAL", (surveryViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(surveryViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.favLinearlayout).Click += (object obj, EventArgs sen) =>
                            {
                                AddToFav(obj, sen, context, (surveryViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(surveryViewHolder.ImgDownArrow.Tag.ToString()), row);
                            };
                            // This Tag assignment runs twice during inflation, before and after
                            // the share handler is attached. The second pass finds a non-null Tag
                            // and converts it back to the same integer.
                            row.FindViewById<LinearLayout>(Resource.Id.contextMenu).Tag = (row.FindViewById<LinearLayout>(Resource.Id.contextMenu).Tag == null) ? position : (Convert.ToInt32(row.FindViewById<LinearLayout>(Resource.Id.contextMenu).Tag.ToString()));
                            row.FindViewById<LinearLayout>(Resource.Id.contextMenu).Click += (object obj, EventArgs sen) =>
                            {
                                ShareContentInfo(obj, sen, context, (surveryViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(surveryViewHolder.ImgDownArrow.Tag.ToString()), "blogpost");
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.contextMenu).Tag = (row.FindViewById<LinearLayout>(Resource.Id.contextMenu).Tag == null) ? position : (Convert.ToInt32(row.FindViewById<LinearLayout>(Resource.Id.contextMenu).Tag.ToString()));
                            row.FindViewById<LinearLayout>(Resource.Id.SpointsLinearLayout).Click += (object obj, EventArgs sen) =>
                            {
                                OpenRewardsInfo_Click(obj, sen, context, position, "assignment"); 
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.likesLinearLayout).LongClick += (object obj, Android.Views.View.LongClickEventArgs sen) =>
                            {
                                ShowAllLikedUser(obj, sen, (surveryViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(surveryViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            // The title typeface is set here once and again on every bind after
                            // the holder lookup.
                            Utility.SetTypeFaceRobotoLight(context, surveryViewHolder.Title, "", TypefaceStyle.Normal);
                            surveryViewHolder.Comments.Click += (object obj, EventArgs sen) =>
                            {
                                ShowComments(obj, sen, (surveryViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(surveryViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.likesLinearLayout).Click += (object obj, EventArgs sen) =>
                            {
                                LikeorUnlikeWallItem(obj, sen, (surveryViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(surveryViewHolder.ImgDownArrow.Tag.ToString()), row);
                            };
                            // This first list, built at inflation, takes every question and option
                            // in HomeFragment without filtering by this activity. The rebuild
                            // after the holder lookup filters by item.Id and replaces it.
                            if (HomeFragment.QuestionsList != null && HomeFragment.QuestionsList.Count > 0 && HomeFragment.OptionsList != null && HomeFragment.OptionsList.Count > 0)
                            {
                                // sql is a flat list: one ListHeader entry per question, each
                                // followed by one ListItem entry per option of that question.
                                // Example: two questions with three and two options give 2 + 3 + 2
                                // = 7 entries, in that order.
                                List<CustomSurveyModel> sql = new List<CustomSurveyModel>();
                                foreach (Project9Entities.Entities.Question custonSurvey in HomeFragment.QuestionsList)
                                {
                                    // Each header copies the question's title, its id as text and
                                    // its AnswerType, and collects that question's options by
                                    // QuestionId. The option lookup here is filtered by question
                                    // only, not by activity.
                                    var singleItem = new CustomSurveyModel()
                                    {
                                        ItemType = ItemType.ListHeader.ToString(),
                                        Id = item.Id,
                                        QuetionName = custonSurvey.Title,
                                        QuetionId = custonSurvey.Id.ToString(),
                                        AnswerType = custonSurvey.AnswerType,
                                        OptionDataModelList = HomeFragment.OptionsList.Where(m => m.QuestionId == custonSurvey.Id).ToList(),
                                    };
                                    sql.Add(singleItem);
                                    // The total is summed per question. For example, options with
                                    // 3, 5 and 2 votes give 10. Every option row carries
                                    // TotalVotes 10 and its own VotersCount.
                                    var tvc = singleItem.OptionDataModelList.Sum(m => m.TotalVotesCount);
                                    foreach (OptionModel custonOption in singleItem.OptionDataModelList)
                                    {
                                        // F1 is set only when F5 is "voted" in any letter case,
                                        // and is cleared otherwise. The OptionModel objects are
                                        // the shared instances from HomeFragment.OptionsList, so
                                        // this change is visible to every other user of that list.
                                        custonOption.F1 = (!string.IsNullOrEmpty(custonOption.F5) && (custonOption.F5.ToLower() == "voted")) ? custonOption.F5 : string.Empty;
                                        // Each option row repeats the question id and AnswerType.
                                        // It refers to the same OptionDataModelList object as its
                                        // header, so the header and its rows share one list.
                                        var customb = new CustomSurveyModel()
                                        {
                                            OptionDataModel = custonOption,
                                            Id = item.Id,
                                            AnswerType = custonSurvey.AnswerType,
                                            OptionId = custonOption.Id,
                                            OptionTitle = custonOption.Name,
                                            ItemType = ItemType.ListItem.ToString(),
                                            TotalVotes = tvc,
                                            OptionDataModelList = singleItem.OptionDataModelList,
                                            VotersCount = custonOption.TotalVotesCount,
                                            QuetionId = custonSurvey.Id.ToString()
                                        };
                                        sql.Add(customb);
                                    }
                                }
                                // The holder keeps its inner adapter between binds. Reuse swaps
                                // the list and notifies it, instead of creating a new adapter.
                                if (surveryViewHolder.SurveyQuestionAndAnswersDataAdapter == null)
                                {
                                    surveryViewHolder.SurveyQuestionAndAnswersDataAdapter = new SurveyQuestionsAndAnswersDataAdapter(context, sql);
                                    surveryViewHolder.QuestionAndAnswerListView.Adapter = surveryViewHolder.SurveyQuestionAndAnswersDataAdapter;
                                }
                                else
                                {
                                    surveryViewHolder.SurveyQuestionAndAnswersDataAdapter.OptionsListModel = sql;
                                    surveryViewHolder.SurveyQuestionAndAnswersDataAdapter.NotifyDataSetChanged();
                                }
                            }
                            // The button handler reads SurveyQuestionAndAnswersDataAdapter from
                            // the holder at click time. It therefore gets whichever adapter the
                            // holder owns at that moment, including one created on a later bind.
                            surveryViewHolder.BtnCastMyVote.Click += (object obj, EventArgs sen) =>
                            {
                                LetMeVote_Click(obj, sen, (surveryViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(surveryViewHolder.ImgDownArrow.Tag.ToString()), row, surveryViewHolder.SurveyQuestionAndAnswersDataAdapter);
                            };
                            Utility.SetTypeFacePoppinsLight(context, surveryViewHolder.SurveyReached, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, surveryViewHolder.SurveyReachedCount, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, surveryViewHolder.SurveyPotential, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, surveryViewHolder.SurveyPotentialCount, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, surveryViewHolder.SurveyEngaged, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, surveryViewHolder.SurveyEngagedCount, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, surveryViewHolder.BtnCastMyVote, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, surveryViewHolder.AuthorName, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, surveryViewHolder.AwardType, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, row.FindViewById<TextView>(Resource.Id.SPointss), TypefaceStyle.Normal);
                            Utility.SetTypeFaceRobotoLight(context, surveryViewHolder.Comments, "", TypefaceStyle.Normal);
                            Utility.SetTypeFaceRobotoLight(context, surveryViewHolder.Likes, "", TypefaceStyle.Normal);
                            Utility.SetTypeFaceRobotoLight(context, surveryViewHolder.AnseredByMe, "", TypefaceStyle.Normal);
                            Utility.SetTypeFaceRobotoLight(context, row.FindViewById<TextView>(Resource.Id.shareTextView), "", TypefaceStyle.Normal);
                            Utility.SetTypeFaceRobotoLight(context, row.FindViewById<TextView>(Resource.Id.commentsTextView), "", TypefaceStyle.Normal);
                            Utility.SetTypeFaceRobotoLight(context, row.FindViewById<TextView>(Resource.Id.likesTextView), "", TypefaceStyle.Normal);
                            // The survey wall icon is fixed for this card kind, so it is set once
                            // at inflation and not kept in the holder.
                            ImageView imageView1 = row.FindViewById<ImageView>(Resource.Id.imagewalltype);
                            imageView1.SetImageResource(Resource.Drawable.walltypesurvey);
                            row.Tag = surveryViewHolder;
                        }
                        else
                        {
                            surveryViewHolder = (SurveryViewHolder)row.Tag;
                        }

                        if (Utility.CheckIsTeluguOrEnglishText(item.RelevantDataTitle))
                        {
                            Utility.SetTypeFaceRobotoLight(context, surveryViewHolder.Title, "", TypefaceStyle.Normal);
                        }
                        else
                        {
                            Utility.SetTypeFaceRobotoLight(context, surveryViewHolder.Title, "", TypefaceStyle.Normal);
                        }
                        // The preference must parse as a Guid, or the constructor throws into the
                        // outer catch. When this item was created by the current user, the
                        // insights panel is shown and filled.
                        if (item.CreatedByPersonId.Equals(new Guid(Utility.GetUserPreference("UserUniqueId"))))
                        {
                            // linearPostInsights is shown only to the creator, filled with the
                            // same three counts the other cards use, and hidden for everyone else
                            // on every bind.
                            row.FindViewById<LinearLayout>(Resource.Id.linearPostInsights).Visibility = ViewStates.Visible;
                            surveryViewHolder.SurveyPotentialCount.Text = item.PotentialReachCount.ToString();
                            surveryViewHolder.SurveyReachedCount.Text = item.ActualReachCount.ToString();
                            surveryViewHolder.SurveyEngagedCount.Text = item.ActualEngagedCount.ToString();
                        }
                        else
                            row.FindViewById<LinearLayout>(Resource.Id.linearPostInsights).Visibility = ViewStates.Gone;
                        ApplyFavouriteAndLikesColor(row, item);
                        // The arrow Tag is refreshed here, so every handler that reads it acts on
                        // the item bound now.
                        surveryViewHolder.ImgDownArrow.Tag = position;
                        surveryViewHolder.Title.Text = item.RelevantDataTitle;
                        surveryViewHolder.AuthorName.Tag = item.CreatedByPersonId.ToString();

                        // These are the static lists held by HomeFragment, shared by all cards and
                        // read fresh on each bind. When either is null or empty, the whole block
                        // is skipped. The question list, results list, vote button and answered
                        // text then keep what they showed before.
                        var vc = HomeFragment.OptionsList;
                        var l = HomeFragment.QuestionsList;
                        if (l != null && l.Count > 0 && vc != null && vc.Count > 0)
                        {
                            // Questions and options are both narrowed to this activity. Options
                            // are then grouped per question by QuestionId.
                            var uiqList = l.Where(m => m.ActivityId == item.Id).ToList();
                            // Options are narrowed to this activity before grouping. The header
                            // lists and the answered check below therefore see only this survey's
                            // options.
                            var optionModel = vc.Where(m => m.ActivityId == item.Id).ToList();
                            List<CustomSurveyModel> sql = new List<CustomSurveyModel>();
                            foreach (Project9Entities.Entities.Question custonSurvey in uiqList)
                            {
                                var singleItem = new CustomSurveyModel()
                                {
                                    ItemType = ItemType.ListHeader.ToString(),
                                    Id = item.Id,
                                    QuetionName = custonSurvey.Title,
                                    QuetionId = custonSurvey.Id.ToString(),
                                    AnswerType = custonSurvey.AnswerType,
                                    OptionDataModelList = optionModel.Where(m => m.QuestionId == custonSurvey.Id).ToList(),
                                };

                                sql.Add(singleItem);
                                var tvc = singleItem.OptionDataModelList.Sum(m => m.TotalVotesCount);

                                foreach (OptionModel custonOption in singleItem.OptionDataModelList)
                                {
                                    custonOption.F1 = (!string.IsNullOrEmpty(custonOption.F5) && (custonOption.F5.ToLower() == "voted")) ? custonOption.F5 : string.Empty;
                                    // Unlike the header, this row's OptionDataModelList is taken
                                    // from the full HomeFragment.OptionsList by QuestionId only,
                                    // and a new list is built for every option row.
                                    // IsSelectedAsAnswer holds the F5 text when it reads "voted"
                                    // in any letter case, and an empty string otherwise.
                                    var c1 = new CustomSurveyModel()
                                    {
                                        OptionDataModel = custonOption,
                                        Id = item.Id,
                                        AnswerType = custonSurvey.AnswerType,
                                        OptionId = custonOption.Id,
                                        OptionTitle = custonOption.Name,
                                        ItemType = ItemType.ListItem.ToString(),
                                        TotalVotes = tvc,
                                        OptionDataModelList = HomeFragment.OptionsList.Where(m => m.QuestionId == custonSurvey.Id).ToList(),
                                        VotersCount = custonOption.TotalVotesCount,
                                        IsSelectedAsAnswer = (!string.IsNullOrEmpty(custonOption.F5) && (custonOption.F5.ToLower() == "voted")) ? custonOption.F5 : string.Empty,
                                        QuetionId = custonSurvey.Id.ToString()
                                    };


                                    sql.Add(c1);
                                }
                                
                                
                            }

                            // These three lines first put the card in the unanswered layout. The
                            // branch below then keeps that layout or switches it to results.
                            row.FindViewById<ListView>(Resource.Id.QuestionAndAnswerListView).Visibility = ViewStates.Visible;
                            row.FindViewById<ListView>(Resource.Id.ReportListView).Visibility = ViewStates.Gone;
                            row.FindViewById<TextView>(Resource.Id.AnsweredOn).Visibility = ViewStates.Gone;

                            // The survey counts as answered when any of its options has F5
                            // "voted". The date text then uses F8 of the first voted option, and
                            // the results list replaces the question list.
                            var isanswered = optionModel.Where(m => (!string.IsNullOrEmpty(m.F5) && (m.F5.ToLower() == "voted"))).ToList();
                            // isanswered comes from ToList and cannot be null, and optionModel was
                            // built just above. The test therefore comes down to whether any
                            // option of this survey is marked voted. Example: one option with F5
                            // "Voted" among four gives a count of 1 and the results view.
                            if (optionModel != null && isanswered != null && isanswered.Count > 0)
                            {
                                row.FindViewById<Button>(Resource.Id.BtnCastMyVote).Visibility = ViewStates.Gone;
                                // F8 of the first voted option in list order is appended as
                                // stored, with no date parsing. A null F8 leaves the text ending
                                // after "on ".
                                surveryViewHolder.AnseredByMe.Text = "You answered this on " + isanswered.FirstOrDefault().F8;
                                surveryViewHolder.AnseredByMe.Visibility = ViewStates.Visible;
                                row.FindViewById<ListView>(Resource.Id.ReportListView).Visibility = ViewStates.Visible;
                                row.FindViewById<ListView>(Resource.Id.QuestionAndAnswerListView).Visibility = ViewStates.Gone;
                                // The results adapter is created once per holder. After that, only
                                // its ListOfThreads is swapped and refreshed, in the same way as
                                // the question adapter.
                                if (surveryViewHolder.SurveyResultdDataAdapter == null)
                                {

                                    surveryViewHolder.SurveyResultdDataAdapter = new SurveyResultboardDataAdapter(context, sql);
                                    surveryViewHolder.ReportListView.Adapter = surveryViewHolder.SurveyResultdDataAdapter;
                                }
                                else
                                {
                                    surveryViewHolder.SurveyResultdDataAdapter.ListOfThreads = sql;
                                    surveryViewHolder.SurveyResultdDataAdapter.NotifyDataSetChanged();
                                }
                            }
                            else
                            {
                                // Unanswered state: the question list and vote button are shown,
                                // and the results list and answered-on text are hidden. Every bind
                                // sets both states explicitly so a recycled row does not keep the
                                // previous item's state.
                                row.FindViewById<ListView>(Resource.Id.ReportListView).Visibility = ViewStates.Gone;
                                row.FindViewById<ListView>(Resource.Id.QuestionAndAnswerListView).Visibility = ViewStates.Visible;
                                row.FindViewById<TextView>(Resource.Id.AnsweredOn).Visibility = ViewStates.Gone;
                                row.FindViewById<Button>(Resource.Id.BtnCastMyVote).Visibility = ViewStates.Visible;
                                // While unanswered, the question adapter receives the filtered
                                // list built on this bind. This replaces the unfiltered list set
                                // at inflation.
                                if (surveryViewHolder.SurveyQuestionAndAnswersDataAdapter == null)
                                {

                                    surveryViewHolder.SurveyQuestionAndAnswersDataAdapter = new SurveyQuestionsAndAnswersDataAdapter(context, sql);
                                    surveryViewHolder.QuestionAndAnswerListView.Adapter = surveryViewHolder.SurveyQuestionAndAnswersDataAdapter;
                                }
                                else
                                {
                                    surveryViewHolder.SurveyQuestionAndAnswersDataAdapter.OptionsListModel = sql;
                                    surveryViewHolder.SurveyQuestionAndAnswersDataAdapter.NotifyDataSetChanged();
                                }
                            }
                        }
                        // The name fallback, the category text and the title are written last,
                        // after all the list and visibility work. The category is "Survey / "
                        // followed by the relative time from GetTimeString.
                        surveryViewHolder.AuthorName.Text = string.IsNullOrEmpty(item.CreatedByPersonName) ? "CIVIC PULSE" : item.CreatedByPersonName;
                        surveryViewHolder.AwardType.Text = "Survey" + " / " + Utility.GetTimeString(item.CreatedDateTime);
                        surveryViewHolder.Title.Text = item.RelevantDataTitle;
                        return row;
                    case 3:
                        // Image gallery card. It shows one of four thumbnail layouts, chosen by
                        // how many image URLs the item carries after empty parts are dropped.
                        GalleryViewHolder galleryViewHolder = null;
                        if (row == null)
                        {
                            galleryViewHolder = new GalleryViewHolder();
                            row = ((Activity)context).LayoutInflater.Inflate(Resource.Layout.GalleryHomeCardView, parent, false);
                            // This handler is attached before the holder's fields are filled. That
                            // works because the lambda reads galleryViewHolder.ImgDownArrow only
                            // when clicked, and by then the field has been assigned.
                            row.FindViewById<LinearLayout>(Resource.Id.contextMenu).Click += (object obj, EventArgs sen) =>
                            {
                                // "ImageGallery" is the share label this card passes to
                                // ShareContentInfo.
                                ShareContentInfo(obj, sen, context, (galleryViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(galleryViewHolder.ImgDownArrow.Tag.ToString()), "ImageGallery");
                            };
                            galleryViewHolder.GalleryReached = row.FindViewById<TextView>(Resource.Id.galleryReached);
                            galleryViewHolder.GalleryReachedCount = row.FindViewById<TextView>(Resource.Id.galleryReachedCount);
                            galleryViewHolder.GalleryPotential = row.FindViewById<TextView>(Resource.Id.galleryPotential);
                            galleryViewHolder.GalleryPotentialCount = row.FindViewById<TextView>(Resource.Id.galleryPotentialCount);
                            galleryViewHolder.GalleryEngaged = row.FindViewById<TextView>(Resource.Id.galleryEngaged);
                            galleryViewHolder.GalleryEngagedCount = row.FindViewById<TextView>(Resource.Id.galleryEngagedCount);
                            galleryViewHolder.VideoPlayIcon = row.FindViewById<ImageView>(Resource.Id.videoPlayIcon);
                            galleryViewHolder.BlogImage = row.FindViewById<ImageView>(Resource.Id.blogImage);
                            galleryViewHolder.Blog2Image1 = row.FindViewById<ImageView>(Resource.Id.blog2Image1);
                            galleryViewHolder.Blog2Image2 = row.FindViewById<ImageView>(Resource.Id.blog2Image2);
                            galleryViewHolder.Blog3Image1 = row.FindViewById<ImageView>(Resource.Id.blog3Image1);
                            galleryViewHolder.Blog3Image2 = row.FindViewById<ImageView>(Resource.Id.blog3Image2);
                            galleryViewHolder.Blog3Image3 = row.FindViewById<ImageView>(Resource.Id.blog3Image3);
                            galleryViewHolder.Blog4Image1 = row.FindViewById<ImageView>(Resource.Id.blog4Image1);
                            galleryViewHolder.Blog4Image2 = row.FindViewById<ImageView>(Resource.Id.blog4Image2);
                            galleryViewHolder.Blog4Image3 = row.FindViewById<ImageView>(Resource.Id.blog4Image3);
                            galleryViewHolder.Blog4Image4 = row.FindViewById<ImageView>(Resource.Id.blog4Image4);
                            galleryViewHolder.ImageCount = row.FindViewById<TextView>(Resource.Id.imageCount);
                            galleryViewHolder.AuthorName = row.FindViewById<TextView>(Resource.Id.authorname);
                            galleryViewHolder.BlogTitle = row.FindViewById<TextView>(Resource.Id.blogTitle);
                            galleryViewHolder.BlogPostDate = row.FindViewById<TextView>(Resource.Id.blogpostdate);
                            galleryViewHolder.SPoints = row.FindViewById<TextView>(Resource.Id.SPointss);
                            galleryViewHolder.Comments = row.FindViewById<TextView>(Resource.Id.commentsTextView);
                            galleryViewHolder.Share = row.FindViewById<TextView>(Resource.Id.shareTextView);
                            galleryViewHolder.Likes = row.FindViewById<TextView>(Resource.Id.likesTextView);
                            galleryViewHolder.LikeImageView = row.FindViewById<ImageView>(Resource.Id.likecontextDaialogues);
                            galleryViewHolder.Description = row.FindViewById<TextView>(Resource.Id.blogDescription);
                            galleryViewHolder.ImgDownArrow = row.FindViewById<ImageView>(Resource.Id.ImgDownArrow);
                            galleryViewHolder.AuthotImageItem = row.FindViewById<ImageView>(Resource.Id.SlikrAdapterImage);
                            galleryViewHolder.LinearBlogView = row.FindViewById<LinearLayout>(Resource.Id.linearBlogView);
                            galleryViewHolder.ReadMore = row.FindViewById<TextView>(Resource.Id.ReadMore);
                            galleryViewHolder.BlogTypeImageView = row.FindViewById<ImageView>(Resource.Id.blogs_type_icon);
                            // All ten thumbnail views across the four layouts open the gallery
                            // with the same bound position. Only the sender passed as obj differs
                            // between them.
                            galleryViewHolder.BlogImage.Click += (object obj, EventArgs sen) =>
                            {
                                ShowGallery_Click(obj, sen, context, (galleryViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(galleryViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            galleryViewHolder.Blog2Image1.Click += (object obj, EventArgs sen) =>
                            {
                                ShowGallery_Click(obj, sen, context, (galleryViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(galleryViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            galleryViewHolder.Blog2Image2.Click += (object obj, EventArgs sen) =>
                            {
                                ShowGallery_Click(obj, sen, context, (galleryViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(galleryViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            galleryViewHolder.Blog3Image1.Click += (object obj, EventArgs sen) =>
                            {
                                ShowGallery_Click(obj, sen, context, (galleryViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(galleryViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            galleryViewHolder.Blog3Image2.Click += (object obj, EventArgs sen) =>
                            {
                                ShowGallery_Click(obj, sen, context, (galleryViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(galleryViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            galleryViewHolder.Blog3Image3.Click += (object obj, EventArgs sen) =>
                            {
                                ShowGallery_Click(obj, sen, context, (galleryViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(galleryViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            galleryViewHolder.Blog4Image1.Click += (object obj, EventArgs sen) =>
                            {
                                ShowGallery_Click(obj, sen, context, (galleryViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(galleryViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            galleryViewHolder.Blog4Image2.Click += (object obj, EventArgs sen) =>
                            {
                                ShowGallery_Click(obj, sen, context, (galleryViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(galleryViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            galleryViewHolder.Blog4Image3.Click += (object obj, EventArgs sen) =>
                            {
                                ShowGallery_Click(obj, sen, context, (galleryViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(galleryViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            galleryViewHolder.Blog4Image4.Click += (object obj, EventArgs sen) =>
                            {
                                ShowGallery_Click(obj, sen, context, (galleryViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(galleryViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            galleryViewHolder.ImgDownArrow.Click += (object obj, EventArgs sen) =>
                            {
                                OpenContextMenuDialog_Click(obj, sen, context, position);
                            };
                            galleryViewHolder.AuthorName.Click += (object obj, EventArgs sen) =>
                            {
                                OpenAuthorsDetailsCard_Click(obj, sen, (galleryViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(galleryViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            galleryViewHolder.AuthotImageItem.Click += (object obj, EventArgs sen) =>
                            {
                                OpenAuthorsDetailsCard_Click(obj, sen, (galleryViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(galleryViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.favLinearlayout).Click += (object obj, EventArgs sen) =>
                            {
                                AddToFav(obj, sen, context, (galleryViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(galleryViewHolder.ImgDownArrow.Tag.ToString()), row);
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.SpointsLinearLayout).Click += (object obj, EventArgs sen) =>
                            {
                                OpenRewardsInfo_Click(obj, sen, context, position, "assignment"); 
                            };

                            galleryViewHolder.Comments.Click += (object obj, EventArgs sen) =>
                            {
                                ShowComments(obj, sen, (galleryViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(galleryViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.likesLinearLayout).Click += (object obj, EventArgs sen) =>
                            {
                                LikeorUnlikeWallItem(obj, sen, (galleryViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(galleryViewHolder.ImgDownArrow.Tag.ToString()), row);
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.likesLinearLayout).LongClick += (object obj, Android.Views.View.LongClickEventArgs sen) =>
                            {
                                ShowAllLikedUser(obj, sen, (galleryViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(galleryViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            galleryViewHolder.ImaWallType = row.FindViewById<ImageView>(Resource.Id.imagewalltype);
                            // The insight layouts here use gallery ids ending in LL, with the same
                            // three mode strings as the other cards.
                            row.FindViewById<LinearLayout>(Resource.Id.galleryEngagedLL).Click += (object obj, EventArgs sen) =>
                            {
                                PeopleEngaged(obj, sen, Analytic2ActionType.Engaged.ToString(), (galleryViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(galleryViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.galleryReachedLL).Click += (object obj, EventArgs sen) =>
                            {
                                PeopleEngaged(obj, sen, Analytic2ActionType.Reached.ToString(), (galleryViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(galleryViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.galleryPotentialLL).Click += (object obj, EventArgs sen) =>
                            {
                                PeopleEngaged(obj, sen, "POTENTIAL", (galleryViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(galleryViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            Utility.SetTypeFacePoppinsLight(context, galleryViewHolder.GalleryReached, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, galleryViewHolder.GalleryReachedCount, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, galleryViewHolder.GalleryPotential, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, galleryViewHolder.GalleryPotentialCount, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, galleryViewHolder.GalleryEngaged, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, galleryViewHolder.GalleryEngagedCount, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, galleryViewHolder.AuthorName, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, galleryViewHolder.BlogTitle, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, galleryViewHolder.BlogPostDate, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, row.FindViewById<TextView>(Resource.Id.SPointss), TypefaceStyle.Normal);
                            Utility.SetTypeFaceRobotoLight(context, galleryViewHolder.Comments, "", TypefaceStyle.Normal);
                            Utility.SetTypeFaceRobotoLight(context, galleryViewHolder.Likes, "", TypefaceStyle.Normal);
                            Utility.SetTypeFaceRobotoLight(context, row.FindViewById<TextView>(Resource.Id.shareTextView), "", TypefaceStyle.Normal);
                            Utility.SetTypeFaceRobotoLight(context, row.FindViewById<TextView>(Resource.Id.commentsTextView), "", TypefaceStyle.Normal);
                            Utility.SetTypeFaceRobotoLight(context, row.FindViewById<TextView>(Resource.Id.likesTextView), "", TypefaceStyle.Normal);
                            row.Tag = galleryViewHolder;
                        }
                        else
                        {
                            galleryViewHolder = (GalleryViewHolder)row.Tag;
                        }
                        // The arrow Tag is set before the image work, and set again after the
                        // creator check below.
                        galleryViewHolder.ImgDownArrow.Tag = position;
                        // With an empty URL no layout is touched, so a recycled row keeps the
                        // thumbnail layout and images of its previous item.
                        if (!string.IsNullOrEmpty(item.URL))
                        {
                            // URLs are joined with "~::~", and empty parts are dropped. For
                            // example, "a.jpg~::~b.jpg~::~" gives two URLs and the two-image
                            // layout.
                            string[] urlTempArray = System.Text.RegularExpressions.Regex.Split(item.URL, "~::~");
                            // Dropping empty parts keeps trailing or doubled separators from
                            // raising the count. Without this filter, "a.jpg~::~~::~b.jpg" would
                            // count three parts and pick a layout with an empty cell.
                            urlTempArray = urlTempArray.Where(x => !string.IsNullOrEmpty(x)).ToArray();
                            // This count, taken after filtering, drives the layout switch and the
                            // "+ n" counter below.
                            int urlTempArrayLen=urlTempArray.Count();
                            if (urlTempArray != null && urlTempArray.Count()>0)
                            {
                                // Every image layout and the overlay are hidden first, then
                                // exactly one is shown. Without this, a recycled row could keep
                                // the previous item's layout.
                                row.FindViewById<LinearLayout>(Resource.Id.LinearBlog2Image).Visibility = ViewStates.Gone;
                                row.FindViewById<LinearLayout>(Resource.Id.LinearBlog3Image).Visibility = ViewStates.Gone;
                                row.FindViewById<LinearLayout>(Resource.Id.LinearBlog4Image).Visibility = ViewStates.Gone;
                                row.FindViewById<LinearLayout>(Resource.Id.LinearBlog5Image).Visibility = ViewStates.Gone;
                                row.FindViewById<LinearLayout>(Resource.Id.overlay_imageview).Visibility = ViewStates.Gone;
                                // The layout ids are offset by one from the URL count. One URL
                                // uses LinearBlog2Image, two use LinearBlog3Image, three use
                                // LinearBlog4Image, and four or more use LinearBlog5Image.
                                switch (urlTempArrayLen)
                                {
                                    case 1:
                                        row.FindViewById<LinearLayout>(Resource.Id.LinearBlog2Image).Visibility = ViewStates.Visible;
                                        // The single-image layout uses the large BlogImage view
                                        // rather than one of the numbered thumbnails.
                                        context.BeginDownloadingImage(galleryViewHolder.BlogImage, LibraryConstants.IMAGECDNPATH + urlTempArray[0], context);
                                        break;
                                    case 2:
                                        row.FindViewById<LinearLayout>(Resource.Id.LinearBlog3Image).Visibility = ViewStates.Visible;
                                        context.BeginDownloadingImage(galleryViewHolder.Blog2Image1, LibraryConstants.IMAGECDNPATH + urlTempArray[0], context);
                                        context.BeginDownloadingImage(galleryViewHolder.Blog2Image2, LibraryConstants.IMAGECDNPATH + urlTempArray[1], context);
                                        break;
                                    case 3:
                                        row.FindViewById<LinearLayout>(Resource.Id.LinearBlog4Image).Visibility = ViewStates.Visible;
                                        context.BeginDownloadingImage(galleryViewHolder.Blog3Image1, LibraryConstants.IMAGECDNPATH + urlTempArray[0], context);
                                        context.BeginDownloadingImage(galleryViewHolder.Blog3Image2, LibraryConstants.IMAGECDNPATH + urlTempArray[1], context);
                                        context.BeginDownloadingImage(galleryViewHolder.Blog3Image3, LibraryConstants.IMAGECDNPATH + urlTempArray[2], context);
                                        break;
                                    case 4:
                                        row.FindViewById<LinearLayout>(Resource.Id.LinearBlog5Image).Visibility = ViewStates.Visible;
                                        context.BeginDownloadingImage(galleryViewHolder.Blog4Image1, LibraryConstants.IMAGECDNPATH + urlTempArray[0], context);
                                        context.BeginDownloadingImage(galleryViewHolder.Blog4Image2, LibraryConstants.IMAGECDNPATH + urlTempArray[1], context);
                                        context.BeginDownloadingImage(galleryViewHolder.Blog4Image3, LibraryConstants.IMAGECDNPATH + urlTempArray[2], context);
                                        context.BeginDownloadingImage(galleryViewHolder.Blog4Image4, LibraryConstants.IMAGECDNPATH + urlTempArray[3], context);
                                        break;
                                    default:
                                        // Five or more URLs reuse the four-image layout and also
                                        // show the overlay. Only the first four URLs are
                                        // downloaded, and the rest are counted in the text below.
                                        row.FindViewById<LinearLayout>(Resource.Id.LinearBlog5Image).Visibility = ViewStates.Visible;
                                        row.FindViewById<LinearLayout>(Resource.Id.overlay_imageview).Visibility = ViewStates.Visible;
                                        context.BeginDownloadingImage(galleryViewHolder.Blog4Image1, LibraryConstants.IMAGECDNPATH + urlTempArray[0], context);
                                        context.BeginDownloadingImage(galleryViewHolder.Blog4Image2, LibraryConstants.IMAGECDNPATH + urlTempArray[1], context);
                                        context.BeginDownloadingImage(galleryViewHolder.Blog4Image3, LibraryConstants.IMAGECDNPATH + urlTempArray[2], context);
                                        context.BeginDownloadingImage(galleryViewHolder.Blog4Image4, LibraryConstants.IMAGECDNPATH + urlTempArray[3], context);
                                        // Five or more URLs show the first four images plus a
                                        // counter. For example, 7 URLs give "+ 3".
                                        row.FindViewById<TextView>(Resource.Id.imageCount).Text = "+ " + (urlTempArrayLen - 4).ToString();
                                        break;
                                }
                            }
                        }
                        // This is the same creator check as the other cards. The gallery counters
                        // fill the panel with the linearPostInsights id, and any other user sees
                        // it hidden.
                        if (item.CreatedByPersonId.Equals(new Guid(Utility.GetUserPreference("UserUniqueId"))))
                        {

                            row.FindViewById<LinearLayout>(Resource.Id.linearPostInsights).Visibility = ViewStates.Visible;
                            galleryViewHolder.GalleryPotentialCount.Text = item.PotentialReachCount.ToString();
                            galleryViewHolder.GalleryReachedCount.Text = item.ActualReachCount.ToString();
                            galleryViewHolder.GalleryEngagedCount.Text = item.ActualEngagedCount.ToString();
                        }
                        else
                            row.FindViewById<LinearLayout>(Resource.Id.linearPostInsights).Visibility = ViewStates.Gone;
                        galleryViewHolder.ImgDownArrow.Tag = position;
                        galleryViewHolder.LinearBlogView.Tag = position;
                        galleryViewHolder.BlogTitle.Text = item.RelevantDataTitle;
                        galleryViewHolder.AuthorName.Text = string.IsNullOrEmpty(item.CreatedByPersonName) ? "CIVIC PULSE" : item.CreatedByPersonName;
                        // The category line is the fixed text "Image Gallery", a slash and the
                        // relative time from GetTimeString.
                        galleryViewHolder.BlogPostDate.Text = "Image Gallery" + " / " + Utility.GetTimeString(item.CreatedDateTime);
                        ApplyFavouriteAndLikesColor(row, item);
                        galleryViewHolder.AuthorName.Tag = item.CreatedByPersonId.ToString();
                        return row;
                    case 4:
                        // Calendar event card. Besides the usual handlers it wires three reply
                        // options. On each bind it fills the dates, venue and reply labels from
                        // the item and its matching options.
                        ScheduleAssignViewHolder scheduleAssignViewHolder = null;
                        if (row == null)
                        {
                            scheduleAssignViewHolder = new ScheduleAssignViewHolder();
                            row = ((Activity)context).LayoutInflater.Inflate(Resource.Layout.ScheduleInAssignHomeCard, parent, false);
                            scheduleAssignViewHolder.Reached = row.FindViewById<TextView>(Resource.Id.scheduleReached);
                            scheduleAssignViewHolder.ReachedCount = row.FindViewById<TextView>(Resource.Id.scheduleReachedCount);
                            scheduleAssignViewHolder.Potential = row.FindViewById<TextView>(Resource.Id.schedulePotential);
                            scheduleAssignViewHolder.PotentialCount = row.FindViewById<TextView>(Resource.Id.schedulePotentialCount);
                            scheduleAssignViewHolder.Engaged = row.FindViewById<TextView>(Resource.Id.scheduleEngaged);
                            scheduleAssignViewHolder.EngagedCount = row.FindViewById<TextView>(Resource.Id.scheduleEngagedCount);
                            scheduleAssignViewHolder.Dateinfo = row.FindViewById<TextView>(Resource.Id.dateinfo);
                            scheduleAssignViewHolder.Venue = row.FindViewById<TextView>(Resource.Id.venue);
                            scheduleAssignViewHolder.EventDate = row.FindViewById<TextView>(Resource.Id.tvEventDate);
                            scheduleAssignViewHolder.EventMonth = row.FindViewById<TextView>(Resource.Id.tvEventDay);
                            scheduleAssignViewHolder.Accept = row.FindViewById<TextView>(Resource.Id.accetane);
                            scheduleAssignViewHolder.Decline = row.FindViewById<TextView>(Resource.Id.decline);
                            scheduleAssignViewHolder.Tentative = row.FindViewById<TextView>(Resource.Id.tentative);
                            scheduleAssignViewHolder.AcceptCount = row.FindViewById<TextView>(Resource.Id.accectaneCount);
                            scheduleAssignViewHolder.DeclineCount = row.FindViewById<TextView>(Resource.Id.declineCount);
                            scheduleAssignViewHolder.TentativeCount = row.FindViewById<TextView>(Resource.Id.tentativeCount);
                            scheduleAssignViewHolder.Puropose = row.FindViewById<TextView>(Resource.Id.carrypuropose);
                            scheduleAssignViewHolder.Remainstime = row.FindViewById<TextView>(Resource.Id.remainstime);
                            scheduleAssignViewHolder.AuthotImageItem = row.FindViewById<ImageView>(Resource.Id.SlikrAdapterImage);
                            // CategoryName and BlogPostDate both point at the blogpostdate view.
                            // The text written to BlogPostDate at the end of this case is what
                            // that view shows.
                            scheduleAssignViewHolder.CategoryName = row.FindViewById<TextView>(Resource.Id.blogpostdate);
                            scheduleAssignViewHolder.AuthorName = row.FindViewById<TextView>(Resource.Id.authorname);
                            scheduleAssignViewHolder.BlogPostDate = row.FindViewById<TextView>(Resource.Id.blogpostdate);
                            scheduleAssignViewHolder.ImgDownArrow = row.FindViewById<ImageView>(Resource.Id.ImgDownArrow);
                            scheduleAssignViewHolder.LinearOptionView = row.FindViewById<LinearLayout>(Resource.Id.LinearOptionView);
                            scheduleAssignViewHolder.ImgDownArrow.SetColorFilter(Color.Argb(255, 153, 153, 153));
                            scheduleAssignViewHolder.SPoints = row.FindViewById<TextView>(Resource.Id.SPointss);
                            scheduleAssignViewHolder.AuthorName.Click += (object obj, EventArgs sen) =>
                            {
                                OpenAuthorsDetailsCard_Click(obj, sen, (scheduleAssignViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(scheduleAssignViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            scheduleAssignViewHolder.AuthotImageItem.Click += (object obj, EventArgs sen) =>
                            {
                                OpenAuthorsDetailsCard_Click(obj, sen, (scheduleAssignViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(scheduleAssignViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            scheduleAssignViewHolder.ImgDownArrow.Click += (object obj, EventArgs sen) =>
                            {
                                OpenContextMenuDialog_Click(obj, sen, context, position);
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.contextMenu).Click += (object obj, EventArgs sen) =>
                            {
                                ShareContentInfo(obj, sen, context, (scheduleAssignViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(scheduleAssignViewHolder.ImgDownArrow.Tag.ToString()), "ScheduleCreated");
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.favLinearlayout).Click += (object obj, EventArgs sen) =>
                            {
                                AddToFav(obj, sen, context, (scheduleAssignViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(scheduleAssignViewHolder.ImgDownArrow.Tag.ToString()), row);
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.SpointsLinearLayout).Click += (object obj, EventArgs sen) =>
                            {
                                OpenRewardsInfo_Click(obj, sen, context, position, "assignment"); 
                            };
                            scheduleAssignViewHolder.Comments = row.FindViewById<TextView>(Resource.Id.commentsTextView);
                            scheduleAssignViewHolder.Share = row.FindViewById<TextView>(Resource.Id.shareTextView);
                            scheduleAssignViewHolder.Likes = row.FindViewById<TextView>(Resource.Id.likesTextView);
                            scheduleAssignViewHolder.LikeImageView = row.FindViewById<ImageView>(Resource.Id.likecontextDaialogues);
                            scheduleAssignViewHolder.Comments.Click += (object obj, EventArgs sen) =>
                            {
                                ShowComments(obj, sen, (scheduleAssignViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(scheduleAssignViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.likesLinearLayout).Click += (object obj, EventArgs sen) =>
                            {
                                LikeorUnlikeWallItem(obj, sen, (scheduleAssignViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(scheduleAssignViewHolder.ImgDownArrow.Tag.ToString()), row);
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.likesLinearLayout).LongClick += (object obj, Android.Views.View.LongClickEventArgs sen) =>
                            {
                                ShowAllLikedUser(obj, sen, (scheduleAssignViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(scheduleAssignViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            scheduleAssignViewHolder.AnsweredByMe = row.FindViewById<TextView>(Resource.Id.AnsweredOn);
                            row.FindViewById<LinearLayout>(Resource.Id.scheduleEngagedLL).Click += (object obj, EventArgs sen) =>
                            {
                                PeopleEngaged(obj, sen, Analytic2ActionType.Engaged.ToString(), (scheduleAssignViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(scheduleAssignViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.scheduleReachedLL).Click += (object obj, EventArgs sen) =>
                            {
                                PeopleEngaged(obj, sen, Analytic2ActionType.Reached.ToString(), (scheduleAssignViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(scheduleAssignViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.schedulePotentialLL).Click += (object obj, EventArgs sen) =>
                            {
                                PeopleEngaged(obj, sen, "POTENTIAL", (scheduleAssignViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(scheduleAssignViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            // The reply layouts map by id: linearLayout2 is accept, linearLayout1
                            // tentative and linearLayout3 decline. The reply labels set per bind
                            // follow the same accept, tentative, decline order.
                            scheduleAssignViewHolder.LinearAcceptance = row.FindViewById<LinearLayout>(Resource.Id.linearLayout2);
                            scheduleAssignViewHolder.LinearTentative = row.FindViewById<LinearLayout>(Resource.Id.linearLayout1);
                            scheduleAssignViewHolder.LinearDecline = row.FindViewById<LinearLayout>(Resource.Id.linearLayout3);
                            Utility.SetTypeFacePoppinsLight(context, scheduleAssignViewHolder.Engaged, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, scheduleAssignViewHolder.EngagedCount, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, scheduleAssignViewHolder.Reached, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, scheduleAssignViewHolder.ReachedCount, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, scheduleAssignViewHolder.Potential, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, scheduleAssignViewHolder.PotentialCount, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, scheduleAssignViewHolder.EventMonth, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, scheduleAssignViewHolder.EventDate, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, scheduleAssignViewHolder.Puropose, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, scheduleAssignViewHolder.Venue, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, scheduleAssignViewHolder.Dateinfo, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, scheduleAssignViewHolder.Accept, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, scheduleAssignViewHolder.Decline, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, scheduleAssignViewHolder.Tentative, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, scheduleAssignViewHolder.AcceptCount, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, scheduleAssignViewHolder.DeclineCount, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, scheduleAssignViewHolder.TentativeCount, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, scheduleAssignViewHolder.Remainstime, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, scheduleAssignViewHolder.AuthorName, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, scheduleAssignViewHolder.BlogPostDate, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, row.FindViewById<TextView>(Resource.Id.SPointss), TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, scheduleAssignViewHolder.Comments, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, scheduleAssignViewHolder.Likes, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, row.FindViewById<TextView>(Resource.Id.shareTextView), TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, row.FindViewById<TextView>(Resource.Id.likesTextView), TypefaceStyle.Normal);
                            // The calendar wall icon is fixed for this card kind and set once at
                            // inflation.
                            ImageView imageView = row.FindViewById<ImageView>(Resource.Id.imagewalltype);
                            imageView.SetImageResource(Resource.Drawable.wall_type_calendar);
                            row.Tag = scheduleAssignViewHolder;
                            // All three reply layouts call ScheduleVoteSelectoption with the row
                            // and the bound position, and differ only in the sender passed as obj.
                            // Whether they can be tapped is set per bind through Enabled below.
                            scheduleAssignViewHolder.LinearAcceptance.Click += (object obj, EventArgs sen) =>
                            {
                                ScheduleVoteSelectoption(obj, sen, row, (scheduleAssignViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(scheduleAssignViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            scheduleAssignViewHolder.LinearDecline.Click += (object obj, EventArgs sen) =>
                            {
                                ScheduleVoteSelectoption(obj, sen, row, (scheduleAssignViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(scheduleAssignViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            scheduleAssignViewHolder.LinearTentative.Click += (object obj, EventArgs sen) =>
                            {
                                ScheduleVoteSelectoption(obj, sen, row, (scheduleAssignViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(scheduleAssignViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                        }
                        else
                        {
                            scheduleAssignViewHolder = (ScheduleAssignViewHolder)row.Tag;
                        }
                        if (item.CreatedByPersonId.Equals(new Guid(Utility.GetUserPreference("UserUniqueId"))))
                        {
                            row.FindViewById<LinearLayout>(Resource.Id.linearPostInsights).Visibility = ViewStates.Visible;
                            scheduleAssignViewHolder.PotentialCount.Text = item.PotentialReachCount.ToString();
                            scheduleAssignViewHolder.ReachedCount.Text = item.ActualReachCount.ToString();
                            scheduleAssignViewHolder.EngagedCount.Text = item.ActualEngagedCount.ToString();
                        }
                        else
                            row.FindViewById<LinearLayout>(Resource.Id.linearPostInsights).Visibility = ViewStates.Gone;
                        scheduleAssignViewHolder.ImgDownArrow.Tag = position;
                        // A missing start or end time is replaced by the current time for the
                        // range and remaining-time texts. The day and month texts show a blank
                        // instead.
                        DateTime da = (item.FromDateTime == null) ? DateTime.Now : item.FromDateTime.GetValueOrDefault();
                        DateTime di = (item.ToDateTime == null) ? DateTime.Now : item.ToDateTime.GetValueOrDefault();
                        // Options come from the same static HomeFragment.OptionsList the survey
                        // and game cards use.
                        var scheduleOptionsList = HomeFragment.OptionsList;
                        List<OptionModel> scheduleOptions = new List<OptionModel>();
                        // When that shared list is null or empty, neither the reply labels nor the
                        // answered state are updated on this bind, so a recycled row keeps its
                        // previous values.
                        if (scheduleOptionsList != null && scheduleOptionsList.Count > 0)
                        {
                            // Options are matched to the event by ActivityId.
                            scheduleOptions = scheduleOptionsList.Where(m => m.ActivityId.Equals(item.Id)).ToList();
                            if (scheduleOptions != null && scheduleOptions.Count > 0)
                            {
                                // Options are read in list order as accept, tentative and decline,
                                // so at least three are expected for an event that has any
                                // options.
                                scheduleAssignViewHolder.Accept.Text = scheduleOptions[0].Name;
                                scheduleAssignViewHolder.Tentative.Text = scheduleOptions[1].Name;
                                scheduleAssignViewHolder.Decline.Text = scheduleOptions[2].Name;
                            }

                            // This runs even when no option matched the event. Where on an empty
                            // list gives an empty result, which leads to the unanswered branch.
                            // Example: options accept, tentative and decline with F5 "Voted" on
                            // tentative give one match, and the answered text uses tentative's F8.
                            var isanswered = scheduleOptions.Where(m => (!string.IsNullOrEmpty(m.F5) && (m.F5.ToLower() == "voted"))).ToList();
                            if (scheduleOptions != null && isanswered != null && isanswered.Count > 0)
                            {
                                scheduleAssignViewHolder.AnsweredByMe.Visibility = ViewStates.Visible;
                                scheduleAssignViewHolder.AnsweredByMe.Text = "You answered this on " + isanswered.FirstOrDefault().F8;
                                // The vote handlers are attached once at inflation, so an
                                // answered event disables the options instead of detaching them.
                                scheduleAssignViewHolder.LinearAcceptance.Enabled = false;
                                scheduleAssignViewHolder.LinearDecline.Enabled = false;
                                scheduleAssignViewHolder.LinearTentative.Enabled = false;
                            }
                            else
                            {
                                // While unanswered, the option row is shown only for anonymous
                                // items.
                                scheduleAssignViewHolder.LinearOptionView.Visibility = (item.IsAnonymous) ? ViewStates.Visible : ViewStates.Gone;
                                scheduleAssignViewHolder.AnsweredByMe.Visibility = ViewStates.Gone;
                                scheduleAssignViewHolder.LinearAcceptance.Enabled = true;
                                scheduleAssignViewHolder.LinearDecline.Enabled = true;
                                scheduleAssignViewHolder.LinearTentative.Enabled = true;
                            }

                        }
                        // The day is written as two digits and the month as its abbreviated name
                        // in upper case. For example, 5 March gives "05" and "MAR". The month name
                        // follows the current culture.
                        scheduleAssignViewHolder.EventDate.Text = (item.FromDateTime == null) ? " " : string.Format("{0:dd}", da);
                        scheduleAssignViewHolder.EventMonth.Text = (item.FromDateTime == null) ? " " : string.Format("{0:MMM}", da).ToUpperInvariant();
                        // The range and remaining-time texts come from Utility helpers given the
                        // start and end values. With both times missing, both values are the
                        // current time.
                        scheduleAssignViewHolder.Dateinfo.Text = Utility.PassFromDateToDate(da, di);
                        scheduleAssignViewHolder.Remainstime.Text = Utility.DifferenceFromDateToDate(da, di);
                        scheduleAssignViewHolder.AuthorName.Tag = item.CreatedByPersonId.ToString();
                        // The venue text is taken from the item's Remarks field.
                        scheduleAssignViewHolder.Venue.Text = item.Remarks;
                        // The creator name is written as stored, with no default name applied.
                        scheduleAssignViewHolder.AuthorName.Text = item.CreatedByPersonName;
                        // The event's purpose text is the item's RelevantDataTitle.
                        scheduleAssignViewHolder.Puropose.Text = item.RelevantDataTitle;
                        // The category line is "Calendar / " followed by the relative creation
                        // time.
                        scheduleAssignViewHolder.BlogPostDate.Text = "Calendar / " + Utility.GetTimeString(item.CreatedDateTime);
                        ApplyFavouriteAndLikesColor(row, item);
                        return row;
                    case 5:
                        // Birthday card. It attaches no like, share or favourite handlers, and
                        // only its image reacts to taps.
                        BornViewHolder bornViewHolder = null;
                        if (row == null)
                        {
                            bornViewHolder = new BornViewHolder();
                            row = ((Activity)context).LayoutInflater.Inflate(Resource.Layout.blogCardForBornDate, parent, false);
                            bornViewHolder.ImgDownArrow = row.FindViewById<ImageView>(Resource.Id.ImgDownArrow);
                            // The title view has the id notProvidedateofbirth, and it always
                            // receives a "Born on" text on bind.
                            bornViewHolder.BornTitle = row.FindViewById<TextView>(Resource.Id.notProvidedateofbirth);
                            bornViewHolder.ImageItem = row.FindViewById<ImageView>(Resource.Id.imgBlogItem);
                            bornViewHolder.ImageItem.Click += (a, c) =>
                            {
                                // The image moves the pager to page 4 with animation and vibrates
                                // first. Nothing happens when no pager is set.
                                if(pager!=null)
                                {
                                    Utility.VibrateMe(context);
                                    pager.SetCurrentItem(4,true);
                                }
                            };
                           // The "born" tag marks this image for code that inspects view tags.
                           bornViewHolder.ImageItem.Tag = "born";
                            // The bold typeface for the title is applied only once, at inflation.
                            Utility.SetTypeFaceRobotoLight(context, bornViewHolder.BornTitle, string.Empty, TypefaceStyle.Bold);
                            bornViewHolder.ImgDownArrow.SetColorFilter(Color.Argb(255, 153, 153, 153));

                            row.Tag = bornViewHolder;
                        }
                        else
                        {
                            bornViewHolder = (BornViewHolder)row.Tag;
                        }
                        bornViewHolder.ImgDownArrow.Tag = position;
                        if (!string.IsNullOrEmpty(item.ImageURL))
                        {
                            // The item's own image comes first. The profile image path below is
                            // used only when ImageURL is empty.
                            context.BeginDownloadingImage(bornViewHolder.ImageItem, LibraryConstants.IMAGECDNPATH + item.ImageURL, context);
                        }
                        else {
                            // Without an ImageURL, the large profile image path is built from the
                            // current user's id.
                            var url = LibraryConstants.IMAGECDNPATH + "Assets/User/" + Utility.GetUserPreference("UserUniqueId") + "_BigImage.jpg";
                            context.BeginDownloadingImage(bornViewHolder.ImageItem, url, context);
                        }
                        // bdate is the stored birth date text, or an empty string when no
                        // preference value exists. That choice picks between the two texts on the
                        // next line.
                        var bdate = !string.IsNullOrEmpty(Utility.GetUserPreference("UserDOB")) ? Utility.GetUserPreference("UserDOB") : string.Empty;
                        // Convert.ToDateTime parses the stored birth date with the current
                        // culture, and "D" writes the long date pattern. With no stored date,
                        // today's date is shown.
                        bornViewHolder.BornTitle.Text = !string.IsNullOrEmpty(bdate) ? "Born on " + Convert.ToDateTime(bdate).ToString("D") : "Born on " + DateTime.Now.ToString("D");
                        return row;
                    case 9:
                        // Video announcement card. It shares AnnouncementViewHolder and the
                        // HomeAnnShortCardView layout with case 6. As its own view type, its rows
                        // are recycled only among type 9 positions, so the holder found in Tag was
                        // filled by this case.
                        AnnouncementViewHolder videoViewHolder = null;
                        if (row == null)
                        {
                            videoViewHolder = new AnnouncementViewHolder();
                            row = ((Activity)context).LayoutInflater.Inflate(Resource.Layout.HomeAnnShortCardView, parent, false);
                            videoViewHolder.AnnouncementReached = row.FindViewById<TextView>(Resource.Id.announcementReached);
                            videoViewHolder.AnnouncementReachedCount = row.FindViewById<TextView>(Resource.Id.announcementReachedCount);
                            videoViewHolder.AnnouncementPotential = row.FindViewById<TextView>(Resource.Id.announcementPotential);
                            videoViewHolder.AnnouncementPotentialCount = row.FindViewById<TextView>(Resource.Id.announcementPotentialCount);
                            videoViewHolder.AnnouncementEngaged = row.FindViewById<TextView>(Resource.Id.announcementEngaged);
                            videoViewHolder.AnnouncementEngagedCount = row.FindViewById<TextView>(Resource.Id.announcementEngagedCount);
                            videoViewHolder.AnnouncementInfo = row.FindViewById<TextView>(Resource.Id.labelAnnouncementInfo);
                            videoViewHolder.AnnouncedDate = row.FindViewById<TextView>(Resource.Id.labelAnnouncedDate);
                            //Personal details
                            videoViewHolder.AuthotImageItem = row.FindViewById<ImageView>(Resource.Id.SlikrAdapterImage);
                            videoViewHolder.AuthorName = row.FindViewById<TextView>(Resource.Id.authorname);
                            videoViewHolder.CategoryName = row.FindViewById<TextView>(Resource.Id.blogpostdate);
                            videoViewHolder.ImgDownArrow = row.FindViewById<ImageView>(Resource.Id.ImgDownArrow);
                            //Images
                            videoViewHolder.ImageItem = row.FindViewById<ImageView>(Resource.Id.imgAnnouncement);
                            videoViewHolder.VideoPlayIcon = row.FindViewById<ImageView>(Resource.Id.videoPlayIcon);
                            videoViewHolder.VideoAnnouncement = row.FindViewById<ImageView>(Resource.Id.videoAnnouncement);
                            // ParseColor with "#000000" gives opaque black for the arrow tint.
                            videoViewHolder.ImgDownArrow.SetColorFilter(Color.ParseColor("#000000"));
                            videoViewHolder.RelativeimageProgressBarBG = row.FindViewById<RelativeLayout>(Resource.Id.rlprogressBarBG);
                            videoViewHolder.ImaWallType = row.FindViewById<ImageView>(Resource.Id.imagewalltype);
                            // The announcement wall icon is fixed and set once at inflation.
                            videoViewHolder.ImaWallType.SetImageResource(Resource.Drawable.wall_type_announcement);
                            videoViewHolder.AuthorName.Click += (object obj, EventArgs sen) =>
                            {
                                OpenAuthorsDetailsCard_Click(obj, sen, (videoViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(videoViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            videoViewHolder.AuthotImageItem.Click += (object obj, EventArgs sen) =>
                            {
                                OpenAuthorsDetailsCard_Click(obj, sen, (videoViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(videoViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            videoViewHolder.SPoints = row.FindViewById<TextView>(Resource.Id.SPointss);
                            row.FindViewById<LinearLayout>(Resource.Id.contextMenu).Click += (object obj, EventArgs sen) =>
                            {
                                ShareContentInfo(obj, sen, context, (videoViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(videoViewHolder.ImgDownArrow.Tag.ToString()),"AnnouncementPublished");
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.favLinearlayout).Click += (object obj, EventArgs sen) =>
                            {
                                AddToFav(obj, sen, context, (videoViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(videoViewHolder.ImgDownArrow.Tag.ToString()), row);
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.SpointsLinearLayout).Click += (object obj, EventArgs sen) =>
                            {
                                OpenRewardsInfo_Click(obj, sen, context, position, "assignment"); 
                            };
                            videoViewHolder.ImgDownArrow.Click += (object obj, EventArgs sen) =>
                            {
                                OpenContextMenuDialog_Click(obj, sen, context, position);
                            };
                            videoViewHolder.Comments = row.FindViewById<TextView>(Resource.Id.commentsTextView);
                            videoViewHolder.Share = row.FindViewById<TextView>(Resource.Id.shareTextView);
                            videoViewHolder.Likes = row.FindViewById<TextView>(Resource.Id.likesTextView);
                            videoViewHolder.LikeImageView = row.FindViewById<ImageView>(Resource.Id.likecontextDaialogues);
                            videoViewHolder.LinearBlogView = row.FindViewById<LinearLayout>(Resource.Id.linearBlogView);
                            videoViewHolder.Comments.Click += (object obj, EventArgs sen) =>
                            {
                                ShowComments(obj, sen, (videoViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(videoViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.likesLinearLayout).Click += (object obj, EventArgs sen) =>
                            {
                                LikeorUnlikeWallItem(obj, sen, (videoViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(videoViewHolder.ImgDownArrow.Tag.ToString()), row);
                            };
                            // Tapping the body layout starts the video through
                            // PlayVideoAnnouncement_Click, with the bound position and the row.
                            videoViewHolder.LinearBlogView.Click += (object obj, EventArgs sen) =>
                            {
                                PlayVideoAnnouncement_Click(obj, sen, (videoViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(videoViewHolder.ImgDownArrow.Tag.ToString()), row);
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.likesLinearLayout).LongClick += (object obj, Android.Views.View.LongClickEventArgs sen) =>
                            {
                                ShowAllLikedUser(obj, sen, (videoViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(videoViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.announcementEngagedLL).Click += (object obj, EventArgs sen) =>
                            {
                                PeopleEngaged(obj, sen, Analytic2ActionType.Engaged.ToString(), (videoViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(videoViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.announcementRechedLL).Click += (object obj, EventArgs sen) =>
                            {
                                PeopleEngaged(obj, sen, Analytic2ActionType.Reached.ToString(), (videoViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(videoViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.announcementPotentialLL).Click += (object obj, EventArgs sen) =>
                            {
                                PeopleEngaged(obj, sen, "POTENTIAL", (videoViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(videoViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            Utility.SetTypeFacePoppinsLight(context, videoViewHolder.AnnouncementReached, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, videoViewHolder.AnnouncementReachedCount, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, videoViewHolder.AnnouncementPotential, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, videoViewHolder.AnnouncementPotentialCount, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, videoViewHolder.AnnouncementEngaged, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, videoViewHolder.AnnouncementEngagedCount, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, videoViewHolder.AnnouncementInfo, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, videoViewHolder.AuthorName, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, videoViewHolder.CategoryName, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, row.FindViewById<TextView>(Resource.Id.SPointss), TypefaceStyle.Normal);
                            Utility.SetTypeFaceRobotoLight(context, videoViewHolder.Comments, "", TypefaceStyle.Normal);
                            Utility.SetTypeFaceRobotoLight(context, videoViewHolder.Likes, "", TypefaceStyle.Normal);
                            Utility.SetTypeFaceRobotoLight(context, row.FindViewById<TextView>(Resource.Id.shareTextView), "", TypefaceStyle.Normal);
                            Utility.SetTypeFaceRobotoLight(context, row.FindViewById<TextView>(Resource.Id.commentsTextView), "", TypefaceStyle.Normal);
                            Utility.SetTypeFaceRobotoLight(context, row.FindViewById<TextView>(Resource.Id.likesTextView), "", TypefaceStyle.Normal);
                            row.Tag = videoViewHolder;
                        }
                        else
                        {
                            videoViewHolder = (AnnouncementViewHolder)row.Tag;
                        }
                        // Unlike case 6, this case writes no insight counts and does not compare
                        // the creator with the current user.
                        ApplyFavouriteAndLikesColor(row, item);
                        videoViewHolder.ImgDownArrow.Tag = position;
                        videoViewHolder.AuthorName.Tag = item.CreatedByPersonId.ToString();
                        // Every bind sets the video presentation: the play icon and thumbnail are
                        // visible, and the static image and progress background are hidden,
                        // whatever the item's Type.
                        videoViewHolder.VideoPlayIcon.Visibility = ViewStates.Visible;
                        videoViewHolder.ImageItem.Visibility = ViewStates.Gone;
                        videoViewHolder.VideoAnnouncement.Visibility = ViewStates.Visible;
                        videoViewHolder.RelativeimageProgressBarBG.Visibility = ViewStates.Gone;
                        if (!string.IsNullOrEmpty(item.ImageURL))
                        {
                            // The thumbnail is downloaded into VideoAnnouncement from ImageURL.
                            // With no ImageURL the view keeps its previous picture.
                            context.BeginDownloadingImage(videoViewHolder.VideoAnnouncement, LibraryConstants.IMAGECDNPATH + item.ImageURL, context);
                        }
                        // The category line shows the raw ActionType text, a slash and the
                        // relative time. AnnouncedDate then shows that relative time on its own.
                        videoViewHolder.CategoryName.Text = item.ActionType + " / " + Utility.GetTimeString(item.CreatedDateTime);
                        videoViewHolder.AnnouncementInfo.Text = item.RelevantDataTitle;
                        videoViewHolder.AnnouncedDate.Text = Utility.GetTimeString(item.CreatedDateTime);
                        // This case leaves the switch with break. The row is returned by the final
                        // return below.
                        break;
                    case 6:
                        // Text, audio or video announcement card. Which media views it shows
                        // depends on item.Type and ActionType, decided per bind below.
                        AnnouncementViewHolder announcementViewHolder = null;
                        if (row == null)
                        {
                            announcementViewHolder = new AnnouncementViewHolder();
                            row = ((Activity)context).LayoutInflater.Inflate(Resource.Layout.HomeAnnShortCardView, parent, false);
                            announcementViewHolder.AnnouncementReached = row.FindViewById<TextView>(Resource.Id.announcementReached);
                            announcementViewHolder.AnnouncementReachedCount = row.FindViewById<TextView>(Resource.Id.announcementReachedCount);
                            announcementViewHolder.AnnouncementPotential = row.FindViewById<TextView>(Resource.Id.announcementPotential);
                            announcementViewHolder.AnnouncementPotentialCount = row.FindViewById<TextView>(Resource.Id.announcementPotentialCount);
                            announcementViewHolder.AnnouncementEngaged = row.FindViewById<TextView>(Resource.Id.announcementEngaged);
                            announcementViewHolder.AnnouncementEngagedCount = row.FindViewById<TextView>(Resource.Id.announcementEngagedCount);
                            announcementViewHolder.AnnouncementInfo = row.FindViewById<TextView>(Resource.Id.labelAnnouncementInfo);
                            announcementViewHolder.AnnouncedDate = row.FindViewById<TextView>(Resource.Id.labelAnnouncedDate);
                            //Personal details
                            announcementViewHolder.AuthotImageItem = row.FindViewById<ImageView>(Resource.Id.SlikrAdapterImage);
                            announcementViewHolder.AuthorName = row.FindViewById<TextView>(Resource.Id.authorname);
                            announcementViewHolder.CategoryName = row.FindViewById<TextView>(Resource.Id.blogpostdate);
                            announcementViewHolder.ImgDownArrow = row.FindViewById<ImageView>(Resource.Id.ImgDownArrow);
                            //Images
                            announcementViewHolder.ImageItem = row.FindViewById<ImageView>(Resource.Id.imgAnnouncement);
                            // AudioImagePayl and VideoPlayIcon are bound to the same videoPlayIcon
                            // view: the audio branch shows it as the play button.
                            announcementViewHolder.AudioImagePayl = row.FindViewById<ImageView>(Resource.Id.videoPlayIcon);
                            announcementViewHolder.VideoPlayIcon = row.FindViewById<ImageView>(Resource.Id.videoPlayIcon);
                            announcementViewHolder.VideoAnnouncement = row.FindViewById<ImageView>(Resource.Id.videoAnnouncement);
                            announcementViewHolder.ImgDownArrow.SetColorFilter(Color.ParseColor("#000000"));
                            // AudioDuration is cached here and hidden in the audio branch on every
                            // bind.
                            announcementViewHolder.AudioDuration = row.FindViewById<TextView>(Resource.Id.audiodurationTextView);
                            announcementViewHolder.RelativeimageProgressBarBG = row.FindViewById<RelativeLayout>(Resource.Id.rlprogressBarBG);
                            announcementViewHolder.ImaWallType = row.FindViewById<ImageView>(Resource.Id.imagewalltype);
                            announcementViewHolder.ImaWallType.SetImageResource(Resource.Drawable.wall_type_announcement);
                            announcementViewHolder.AuthorName.Click += (object obj, EventArgs sen) =>
                            {
                                OpenAuthorsDetailsCard_Click(obj, sen, (announcementViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(announcementViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            announcementViewHolder.AuthotImageItem.Click += (object obj, EventArgs sen) =>
                            {
                                OpenAuthorsDetailsCard_Click(obj, sen, (announcementViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(announcementViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            // The PDF handler is attached once here and reads the bound position;
                            // it acts only when that announcement has a title.
                            announcementViewHolder.AnnouncementInfo.Click += (object obj, EventArgs sen) =>
                            {
                                int pdfPosition = (announcementViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(announcementViewHolder.ImgDownArrow.Tag.ToString());
                                // AdapterWallsList is indexed again at click time. The title
                                // checked is therefore that of the item now bound, not the one
                                // seen at inflation.
                                if (!string.IsNullOrEmpty(AdapterWallsList[pdfPosition].RelevantDataTitle))
                                    OpenPdf(obj, sen, pdfPosition);
                            };
                            announcementViewHolder.SPoints = row.FindViewById<TextView>(Resource.Id.SPointss);
                            row.FindViewById<LinearLayout>(Resource.Id.contextMenu).Click += (object obj, EventArgs sen) =>
                            {
                                ShareContentInfo(obj, sen, context, (announcementViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(announcementViewHolder.ImgDownArrow.Tag.ToString()),"AnnouncementPublished");
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.favLinearlayout).Click += (object obj, EventArgs sen) =>
                            {
                                AddToFav(obj, sen, context, (announcementViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(announcementViewHolder.ImgDownArrow.Tag.ToString()), row);
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.SpointsLinearLayout).Click += (object obj, EventArgs sen) =>
                            {
                                OpenRewardsInfo_Click(obj, sen, context, position, "assignment"); 
                            };
                            // AudiloAnnouncemetBlock is the IsAudioAnnouncement layout. Only the
                            // audio branch shows it, and the other branches hide it.
                            announcementViewHolder.AudiloAnnouncemetBlock = row.FindViewById<LinearLayout>(Resource.Id.IsAudioAnnouncement);
                            announcementViewHolder.ImgDownArrow.Click += (object obj, EventArgs sen) =>
                            {
                                OpenContextMenuDialog_Click(obj, sen, context, position);
                            };
                            announcementViewHolder.Comments = row.FindViewById<TextView>(Resource.Id.commentsTextView);
                            announcementViewHolder.Share = row.FindViewById<TextView>(Resource.Id.shareTextView);
                            announcementViewHolder.Likes = row.FindViewById<TextView>(Resource.Id.likesTextView);
                            announcementViewHolder.LikeImageView = row.FindViewById<ImageView>(Resource.Id.likecontextDaialogues);
                            announcementViewHolder.LinearBlogView = row.FindViewById<LinearLayout>(Resource.Id.linearBlogView);
                            announcementViewHolder.Comments.Click += (object obj, EventArgs sen) =>
                            {
                                ShowComments(obj, sen, (announcementViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(announcementViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.likesLinearLayout).Click += (object obj, EventArgs sen) =>
                            {
                                LikeorUnlikeWallItem(obj, sen, (announcementViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(announcementViewHolder.ImgDownArrow.Tag.ToString()), row);
                            };
                            // AudioImagePayl is the same view as VideoPlayIcon. A tap on that icon
                            // always goes to PlayRecordedViceMessage_Click, whatever Type the
                            // bound item has.
                            announcementViewHolder.AudioImagePayl.Click += (object obj, EventArgs sen) =>
                            {
                                PlayRecordedViceMessage_Click(obj, sen, (announcementViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(announcementViewHolder.ImgDownArrow.Tag.ToString()), row);
                            };
                            // Tapping the body layout goes to PlayVideoAnnouncement_Click, as in
                            // the video card.
                            announcementViewHolder.LinearBlogView.Click += (object obj, EventArgs sen) =>
                            {
                                PlayVideoAnnouncement_Click(obj, sen, (announcementViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(announcementViewHolder.ImgDownArrow.Tag.ToString()), row);
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.likesLinearLayout).LongClick += (object obj, Android.Views.View.LongClickEventArgs sen) =>
                            {
                                ShowAllLikedUser(obj, sen, (announcementViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(announcementViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.announcementEngagedLL).Click += (object obj, EventArgs sen) =>
                            {
                                PeopleEngaged(obj, sen, Analytic2ActionType.Engaged.ToString(), (announcementViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(announcementViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.announcementRechedLL).Click += (object obj, EventArgs sen) =>
                            {
                                PeopleEngaged(obj, sen, Analytic2ActionType.Reached.ToString(), (announcementViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(announcementViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.announcementPotentialLL).Click += (object obj, EventArgs sen) =>
                            {
                                PeopleEngaged(obj, sen, "POTENTIAL", (announcementViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(announcementViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            Utility.SetTypeFacePoppinsLight(context, announcementViewHolder.AnnouncementReached, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, announcementViewHolder.AnnouncementReachedCount, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, announcementViewHolder.AnnouncementPotential, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, announcementViewHolder.AnnouncementPotentialCount, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, announcementViewHolder.AnnouncementEngaged, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, announcementViewHolder.AnnouncementEngagedCount, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, announcementViewHolder.AnnouncementInfo, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, announcementViewHolder.AuthorName, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, announcementViewHolder.CategoryName, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, row.FindViewById<TextView>(Resource.Id.SPointss), TypefaceStyle.Normal);
                            Utility.SetTypeFaceRobotoLight(context, announcementViewHolder.Comments, "", TypefaceStyle.Normal);
                            Utility.SetTypeFaceRobotoLight(context, announcementViewHolder.Likes, "", TypefaceStyle.Normal);
                            Utility.SetTypeFaceRobotoLight(context, row.FindViewById<TextView>(Resource.Id.shareTextView), "", TypefaceStyle.Normal);
                            Utility.SetTypeFaceRobotoLight(context, row.FindViewById<TextView>(Resource.Id.commentsTextView), "", TypefaceStyle.Normal);
                            Utility.SetTypeFaceRobotoLight(context, row.FindViewById<TextView>(Resource.Id.likesTextView), "", TypefaceStyle.Normal);
                            row.Tag = announcementViewHolder;
                        }
                        else
                        {
                             announcementViewHolder = (AnnouncementViewHolder)row.Tag;
                        }
                        // For the creator, this card shows its counters inside LinearPostStatus
                        // rather than linearPostInsights. Other users see that layout hidden.
                        if (item.CreatedByPersonId.Equals(new Guid(Utility.GetUserPreference("UserUniqueId"))))
                        {
                            row.FindViewById<LinearLayout>(Resource.Id.LinearPostStatus).Visibility = ViewStates.Visible;
                            announcementViewHolder.AnnouncementPotentialCount.Text = item.PotentialReachCount.ToString();
                            announcementViewHolder.AnnouncementReachedCount.Text = item.ActualReachCount.ToString();
                            announcementViewHolder.AnnouncementEngagedCount.Text = item.ActualEngagedCount.ToString();
                        }
                        else
                            row.FindViewById<LinearLayout>(Resource.Id.LinearPostStatus).Visibility = ViewStates.Gone;
                        ApplyFavouriteAndLikesColor(row, item);
                        announcementViewHolder.ImgDownArrow.Tag = position;
                        announcementViewHolder.AuthorName.Tag = item.CreatedByPersonId.ToString();
                        // The check looks at the announcement text, and on each bind the typeface
                        // of AnnouncementInfo follows the result.
                        if (Utility.CheckIsTeluguOrEnglishText(item.RelevantDataTitle))
                        {
                            Utility.SetTypeFacePoppinsLight(context, announcementViewHolder.AnnouncementInfo, TypefaceStyle.Normal);
                        }
                        else
                        {
                            Utility.SetTypeFaceMalana(context, announcementViewHolder.AnnouncementInfo, TypefaceStyle.Normal);
                        }
                        // These branches run in order and the last matching one wins. Audio shows
                        // the audio block, and video shows the video thumbnail. The text check
                        // below runs afterwards and hides all media whenever Type is empty or
                        // "text", even when ActionType is Video.
                        if(!string.IsNullOrEmpty(item.Type) && item.Type.ToLower().Equals("audio")){
                            // In the audio branch the duration text is hidden and the shared play
                            // icon is shown. The static image and video thumbnail are hidden.
                            announcementViewHolder.AudioDuration.Visibility = ViewStates.Gone;
                            announcementViewHolder.AudioImagePayl.Visibility = ViewStates.Visible;
                            announcementViewHolder.AudiloAnnouncemetBlock.Visibility = ViewStates.Visible;
                            announcementViewHolder.ImageItem.Visibility = ViewStates.Gone;
                            announcementViewHolder.VideoAnnouncement.Visibility = ViewStates.Gone;
                            // An empty F3 means the audio has not been fetched yet. The row shows
                            // the waiting icon and starts DownloadFile for this position and row.
                            // Otherwise the play icon is shown and the progress background is
                            // hidden.
                            if(string.IsNullOrEmpty(item.F3)){
                                announcementViewHolder.AudioImagePayl.SetImageResource(Resource.Drawable.audio_icon_now);
                                // DownloadFile receives the CDN prefix plus item.URL, not
                                // ImageURL, together with the position and the row.
                                DownloadFile(LibraryConstants.IMAGECDNPATH + item.URL, position, row);
                            }
                            else{
                                // With F3 set, the play image replaces the waiting icon and the
                                // progress background is hidden.
                                announcementViewHolder.AudioImagePayl.SetImageResource(Resource.Drawable.media_play);
                                announcementViewHolder.RelativeimageProgressBarBG.Visibility = ViewStates.Gone;
                                
                            }
                        }
                        else if (!string.IsNullOrEmpty(item.Type) && item.Type.ToLower().Equals("video") || item.ActionType.Equals(ActivityType.Video.ToString()))
                        {
                            announcementViewHolder.VideoPlayIcon.Visibility = ViewStates.Visible;
                            announcementViewHolder.AudioImagePayl.Visibility = ViewStates.Gone;
                            announcementViewHolder.AudiloAnnouncemetBlock.Visibility = ViewStates.Gone;
                            announcementViewHolder.ImageItem.Visibility = ViewStates.Gone;
                            announcementViewHolder.VideoAnnouncement.Visibility = ViewStates.Visible;
                            announcementViewHolder.RelativeimageProgressBarBG.Visibility = ViewStates.Gone;
                        }
                        // This runs after the audio and video branches. For an empty Type it
                        // overrides a video choice made through ActionType alone.
                        if (string.IsNullOrEmpty(item.Type) || (!string.IsNullOrEmpty(item.Type) && item.Type.ToLower().Equals("text"))) {
                           announcementViewHolder.ImageItem.Visibility = ViewStates.Gone;
                            announcementViewHolder.VideoAnnouncement.Visibility = ViewStates.Gone;
                            announcementViewHolder.AudiloAnnouncemetBlock.Visibility = ViewStates.Gone;
                            announcementViewHolder.VideoPlayIcon.Visibility = ViewStates.Gone;
                            announcementViewHolder.AudioImagePayl.Visibility = ViewStates.Gone;
                            announcementViewHolder.RelativeimageProgressBarBG.Visibility = ViewStates.Gone;
                        }
                        // The thumbnail download runs whichever branch was taken. A text item with
                        // an ImageURL still loads it into the hidden VideoAnnouncement view.
                        if (!string.IsNullOrEmpty(item.ImageURL))
                        {
                            context.BeginDownloadingImage(announcementViewHolder.VideoAnnouncement, LibraryConstants.IMAGECDNPATH + item.ImageURL, context);
                        }
                        // These are the same category and date texts as the video card: raw
                        // ActionType, a slash, and the relative time.
                        announcementViewHolder.CategoryName.Text = item.ActionType + " / " + Utility.GetTimeString(item.CreatedDateTime);
                        announcementViewHolder.AnnouncementInfo.Text = item.RelevantDataTitle;
                        announcementViewHolder.AnnouncedDate.Text = Utility.GetTimeString(item.CreatedDateTime);
                        break;
                    case 7:
                        // Knowledge game card. It uses the survey approach: a question list and a
                        // results list, the shared LetMeVote_Click handler, and the same answered
                        // test on F5.
                        KnowledgeGameViewHolder knowledgeGameViewHolder = null;
                        if (row == null)
                        {
                            knowledgeGameViewHolder = new KnowledgeGameViewHolder();
                            row = ((Activity)context).LayoutInflater.Inflate(Resource.Layout.KnowdledgeGameHomeCard, parent, false);
                            // The blogImage view is cached as ImageItem and hidden on every bind
                            // at the end of this case.
                            knowledgeGameViewHolder.ImageItem = row.FindViewById<ImageView>(Resource.Id.blogImage);
                            knowledgeGameViewHolder.AuthotImageItem = row.FindViewById<ImageView>(Resource.Id.SlikrAdapterImage);
                            knowledgeGameViewHolder.AuthorName = row.FindViewById<TextView>(Resource.Id.authorname);
                            knowledgeGameViewHolder.AwardType = row.FindViewById<TextView>(Resource.Id.blogpostdate);
                            knowledgeGameViewHolder.Title = row.FindViewById<TextView>(Resource.Id.blogTitle);
                            knowledgeGameViewHolder.ImgDownArrow = row.FindViewById<ImageView>(Resource.Id.ImgDownArrow);
                            knowledgeGameViewHolder.ImgDownArrow.SetColorFilter(Color.Argb(255, 153, 153, 153));
                            knowledgeGameViewHolder.SPoints = row.FindViewById<TextView>(Resource.Id.SPointss);
                            knowledgeGameViewHolder.Comments = row.FindViewById<TextView>(Resource.Id.commentsTextView);
                            knowledgeGameViewHolder.Share = row.FindViewById<TextView>(Resource.Id.shareTextView);
                            knowledgeGameViewHolder.Likes = row.FindViewById<TextView>(Resource.Id.likesTextView);
                            knowledgeGameViewHolder.LikeImageView = row.FindViewById<ImageView>(Resource.Id.likecontextDaialogues);
                            knowledgeGameViewHolder.IsAudioAnnouncement = row.FindViewById<LinearLayout>(Resource.Id.IsAudioAnnouncement);
                            knowledgeGameViewHolder.AnseredByMe = row.FindViewById<TextView>(Resource.Id.AnsweredOn);
                            knowledgeGameViewHolder.GameReached = row.FindViewById<TextView>(Resource.Id.knowledgeGameReached);
                            knowledgeGameViewHolder.GameReachedCount = row.FindViewById<TextView>(Resource.Id.knowledgeGameReachedCount);
                            knowledgeGameViewHolder.GamePotential = row.FindViewById<TextView>(Resource.Id.knowledgeGamePotential);
                            knowledgeGameViewHolder.GamePotentialCount = row.FindViewById<TextView>(Resource.Id.knowledgeGamePotentialCount);
                            knowledgeGameViewHolder.GameEngaged = row.FindViewById<TextView>(Resource.Id.knowledgeGameEngaged);
                            knowledgeGameViewHolder.GameEngagedCount = row.FindViewById<TextView>(Resource.Id.knowledgeGameEngagedCount);
                            knowledgeGameViewHolder.QuestionAndAnswerListView = row.FindViewById<ListView>(Resource.Id.QuestionAndAnswerListView);
                            knowledgeGameViewHolder.ReportListView = row.FindViewById<ListView>(Resource.Id.ReportListView);
                            knowledgeGameViewHolder.ImaWallType = row.FindViewById<ImageView>(Resource.Id.imagewalltype);
                            // BtnAnswerGame does for the game what BtnCastMyVote does for the
                            // survey. Its visibility is switched per bind between the answered and
                            // unanswered states.
                            knowledgeGameViewHolder.BtnAnsweredGame = row.FindViewById<Button>(Resource.Id.BtnAnswerGame);
                            knowledgeGameViewHolder.ImgDownArrow.Click += (object obj, EventArgs sen) =>
                            {
                                OpenContextMenuDialog_Click(obj, sen, context, position);
                            };
                            knowledgeGameViewHolder.AuthorName.Click += (object obj, EventArgs sen) =>
                            {
                                OpenAuthorsDetailsCard_Click(obj, sen, (knowledgeGameViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(knowledgeGameViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            knowledgeGameViewHolder.AuthotImageItem.Click += (object obj, EventArgs sen) =>
                            {
                                OpenAuthorsDetailsCard_Click(obj, sen, (knowledgeGameViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(knowledgeGameViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            knowledgeGameViewHolder.SPoints = row.FindViewById<TextView>(Resource.Id.SPointss);
                            row.FindViewById<LinearLayout>(Resource.Id.favLinearlayout).Click += (object obj, EventArgs sen) =>
                            {
                                AddToFav(obj, sen, context, (knowledgeGameViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(knowledgeGameViewHolder.ImgDownArrow.Tag.ToString()), row);
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.contextMenu).Tag = (row.FindViewById<LinearLayout>(Resource.Id.contextMenu).Tag == null) ? position : (Convert.ToInt32(row.FindViewById<LinearLayout>(Resource.Id.contextMenu).Tag.ToString()));
                            row.FindViewById<LinearLayout>(Resource.Id.contextMenu).Click += (object obj, EventArgs sen) =>
                            {
                                // The share label for games is "assignment", the same string the
                                // rewards handler receives.
                                ShareContentInfo(obj, sen, context, (knowledgeGameViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(knowledgeGameViewHolder.ImgDownArrow.Tag.ToString()), "assignment");
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.contextMenu).Tag = (row.FindViewById<LinearLayout>(Resource.Id.contextMenu).Tag == null) ? position : (Convert.ToInt32(row.FindViewById<LinearLayout>(Resource.Id.contextMenu).Tag.ToString()));
                            row.FindViewById<LinearLayout>(Resource.Id.SpointsLinearLayout).Click += (object obj, EventArgs sen) =>
                            {
                                OpenRewardsInfo_Click(obj, sen, context, position, "assignment"); 
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.likesLinearLayout).LongClick += (object obj, Android.Views.View.LongClickEventArgs sen) =>
                            {
                                ShowAllLikedUser(obj, sen, (knowledgeGameViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(knowledgeGameViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            knowledgeGameViewHolder.Comments.Click += (object obj, EventArgs sen) =>
                            {
                                ShowComments(obj, sen, (knowledgeGameViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(knowledgeGameViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.likesLinearLayout).Click += (object obj, EventArgs sen) =>
                            {
                                LikeorUnlikeWallItem(obj, sen, (knowledgeGameViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(knowledgeGameViewHolder.ImgDownArrow.Tag.ToString()), row);
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.gameEngagedLL).Click += (object obj, EventArgs sen) =>
                            {
                                PeopleEngaged(obj, sen, Analytic2ActionType.Engaged.ToString(), (knowledgeGameViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(knowledgeGameViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.gameReachedLL).Click += (object obj, EventArgs sen) =>
                            {
                                PeopleEngaged(obj, sen, Analytic2ActionType.Reached.ToString(), (knowledgeGameViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(knowledgeGameViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            row.FindViewById<LinearLayout>(Resource.Id.gamePotentialLL).Click += (object obj, EventArgs sen) =>
                            {
                                PeopleEngaged(obj, sen, "POTENTIAL", (knowledgeGameViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(knowledgeGameViewHolder.ImgDownArrow.Tag.ToString()));
                            };
                            Utility.SetTypeFacePoppinsLight(context, knowledgeGameViewHolder.AnseredByMe, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, knowledgeGameViewHolder.GameReached, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, knowledgeGameViewHolder.GameReachedCount, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, knowledgeGameViewHolder.GamePotential, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, knowledgeGameViewHolder.GamePotentialCount, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, knowledgeGameViewHolder.GameEngaged, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, knowledgeGameViewHolder.GameEngagedCount, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, knowledgeGameViewHolder.AuthorName, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, knowledgeGameViewHolder.AwardType, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, knowledgeGameViewHolder.BtnAnsweredGame, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, row.FindViewById<TextView>(Resource.Id.SPointss), TypefaceStyle.Normal);
                            Utility.SetTypeFaceRobotoLight(context, knowledgeGameViewHolder.Comments, "", TypefaceStyle.Normal);
                            Utility.SetTypeFaceRobotoLight(context, knowledgeGameViewHolder.Likes, "", TypefaceStyle.Normal);
                            Utility.SetTypeFaceRobotoLight(context, row.FindViewById<TextView>(Resource.Id.shareTextView), "", TypefaceStyle.Normal);
                            Utility.SetTypeFaceRobotoLight(context, row.FindViewById<TextView>(Resource.Id.commentsTextView), "", TypefaceStyle.Normal);
                            Utility.SetTypeFaceRobotoLight(context, row.FindViewById<TextView>(Resource.Id.likesTextView), "", TypefaceStyle.Normal);
                            // The games wall icon is fixed for this card kind and set once at
                            // inflation.
                            knowledgeGameViewHolder.ImaWallType.SetImageResource(Resource.Drawable.gamesicon);
                            // This inner list, built at inflation, is replaced by the rebuild
                            // after the holder lookup on every bind.
                            if (HomeFragment.QuestionsList != null && HomeFragment.QuestionsList.Count > 0 && HomeFragment.OptionsList != null && HomeFragment.OptionsList.Count > 0)
                            {
                                // Unlike the survey's first pass, this inflation-time pass already
                                // filters questions and options by the item's Id.
                                var uiqList = HomeFragment.QuestionsList.Where(m => m.ActivityId == item.Id).ToList();
                                var optionModel = HomeFragment.OptionsList.Where(m => m.ActivityId == item.Id).ToList();
                                List<CustomSurveyModel> sql = new List<CustomSurveyModel>();
                                foreach (Project9Entities.Entities.Question custonSurvey in uiqList)
                                {
                                    var singleItem = new CustomSurveyModel()
                                    {
                                        ItemType = ItemType.ListHeader.ToString(),
                                        Id = item.Id,
                                        QuetionName = custonSurvey.Title,
                                        QuetionId = custonSurvey.Id.ToString(),
                                        AnswerType = custonSurvey.AnswerType,
                                        OptionDataModelList = optionModel.Where(m => m.QuestionId == custonSurvey.Id).ToList(),
                                    };

                                    sql.Add(singleItem);
                                    var tvc = singleItem.OptionDataModelList.Sum(m => m.TotalVotesCount);

                                    foreach (OptionModel custonOption in singleItem.OptionDataModelList)
                                    {
                                        // Option rows built here leave OptionDataModel.F1 as it
                                        // was. The rebuild after the holder lookup sets it on the
                                        // same option objects.
                                        var c1 = new CustomSurveyModel()
                                        {
                                            OptionDataModel = custonOption,
                                            AnswerType = custonSurvey.AnswerType,
                                            OptionId = custonOption.Id,
                                            Id = item.Id,
                                            OptionTitle = custonOption.Name,
                                            ItemType = ItemType.ListItem.ToString(),
                                            TotalVotes = tvc,
                                            OptionDataModelList = optionModel.Where(m => m.QuestionId == custonSurvey.Id).ToList(),
                                            VotersCount = custonOption.TotalVotesCount,
                                            IsSelectedAsAnswer = (!string.IsNullOrEmpty(custonOption.F5) && (custonOption.F5.ToLower() == "voted")) ? custonOption.F5 : string.Empty,
                                            QuetionId = custonSurvey.Id.ToString()
                                        };


                                        sql.Add(c1);
                                    }
                                }
                                if (knowledgeGameViewHolder.SurveyQuestionAndAnswerDataAdapter == null)
                                {
                                    knowledgeGameViewHolder.SurveyQuestionAndAnswerDataAdapter = new SurveyQuestionsAndAnswersDataAdapter(context, sql);
                                    knowledgeGameViewHolder.QuestionAndAnswerListView.Adapter = knowledgeGameViewHolder.SurveyQuestionAndAnswerDataAdapter;
                                }
                                else
                                {
                                    knowledgeGameViewHolder.SurveyQuestionAndAnswerDataAdapter.OptionsListModel = sql;
                                    knowledgeGameViewHolder.SurveyQuestionAndAnswerDataAdapter.NotifyDataSetChanged();
                                }
                            }
                            // As in the survey card, the adapter is read from the holder when the
                            // button is clicked, not when the handler is attached.
                            knowledgeGameViewHolder.BtnAnsweredGame.Click += (object obj, EventArgs sen) =>
                            {
                                LetMeVote_Click(obj, sen, (knowledgeGameViewHolder.ImgDownArrow.Tag) == null ? position : Convert.ToInt32(knowledgeGameViewHolder.ImgDownArrow.Tag.ToString()), row, knowledgeGameViewHolder.SurveyQuestionAndAnswerDataAdapter);
                            };
                            row.Tag = knowledgeGameViewHolder;
                        }
                        else
                        {
                            knowledgeGameViewHolder = (KnowledgeGameViewHolder)row.Tag;
                        }
                        if (item.CreatedByPersonId.Equals(new Guid(Utility.GetUserPreference("UserUniqueId"))))
                        {
                            row.FindViewById<LinearLayout>(Resource.Id.linearPostInsights).Visibility = ViewStates.Visible;
                            knowledgeGameViewHolder.GamePotentialCount.Text = item.PotentialReachCount.ToString();
                            knowledgeGameViewHolder.GameReachedCount.Text = item.ActualReachCount.ToString();
                            knowledgeGameViewHolder.GameEngagedCount.Text = item.ActualEngagedCount.ToString();
                        }
                        else
                            row.FindViewById<LinearLayout>(Resource.Id.linearPostInsights).Visibility = ViewStates.Gone;
                        
                        if (Utility.CheckIsTeluguOrEnglishText(item.RelevantDataTitle))
                        {
                            Utility.SetTypeFaceRobotoLight(context, knowledgeGameViewHolder.Title, "", TypefaceStyle.Normal);
                        }
                        else
                        {
                            Utility.SetTypeFaceMalana(context, knowledgeGameViewHolder.Title, TypefaceStyle.Normal);
                        }

                        ApplyFavouriteAndLikesColor(row, item);
                        knowledgeGameViewHolder.ImgDownArrow.Tag = position;
                        knowledgeGameViewHolder.AuthorName.Tag = item.CreatedByPersonId.ToString();
                        // The lists are rebuilt on every bind when both shared lists have entries.
                        // Otherwise the lists, button and answered text keep the state of the
                        // previous item this row showed.
                        if (HomeFragment.QuestionsList != null && HomeFragment.QuestionsList.Count > 0 && HomeFragment.OptionsList != null && HomeFragment.OptionsList.Count > 0)
                        {
                            var uiqList = HomeFragment.QuestionsList.Where(m => m.ActivityId == item.Id).ToList();
                            var optionModel = HomeFragment.OptionsList.Where(m => m.ActivityId == item.Id).ToList();
                            List<CustomSurveyModel> sql = new List<CustomSurveyModel>();
                            foreach (Project9Entities.Entities.Question custonSurvey in uiqList)
                            {
                                var singleItem = new CustomSurveyModel()
                                {
                                    ItemType = ItemType.ListHeader.ToString(),
                                    QuetionName = custonSurvey.Title,
                                    Id = item.Id,
                                    QuetionId = custonSurvey.Id.ToString(),
                                    AnswerType = custonSurvey.AnswerType,
                                    OptionDataModelList = optionModel.Where(m => m.QuestionId == custonSurvey.Id).ToList(),
                                };

                                sql.Add(singleItem);
                                var tvc = singleItem.OptionDataModelList.Sum(m => m.TotalVotesCount);

                                foreach (OptionModel custonOption in singleItem.OptionDataModelList)
                                {
                                    // Each option row gets a freshly filtered list of the
                                    // question's options rather than the header's list object.
                                    var c1 = new CustomSurveyModel()
                                    {
                                        OptionDataModel = custonOption,
                                        Id = item.Id,
                                        AnswerType = custonSurvey.AnswerType,
                                        OptionId = custonOption.Id,
                                        OptionTitle = custonOption.Name,
                                        ItemType = ItemType.ListItem.ToString(),
                                        TotalVotes = tvc,
                                        OptionDataModelList = optionModel.Where(m => m.QuestionId == custonSurvey.Id).ToList(),
                                        VotersCount = custonOption.TotalVotesCount,
                                        IsSelectedAsAnswer = (!string.IsNullOrEmpty(custonOption.F5) && (custonOption.F5.ToLower() == "voted")) ? custonOption.F5 : string.Empty,
                                        QuetionId = custonSurvey.Id.ToString()
                                    };
                                    // Here F1 is set to "true" rather than to the F5 text used in
                                    // the survey card.
                                    c1.OptionDataModel.F1 = (!string.IsNullOrEmpty(custonOption.F5) && (custonOption.F5.ToLower() == "voted")) ? "true" : string.Empty;


                                    sql.Add(c1);
                                }
                            }
                            // The game counts as answered when any option of the activity is
                            // marked "voted". The results list then replaces the question list,
                            // and the answer button is hidden.
                            var isanswered = optionModel.Where(m => (!string.IsNullOrEmpty(m.F5) && (m.F5.ToLower() == "voted"))).ToList();
                            if (optionModel != null && isanswered != null && isanswered.Count > 0)
                            {
                                // An answered game hides the answer button and shows the F8 text
                                // of the first voted option, as stored.
                                knowledgeGameViewHolder.BtnAnsweredGame.Visibility = ViewStates.Gone;
                                knowledgeGameViewHolder.AnseredByMe.Text = "You answered this on " + isanswered.FirstOrDefault().F8;
                                knowledgeGameViewHolder.AnseredByMe.Visibility = ViewStates.Visible;
                                knowledgeGameViewHolder.ReportListView.Visibility = ViewStates.Visible;
                                knowledgeGameViewHolder.QuestionAndAnswerListView.Visibility = ViewStates.Gone;
                                if (knowledgeGameViewHolder.SurveyResultdDataAdapter == null)
                                {

                                    knowledgeGameViewHolder.SurveyResultdDataAdapter = new SurveyResultboardDataAdapter(context, sql);
                                    knowledgeGameViewHolder.ReportListView.Adapter = knowledgeGameViewHolder.SurveyResultdDataAdapter;
                                }
                                else
                                {
                                    knowledgeGameViewHolder.SurveyResultdDataAdapter.ListOfThreads = sql;
                                    knowledgeGameViewHolder.SurveyResultdDataAdapter.NotifyDataSetChanged();
                                }
                            }
                            else
                            {
                                // In the unanswered state the question list and answer button are
                                // shown and the results list and answered text are hidden. A
                                // recycled row therefore does not keep an earlier item's answered
                                // look.
                                knowledgeGameViewHolder.ReportListView.Visibility = ViewStates.Gone;
                                knowledgeGameViewHolder.QuestionAndAnswerListView.Visibility = ViewStates.Visible;
                                if (knowledgeGameViewHolder.SurveyQuestionAndAnswerDataAdapter == null)
                                {

                                    knowledgeGameViewHolder.SurveyQuestionAndAnswerDataAdapter = new SurveyQuestionsAndAnswersDataAdapter(context, sql);
                                    knowledgeGameViewHolder.QuestionAndAnswerListView.Adapter = knowledgeGameViewHolder.SurveyQuestionAndAnswerDataAdapter;
                                }
                                else
                                {
                                    knowledgeGameViewHolder.SurveyQuestionAndAnswerDataAdapter.OptionsListModel = sql;
                                    knowledgeGameViewHolder.SurveyQuestionAndAnswerDataAdapter.NotifyDataSetChanged();
                                }
                                knowledgeGameViewHolder.AnseredByMe.Visibility = ViewStates.Gone;
                                knowledgeGameViewHolder.BtnAnsweredGame.Visibility = ViewStates.Visible;
                            }
                        }
                        // The game card never shows this image view. It is hidden on every bind.
                        knowledgeGameViewHolder.ImageItem.Visibility = ViewStates.Gone;
                        knowledgeGameViewHolder.AuthorName.Text = string.IsNullOrEmpty(item.CreatedByPersonName) ? "CIVIC PULSE" : item.CreatedByPersonName;
                        // The category line is "Knowledge Game / " followed by the relative
                        // creation time.
                        knowledgeGameViewHolder.AwardType.Text = "Knowledge Game"+ " / " + Utility.GetTimeString(item.CreatedDateTime);
                        knowledgeGameViewHolder.Title.Text = item.RelevantDataTitle;
                        return row;
                    case 8:
                        // Empty-list notice. It has no handlers, no creator check and no like
                        // state, and shows either a fixed image or a message text.
                        NoDataFoundViewHolder noDataFoundViewHolder = null;
                        if (row == null)
                        {
                            noDataFoundViewHolder = new NoDataFoundViewHolder();
                            row = ((Activity)context).LayoutInflater.Inflate(Resource.Layout.noDataFoundMessageCard, parent, false);
                            noDataFoundViewHolder.NoDataFoundMessage = row.FindViewById<TextView>(Resource.Id.noDataFoundMessage);
                            noDataFoundViewHolder.ImageItem = row.FindViewById<ImageView>(Resource.Id.syncImage);
                            row.Tag = noDataFoundViewHolder;
                        }
                        else
                        {
                            noDataFoundViewHolder = (NoDataFoundViewHolder)row.Tag;
                        }
                        // The title is matched exactly against the marker strings "important" and
                        // "favourites", which choose a fixed image. Any other title is shown as
                        // the message text.
                        if (!string.IsNullOrEmpty(item.RelevantDataTitle) && item.RelevantDataTitle.Equals("important"))
                        {
                            // "important" hides the message text and shows the matching fixed
                            // image.
                            noDataFoundViewHolder.NoDataFoundMessage.Visibility = ViewStates.Gone;
                            noDataFoundViewHolder.ImageItem.Visibility = ViewStates.Visible;
                            noDataFoundViewHolder.ImageItem.SetImageResource(Resource.Drawable.importantmessageenglish);
                        }
                        else if (!string.IsNullOrEmpty(item.RelevantDataTitle) && item.RelevantDataTitle.Equals("favourites"))
                        {
                            // Only the image is changed here. The message view keeps whatever
                            // visibility a recycled row had.
                            noDataFoundViewHolder.ImageItem.Visibility = ViewStates.Visible;
                            noDataFoundViewHolder.ImageItem.SetImageResource(Resource.Drawable.favouritedataenglish);
                        }
                        else
                        {
                            // Any other title hides the image and writes the title into the
                            // message view.
                            noDataFoundViewHolder.ImageItem.Visibility = ViewStates.Gone;
                            noDataFoundViewHolder.NoDataFoundMessage.Text = item.RelevantDataTitle;
                        }
                        return row;
                }
            }
            catch (OutOfMemoryException ex)
            {
                // OutOfMemoryException is caught before the general handler so it gets its own log
                // prefix. Both are passed to ExceptionHandler.
                Android.Util.Log.Error("CIVIC PULSE", "OutOfMemoryException : --- " + ex.Message);
                // HandleException receives the exception and the context. After it returns,
                // control falls through to the final return.
                ExceptionHandler.Instance.HandleException(ex, context);
            }
            catch (Exception ex)
            {
                // Only the message is written under the fixed log tag, not the stack trace. The
                // full exception object still goes to ExceptionHandler on the next line.
                Android.Util.Log.Error("CIVIC PULSE", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, context);
            }
            // This can be null when the failure happened before inflation on a fresh row.
            return row;
        }
    }
}
