using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using PCLServiceLib;
using Project9Entities.Entities;
using Project9Android.Util;

namespace Project9Android.Adapters
{
	/// <summary>
	/// Drop-down adapter that shows groups with their names and images.
	/// </summary>
	public class SpinnerItemAdapter : BaseAdapter<Groups>
	{
		Android.App.Activity context;
		private List<Groups> listOfThreads;

		public SpinnerItemAdapter(Android.App.Activity context, List<Groups> chatThreads)
		{
			this.context = context;
			ListOfThreads = chatThreads;
		}

		public List<Groups> ListOfThreads
		{
			get
			{
				// A null backing list reads as a new empty list on each get, so Count is 0. Items
				// added to that returned list are lost.
				if (listOfThreads == null)
				{
					return new List<Groups>();
				}
				return listOfThreads;
			}
			set
			{
				listOfThreads = value;
			}
		}

		/// <summary>
		/// Gets the count.
		/// </summary>
		/// <value>The count.</value>
		public override int Count
		{
			get { return ListOfThreads.Count; }
		}

		/// <summary>
		/// Gets the group at the specified position.
		/// </summary>
		/// <param name="position">Position.</param>
		public override Groups this[int position]
		{
			get { return ListOfThreads[position]; }
		}

		/// <summary>
		/// Gets the view.
		/// </summary>
		/// <returns>The view.</returns>
		/// <param name="position">Position.</param>
		/// <param name="convertView">Convert view.</param>
		/// <param name="parent">Parent.</param>
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View view = convertView; // re-use an existing view, if one is available
			ViewHolder holder = null;

			try
			{

				var item = ListOfThreads[position];

				// Views are reused only if they are LinearLayouts, so the row layout is expected
				// to have one as its root.
				if (convertView == null || !(convertView is LinearLayout))
				{
					// no view to re-use, create new
					view = context.LayoutInflater.Inflate(Resource.Layout.ChatGroupSingleItem, parent, false);
					holder = new ViewHolder();
					holder.GroupName = view.FindViewById(Resource.Id.chatGroupsName) as TextView;
					holder.GroupAddress = view.FindViewById(Resource.Id.lastMessageDate) as TextView;
					holder.ImageItem = view.FindViewById<ImageView>(Resource.Id.groupImage);
					Utility.SetTypeFaceRobotoRegular(context, holder.GroupName, TypefaceStyle.Normal);
					Utility.SetTypeFaceRobotoRegular(context, holder.GroupAddress, TypefaceStyle.Normal);
					view.Tag = holder;
				}
				else
				{
					holder = (ViewHolder)view.Tag;

				}

				holder.GroupName.Text = item.Name;
				// An image is requested only when ImageUrl is non-empty. Otherwise the row's image
				// is cleared. The URL is the CDN path constant followed by ImageUrl, and the
				// context must be a BaseActivity.
				if(!string.IsNullOrEmpty(item.ImageUrl))
				{
					(context as BaseActivity).BeginDownloadingImage(holder.ImageItem, LibraryConstants.IMAGECDNPATH + item.ImageUrl, context, true, "H");
				}
				else
				{
					holder.ImageItem.SetImageDrawable(null);
				}
			}
			catch (Exception exception)
			{
				Android.Util.Log.Debug("Error", exception.Message);
				ExceptionHandler.Instance.HandleException(exception, context);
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
			// Returns the position boxed as a Java object, not the group. Use GetItemAtPosition to
			// get the data.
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
                
		/// <summary>
		/// Holder to hold the single list item view.
		/// </summary>
		public class ViewHolder : Java.Lang.Object
		{
			public Android.Widget.ImageView ImageItem { get; set; }
			public TextView GroupName { get; set; }
			public TextView GroupAddress { get; set; }
		}

		/// <summary>
		/// Sets the list to adapter.
		/// </summary>
		/// <param name="list">List.</param>
		public void SetListToAdapter(List<Groups> list)
		{
			ListOfThreads = list;
		}

		/// <summary>
		/// Removes the item.
		/// </summary>
		/// <param name="position">Position.</param>
		public void RemoveItem(int position)
		{
			// An out-of-range position is silently ignored. The caller has to refresh the list
			// after a removal.
			try
			{
				if (ListOfThreads != null)
				{
					ListOfThreads.RemoveAt(position);
				}
			}
			catch (Exception)
			{

			}
		}

		/// <summary>
		/// Gets the item at position.
		/// </summary>
		/// <returns>The item at position.</returns>
		/// <param name="position">Position.</param>
		public Groups GetItemAtPosition(int position)
		{
			return ListOfThreads[position];
		}
	}
}
