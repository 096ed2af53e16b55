/*
 * Shows a chat's media messages as ViewPager pages, drawing each Chat2Person by its ContentTypeId
 * from the local file path in F6. Type 2 is shown as a cropped photo, 3 as a video frame with a
 * play icon and 5 as a microphone icon. InstantiateItem tags the image with "Img", "video" or
 * "audio", and a tap routes through ImagePlayVideo_Click by that tag. A video tap goes to
 * PlayVideoFromLocal, which plays the file in the page's VideoView. An audio tap goes to
 * PlayAudioFromLocal, which starts or stops one MediaPlayer shared by every page of this adapter.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Project9Entities.Entities;
using Android.Graphics;
using Android.Support.V4.View;
using Project9Android.Util;
using Android.Media;
using System.Timers;
using Java.IO;
using Square.Picasso;
using static Project9Android.Util.Utility;
using Android.Text;
using PCLServiceLib;

namespace Project9Android.Adapters
{
	public class MediaDataAdapter : PagerAdapter
	{
		public List<Chat2Person> MultiMedialMessageList { get ; set ; }

		private Android.App.Activity activity;
		/// <summary>
		/// Created on the first audio tap and then reused. Because there is only one player, a tap
		/// while any clip is playing stops it instead of starting another.
		/// </summary>
		private MediaPlayer mediaPlayer;
		public VideoRequestHandler videoRequestHandler;
		private Timer playAudioTimer;
		public static Picasso picassoInstance;
		public MediaDataAdapter (Android.App.Activity act,List<Chat2Person> productsList )
		{ 
			this.MultiMedialMessageList = productsList;
			activity = act;
			videoRequestHandler = new VideoRequestHandler(activity.ApplicationContext);
			// One Picasso instance with the video handler, built by the first adapter and kept for
			// the later ones, loads frames from video files; plain images use the shared instance.
			picassoInstance = picassoInstance ?? new Picasso.Builder (activity.ApplicationContext)
					.AddRequestHandler (videoRequestHandler)   // To add the video loading library
					.Build ();
		}
				

		public override int Count {
			get {
				return MultiMedialMessageList.Count;
			}
		}

		/// <summary>
		/// PositionNone makes the pager re-instantiate every page on NotifyDataSetChanged, so
		/// changes to MultiMedialMessageList appear.
		/// </summary>
		public override int GetItemPosition (Java.Lang.Object  @object)
		{
			return PagerAdapter.PositionNone;
		}

		public override Java.Lang.Object InstantiateItem (ViewGroup container, int position)
		{
			View horizotalPager = null;
			try {
				var productData = MultiMedialMessageList[position];
				SimilerProductViewHolder holder = null;
				// horizotalPager is still null at this point, so every page gets a fresh layout
				// and holder, and the else branch is not reached.
				if (horizotalPager == null) {
					holder = new SimilerProductViewHolder ();

					LayoutInflater inflater = (LayoutInflater)container.Context.GetSystemService (Context.LayoutInflaterService);
					horizotalPager = inflater.Inflate (Resource.Layout.image_lay_out_item, null);
					// The Tag holds the position only briefly; the holder replaces it below.
					horizotalPager.Tag = position;

					holder.ProductImage = horizotalPager.FindViewById(Resource.Id.similerProImgView)as ImageView;
					holder.LinearHomeLayout = horizotalPager.FindViewById (Resource.Id.mediaLinearLayout)as LinearLayout;
					holder.VideoviewMedia = horizotalPager.FindViewById (Resource.Id.VideoviewMedia)as VideoView;
					holder.PlayVideoIcon = horizotalPager.FindViewById<ImageView> (Resource.Id.playVideoBttn);

					// The handler captures this page's view and position, so a tap acts on the
					// message shown in that page.
					holder.ProductImage.Click += (object send, EventArgs obj) => {
						ImagePlayVideo_Click (send, obj, horizotalPager,position);
					};

					horizotalPager.Tag = holder;
				} else {
					holder = horizotalPager.Tag as SimilerProductViewHolder;
				}

				// Resets the page to the photo look before the type-specific branch. Any
				// ContentTypeId other than 2, 3 or 5 ends as a black page with no image and no
				// tag.
				holder.PlayVideoIcon.Visibility = ViewStates.Gone;
				holder.LinearHomeLayout.SetBackgroundColor (Color.Black);

				if (productData.ContentTypeId == 2) {
					holder.ProductImage.Tag = "Img";
					Picasso.With (this.activity).Load ("file://" + productData.F6).NoPlaceholder ().Resize (300, 300).CenterCrop ().Transform (new CropSquareTransformation (activity)).Into (holder.ProductImage);

					holder.ProductImage.Visibility = ViewStates.Visible;
				} else if (productData.ContentTypeId == 3) {
					holder.PlayVideoIcon.Visibility = ViewStates.Visible;
					// Videos go through picassoInstance, whose VideoRequestHandler takes the
					// SCHEME_VIDEO prefix and supplies a frame from the file at F6.
					picassoInstance.Load (videoRequestHandler.SCHEME_VIDEO + ":" + productData.F6)
						.Resize (300, 300)
						.CenterCrop ()
						.NoFade ()
						.Into (holder.ProductImage);

					holder.ProductImage.Tag = "video";
					holder.ProductImage.SetScaleType (ImageView.ScaleType.CenterCrop);
				} else if (productData.ContentTypeId == 5) {
					holder.LinearHomeLayout.SetBackgroundColor (Color.White);
					holder.ProductImage.SetImageResource (Resource.Drawable.microphone);
					holder.PlayVideoIcon.Visibility = ViewStates.Gone;
					holder.ProductImage.Tag = "audio";  
				}

				// Appends the page with width -1 (match parent) and height -2 (wrap content); the
				// view itself is returned as the page key.
				container.AddView (horizotalPager, -1,-2);
				return horizotalPager;
			} catch (Exception ex) {
				Log.Error ("FENLAREN BELSATOR", ex.Message);
			}
			// After an exception the page may be null or may not have been added to the container.
			return horizotalPager;
		}


		public override void DestroyItem (ViewGroup container, int position, Java.Lang.Object @object)
		{
			try {
				container.RemoveView ((View)@object);
			} catch (Exception ex) {
				Log.Error ("FENLAREN BELSATOR", ex.Message);
			}

		}

		public override bool IsViewFromObject (View view, Java.Lang.Object @object)
		{
			try {
				// InstantiateItem returns the page view as its key, so a view belongs to a key
				// only when both are the same object.
				return view == (Object)@object;
			} catch {
			}
			return false;
		}
			
		private void ImagePlayVideo_Click (object sender, EventArgs obj,View holder, int position)
		{
			try {
				// The tag set in InstantiateItem selects the action, and "Img" pages do nothing on
				// a tap.
				string contentTypeOfProduct = ((sender as ImageView).Tag).ToString ();
				var productFor = MultiMedialMessageList[position];
				if (!string.IsNullOrEmpty (contentTypeOfProduct) && contentTypeOfProduct.Equals ("video")) {

					var holderVideo = holder.FindViewById<VideoView> (Resource.Id.VideoviewMedia);
					holderVideo.Visibility = ViewStates.Visible;

					this.PlayVideoFromLocal (productFor.F6, holder);

				} else if (!string.IsNullOrEmpty (contentTypeOfProduct) && contentTypeOfProduct.Equals ("audio")) {
					this.PlayAudioFromLocal(productFor, holder);
				}
			} catch (System.Exception ex) {
				ExceptionHandler.Instance.HandleException (ex, activity);
			}
		}

		public void PlayAudioFromLocal (Chat2Person mediaSouce, View view)
		{
			try {
				// A missing file ends the call with a toast; an empty path skips this check.
				if (!string.IsNullOrEmpty (mediaSouce.F6)) {
					File f = new File (mediaSouce.F6);
	
					if (!f.Exists ()) {
						Toast.MakeText (activity, "Sorry, this media file doesn't exist on your SD card.",
							ToastLength.Long).Show ();
						return;
					}
				}

				var play = view.FindViewById<ImageView> (Resource.Id.similerProImgView);
				// The pause icon is set first, and the stop branch swaps it back to the
				// microphone.
				play.SetImageResource (Resource.Drawable.ic_pause_black_48dp);

				if (mediaPlayer == null) {
					mediaPlayer = new MediaPlayer ();
				}

				// A tap while playing acts as a stop: the player is stopped and reset so it can
				// take a new source on the next tap.
				if (mediaPlayer.IsPlaying) {
					if (playAudioTimer != null) {
						playAudioTimer.Stop ();
					}
					play.SetImageResource (Resource.Drawable.microphone);
					mediaPlayer.Stop ();
					mediaPlayer.Reset ();
				} else {
					if (mediaPlayer.IsPlaying) {
						if (playAudioTimer != null) {
							playAudioTimer.AutoReset = true;
							playAudioTimer.Stop ();
						}
						play.SetImageResource (Resource.Drawable.microphone);
					}

					// Reset returns the player to idle so that SetDataSource is allowed, and
					// Prepare loads the file synchronously before Start.
					mediaPlayer.Reset ();
					mediaPlayer.SetDataSource (mediaSouce.F6);
					mediaPlayer.Prepare ();
					mediaPlayer.Start ();
				}
			} catch (System.Exception ex) {
				ExceptionHandler.Instance.HandleException (ex, activity);
			}
		}

		public void PlayVideoFromLocal (string url, View view)
		{
			try {
				if (!string.IsNullOrEmpty (url)) {
					File f = new File (url);
	
					if (!f.Exists ()) {
						Toast.MakeText (activity, "Sorry, this media file doesn't exist on your SD card.",
							ToastLength.Long).Show ();
						return;
					}
				}

				var vidViw = (VideoView)view.FindViewById (Resource.Id.VideoviewMedia);

				MediaController mediaController = new MediaController (activity);
				var dm = new DisplayMetrics ();
				this.activity.WindowManager.DefaultDisplay.GetMetrics (dm);
				// The display's full pixel height and width become the VideoView's minimum size,
				// so it grows toward the whole screen within its layout.
				int devHeight = dm.HeightPixels;
				int devWidth = dm.WidthPixels;
				vidViw.SetMinimumWidth (devWidth);
				vidViw.SetMinimumHeight (devHeight);
				vidViw.SetMediaController (mediaController);
				vidViw.SetVideoPath (url);
				vidViw.Start ();
			} catch (System.Exception ex) {
				ExceptionHandler.Instance.HandleException (ex, activity);
			}
		}

		private class SimilerProductViewHolder : Java.Lang.Object
		{
			public ImageView ProductImage {
				get;
				set;
			}

			public LinearLayout LinearHomeLayout {
				get;
				set;
			}

			public VideoView VideoviewMedia {
				get;
				set;
			}

			public ImageView PlayVideoIcon {
				get;
				set;
			}
		}
	}
}
