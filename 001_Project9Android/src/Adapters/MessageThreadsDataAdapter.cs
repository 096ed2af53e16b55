/*
 * Binds a list of Message items to ListView rows, each showing sender, text derived from HTML,
 * profile image and send time. GetView inflates a row once, caches its child views in a ViewHolder
 * kept in the row's Tag, and rebinds that holder whenever the list recycles the row.
 * MessagingDataAdapter creates one instance per conversation row to fill its nested thread list,
 * later swapping MessaglesLits and calling NotifyDataSetChanged.
 */
using System;
using System.Collections.Generic;

using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Method;
using Android.Content;
using Android.Views;
using Android.Widget;
using Java.Lang;

using Project9.Models;
using Project9Android.Util;
using Project9Entities.Entities;
using Android.Text.Style;
using Android.App;
using Android.Util;
using System.Text.RegularExpressions;

namespace Project9Android.Adapters
{
	public class MessageThreadsDataAdapter : BaseAdapter<Message>
	{
		BaseActivity context;

		List<Message> messagesList;
		MessageClientModel messageClientModel;

		public MessageThreadsDataAdapter(BaseActivity context,List<Message> messagesLis, MessageClientModel messageClientModel)
		{
			this.context = context;
			this.MessaglesLits = messagesLis;
			this.messageClientModel = messageClientModel;
		}

		public List<Message> MessaglesLits
		{
			get
			{
				// When the backing list is null, each read gets a new empty list, so Count is 0
				// and items added through it are not kept.
				if (this.messagesList == null)
					return new List<Message>();
				return this.messagesList;
			}
			set
			{
				this.messagesList = value;
			}
		}

		public override int Count
		{
			get { return MessaglesLits.Count; }
		}

		public override Message this[int position]
		{
			get { return MessaglesLits[position]; }
		}

		/// <summary>
		/// Derives from Java.Lang.Object so it can be stored in View.Tag and handed back with
		/// recycled rows.
		/// </summary>
		public class ViewHolder : Java.Lang.Object
		{
			public ImageView ImageItem { get; set; }
			public TextView SenderName { get; set; }
			public TextView Subject { get; set; }
			public TextView Message { get; set; }
			public TextView TextAsImage { get; set; }			
			public TextView SendDateTime { get; set; }
			public LinearLayout LinearMassageInfoView { get; set; }
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var view = convertView;
			try
			{
				var message = MessaglesLits[position];

				ViewHolder holder = null;

				if (convertView == null)
				{
					view = ((Activity)context).LayoutInflater.Inflate(Resource.Layout.RowLayoutMassageThreadDetailsNew, parent, false);
					holder = new ViewHolder();
					holder.ImageItem = view.FindViewById(Resource.Id.imgUserPhoto) as ImageView;
					holder.SenderName = view.FindViewById(Resource.Id.txtSenderName) as TextView;
					holder.Subject = view.FindViewById(Resource.Id.Subject) as TextView;
					holder.Message = view.FindViewById(Resource.Id.txtmessage) as TextView;
					holder.SendDateTime = view.FindViewById<TextView>(Resource.Id.txtSendDateTime);
					holder.TextAsImage = view.FindViewById(Resource.Id.txtUserTextAsImage) as TextView;
					holder.LinearMassageInfoView = view.FindViewById<LinearLayout>(Resource.Id.linearMassageInfoView);

					Utility.SetTypeFacePoppinsLight(context, holder.SenderName, TypefaceStyle.Normal);
					Utility.SetTypeFacePoppinsLight(context, holder.TextAsImage, TypefaceStyle.Normal);
					Utility.SetTypeFacePoppinsLight(context, holder.Subject, TypefaceStyle.Normal);
					Utility.SetTypeFacePoppinsLight(context, holder.Message, TypefaceStyle.Normal);

					// Attached only on inflation, so it captures that first position; the layout's
					// Tag is used instead whenever one has been set.
					holder.LinearMassageInfoView.Click += (obj, evt) =>
					{
						OpenReadMailDetailsCard_Items(obj, evt, holder.LinearMassageInfoView.Tag == null ? position : Convert.ToInt32(holder.LinearMassageInfoView.Tag.ToString()), view);
					};

					view.Tag = holder;
				}
				else
					holder = (ViewHolder)view.Tag;

				// Visibility is reset on every bind because a recycled row may still carry the
				// state of the message it showed before.
				holder.ImageItem.Visibility = ViewStates.Visible;
				holder.TextAsImage.Visibility = ViewStates.Gone;

				// Example: CreatedByPersonId 42 requests IMAGECDNPATH +
				// "Images/ProfileImages/42_BigImage.jpg".
				context.BeginDownloadingImage(holder.ImageItem, PCLServiceLib.LibraryConstants.IMAGECDNPATH + "Images/ProfileImages/" +
				   message.CreatedByPersonId.ToString() + "_BigImage.jpg", context, true, "H");

				holder.TextAsImage.Visibility = ViewStates.Gone;

				// Rewrites DetailedData on the model itself and turns null into empty so the Regex
				// call never gets null; "<p>Hi</p>" becomes " Hi</br>", and later binds leave it
				// as is.
				message.DetailedData = !string.IsNullOrEmpty(message.DetailedData) ? message.DetailedData.Replace("<p>", " ")
					.Replace("</p>", "</br>") : string.Empty;

				// The non-greedy pattern removes each tag on its own, so " Hi</br>" becomes " Hi";
				// Subject keeps the marked-up text and Message gets this plain version.
				var strTextWithoutTags = Regex.Replace(message.DetailedData, "<.*?>", string.Empty);

				holder.SenderName.Text = message.CreatedByPersonName;
				holder.Subject.Text = message.DetailedData;
				holder.Message.Text = strTextWithoutTags;

				try
				{
					// "hh" is a 12-hour clock with no AM/PM marker; if conversion throws, the row
					// shows today's date with no time.
					holder.SendDateTime.Text = Convert.ToDateTime(message.CreatedDateTime).ToString("dd/MM/yy hh:mm");
				}
				catch (System.Exception)
				{
					holder.SendDateTime.Text = DateTime.Now.ToString("dd/MM/yy");
				}

			}
			catch (System.Exception ex)
			{
				Android.Util.Log.Debug("Error", ex.Message);
				ExceptionHandler.Instance.HandleException(ex, context);
			}
			return view;
		}

		/// <summary>
		/// Returns the position boxed as a Java object, not the Message; use the indexer or
		/// GetItemAtPosition to get the item.
		/// </summary>
		public override Java.Lang.Object GetItem(int position)
		{
			return position;
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		/// <summary>
		/// Does not call NotifyDataSetChanged, so the caller must do that before the list redraws.
		/// </summary>
		public void SetListToAdapter(List<Message> list)
		{
			MessaglesLits = list;
		}

		/// <summary>
		/// An out-of-range position throws inside the try and goes to the exception handler; the
		/// list is not refreshed here.
		/// </summary>
		public void RemoveItem(int position)
		{
			try
			{
				if (MessaglesLits != null)
				{
					MessaglesLits.RemoveAt(position);
				}
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.Instance.HandleException(ex, context);
			}
		}

		public Message GetItemAtPosition(int position)
		{
			return MessaglesLits[position];
		}

		public void OpenReadMailDetailsCard_Items(object obj, EventArgs evt, int position, Android.Views.View view)
		{

		}
	}
}
