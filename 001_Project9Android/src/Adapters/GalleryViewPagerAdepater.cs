/*
 * Pages through a list of image paths in a ViewPager, downloading each page's picture through the
 * host activity from the CDN path prefix plus the list entry. Each page is a freshly inflated view
 * added to the container and used as its own key, and DestroyItem removes it. The isShow flag is
 * shared by the two toggle handlers, which flip the image scale type and show or hide the title
 * bar, so a call to either one changes what the next call of the other does.
 */
namespace Project9Android.Adapters
{
	using System;
	using System.Collections.Generic;
	using Android.Content;
	using Android.Support.V4.View;
	using Android.Views;
	using Android.Widget;
	using Android.Util;

	using Project9Android.Util;
	using PCLServiceLib;
	using Project9Android.Activities;

	public class GalleryViewPagerAdepater : PagerAdapter
	{
		private BaseActivity activity;
		private bool isShow;
		private List<string> galleryList;

		/// <summary>
		/// Only the URL list is kept; the names list is not stored.
		/// </summary>
		public GalleryViewPagerAdepater(BaseActivity baseActivity, List<string> snagImageUrlList, List<string> snagNames)
		{
			this.galleryList = snagImageUrlList;
			this.activity = baseActivity;
		}

		public override int Count
		{
			get
			{
				return this.galleryList.Count;
			}
		}

		public override int GetItemPosition(Java.Lang.Object @object)
		{
			// POSITION_NONE (-2) makes the pager rebuild every page after NotifyDataSetChanged.
			return -2;
		}

		public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
		{
			View view = null;
			try
			{
				var item = this.galleryList[position];
				LayoutInflater layoutInflater = (LayoutInflater)container.Context.GetSystemService(
					Context.LayoutInflaterService);
				view = layoutInflater.Inflate(Resource.Layout.galleryviewpagerlayout, null);
						// A null or empty path shows the placeholder drawable instead of starting
						// a download.
						if (!string.IsNullOrEmpty(item))
						{
							this.activity.BeginDownloadingImage(view.FindViewById<ImageView>(Resource.Id.imageViewZoom), LibraryConstants.IMAGECDNPATH + item,
											 this.activity, false, "H", null);
							view.FindViewById<ImageView>(Resource.Id.imageViewZoom).SetScaleType(ImageView.ScaleType.CenterCrop);
						}
						else
						{
							view.FindViewById<ImageView>(Resource.Id.imageViewZoom).SetImageResource(Resource.Drawable.Gallery_Background_Icon);
						}

						view.FindViewById<TextView>(Resource.Id.offer_title).Visibility = ViewStates.Gone;
					

				container.AddView(view);
				return view;
			}
			catch (Exception ex)
			{
				// Errors are reported to ExceptionHandler and the view, possibly null or not
				// added, is returned.
				ExceptionHandler.Instance.HandleException(ex, this.activity);
			}
		
			return view;
		}

		public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
		{
			try
			{
				container.RemoveView((View)@object);
			}
			catch (Exception ex)
			{
				ExceptionHandler.Instance.HandleException(ex, this.activity);
			 }
		}

		public override bool IsViewFromObject(View view, Java.Lang.Object @object)
		{
			try
			{
				return view == @object;
			}
			catch (Exception ex)
			{
				Log.Error("Error:: ", ex.Message);
			
			}

			return false;
		}

		/// <summary>
		/// Each call flips isShow: when set, the title bar is shown and the image centred without
		/// scaling; otherwise the image is centre-cropped and the bar hidden.
		/// </summary>
		private void ImageViewZoom_Click(object send, EventArgs ev, View horizotalPager)
		{
			try
			{
				if (this.isShow)
				{
					((View)horizotalPager.FindViewById<RelativeLayout>(Resource.Id.carttitlesreltative)).Visibility = ViewStates.Visible;
					horizotalPager.FindViewById<ImageView>(Resource.Id.imageViewZoom).SetScaleType(ImageView.ScaleType.Center);
					this.isShow = false;
				}
				else
				{
					horizotalPager.FindViewById<ImageView>(Resource.Id.imageViewZoom).SetScaleType(ImageView.ScaleType.CenterCrop);
					((View)horizotalPager.FindViewById<RelativeLayout>(Resource.Id.carttitlesreltative)).Visibility = ViewStates.Gone;
					this.isShow = true;
				}
			}
			catch (Exception ex)
			{
				Log.Error(" ", ex.Message);
			
				ExceptionHandler.Instance.HandleException(ex, this.activity);
			}
		}

		/// <summary>
		/// Same toggle as ImageViewZoom_Click, but the image is stretched with FitXy when the bar
		/// is shown; errors are only logged.
		/// </summary>
		private void ImageViewTouch_Event(object sender, View.TouchEventArgs e, View horizotalPager)
		{
			try
			{
				if (this.isShow)
				{
					((View)horizotalPager.FindViewById<RelativeLayout>(Resource.Id.carttitlesreltative)).Visibility = ViewStates.Visible;
					horizotalPager.FindViewById<ImageView>(Resource.Id.imageViewZoom).SetScaleType(ImageView.ScaleType.FitXy);
					this.isShow = false;
				}
				else
				{
					horizotalPager.FindViewById<ImageView>(Resource.Id.imageViewZoom).SetScaleType(ImageView.ScaleType.CenterCrop);
					((View)horizotalPager.FindViewById<RelativeLayout>(Resource.Id.carttitlesreltative)).Visibility = ViewStates.Gone;
					this.isShow = true;
				}
			}
			catch (System.Exception ex)
			{
				Log.Error(" ", ex.Message);
			}
		}
	}
}
