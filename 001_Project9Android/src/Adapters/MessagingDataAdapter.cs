/*
 * Binds MessageClientModel conversations to ListView rows: each row shows its ActivityModel's
 * sender, title, plain-text description, photo and time, plus a nested ListView of the
 * conversation's ClientMessages filled by a MessageThreadsDataAdapter. Rows are recycled through a
 * ViewHolder kept in the row's Tag, and the nested adapter lives in that holder, so a recycled row
 * reuses it with a new message list. A click on the info area goes to
 * OpenReadMailDetailsCard_Items, which flips the model's ShowMessageThreads flag and redraws, and
 * GetView then shows or hides the nested list from that flag.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Method;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.Lang;

using Project9.Models;
using Project9Android.Util;
using Project9Entities.Entities;
using Android.Text.Style;
using Android.Util;
using System.Text.RegularExpressions;

namespace Project9Android.Adapters
{
	public class MessagingDataAdapter : BaseAdapter<MessageClientModel>
	{
		BaseActivity context;

		List<MessageClientModel> messagesList;

		public MessagingDataAdapter(BaseActivity context,List<MessageClientModel> messagesLis)
		{
			this.context = context;
			this.MessaglesLits = messagesLis;
		}

		public List<MessageClientModel> MessaglesLits
		{
			get
			{
				// When the backing list is null, each read gets a new empty list, so Count is 0
				// and the toggle's lookup by position throws, which its catch handles.
				if (this.messagesList == null)
					return new List<MessageClientModel>();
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

		public override MessageClientModel this[int position]
		{
			get { return MessaglesLits[position]; }
		}

		/// <summary>
		/// Besides the row's views, it owns the nested thread adapter, so that adapter moves with
		/// the row when the row is recycled.
		/// </summary>
		public class ViewHolder : Java.Lang.Object
		{
			public ImageView ImageItem { get; set; }
			public TextView SenderName { get; set; }
			public TextView Subject { get; set; }
			public TextView Message { get; set; }
			public TextView TextAsImage { get; set; }
			public TextView SendDateTime { get; set; }
			public ListView MessageThreadList { get; set; }
			public MessageThreadsDataAdapter MessagesthredaAdapter { get; set; }
			public LinearLayout LinearMassageThreads { get; set; }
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
					view = ((Activity)context).LayoutInflater.Inflate(Resource.Layout.RowLayoutMessagesNew, parent, false);
					holder = new ViewHolder();
					holder.ImageItem = view.FindViewById(Resource.Id.imgUserPhoto) as ImageView;
					holder.SenderName = view.FindViewById(Resource.Id.txtSenderName) as TextView;
					holder.Subject = view.FindViewById(Resource.Id.Subject) as TextView;
					holder.Message = view.FindViewById(Resource.Id.txtmessage) as TextView;
					holder.SendDateTime = view.FindViewById<TextView>(Resource.Id.txtSendDateTime);
					holder.TextAsImage = view.FindViewById(Resource.Id.txtUserTextAsImage) as TextView;
					holder.MessageThreadList = view.FindViewById<ListView>(Resource.Id.ThreadList);
					holder.LinearMassageThreads = view.FindViewById<LinearLayout>(Resource.Id.linearMassageThreads);
					holder.LinearMassageInfoView = view.FindViewById<LinearLayout>(Resource.Id.linearMassageInfoView);

					Utility.SetTypeFacePoppinsLight(context, holder.SenderName, TypefaceStyle.Normal);
					Utility.SetTypeFacePoppinsLight(context, holder.TextAsImage, TypefaceStyle.Normal);
					Utility.SetTypeFacePoppinsLight(context, holder.Subject, TypefaceStyle.Normal);
					Utility.SetTypeFacePoppinsLight(context, holder.Message, TypefaceStyle.Normal);
					Utility.SetTypeFacePoppinsLight(context, holder.SendDateTime, TypefaceStyle.Normal);

					// Building the nested adapter here means the first bind below takes the update
					// branch rather than the create branch.
					if (holder.MessagesthredaAdapter == null && message.ClientMessages != null && message.ClientMessages.Count > 0)
					{
						holder.MessagesthredaAdapter = new MessageThreadsDataAdapter(context, message.ClientMessages, message);
						holder.MessageThreadList.Adapter = holder.MessagesthredaAdapter;
					}

					// Attached once per inflated row, so the captured position goes stale after
					// recycling; the Tag set on every bind supplies the current one.
					holder.LinearMassageInfoView.Click += (obj, evt) =>
					{
						OpenReadMailDetailsCard_Items(obj, evt, holder.LinearMassageInfoView.Tag == null ? position : Convert.ToInt32(holder.LinearMassageInfoView.Tag.ToString()), view);
					};

					view.Tag = holder;
				}
				else
					holder = (ViewHolder)view.Tag;

				
				// Set from the model's flag on every bind, since a recycled row may have had its
				// thread list open for another conversation.
				holder.MessageThreadList.Visibility = message.ShowMessageThreads ? ViewStates.Visible : ViewStates.Gone;
				// Example: a row inflated for position 0 and rebound for position 7 gets Tag 7, so
				// a click toggles item 7, not item 0.
				holder.LinearMassageInfoView.Tag = position;

				// With no nested adapter yet and messages present, one is created; with one
				// already present, its list is swapped and redrawn. With no messages, a recycled
				// row's nested adapter keeps its previous list.
				if (holder.MessagesthredaAdapter == null && message.ClientMessages != null && message.ClientMessages.Count > 0)
				{
					holder.LinearMassageThreads.Visibility = ViewStates.Visible;
					holder.MessagesthredaAdapter = new MessageThreadsDataAdapter(context, message.ClientMessages, message);
					holder.MessageThreadList.Adapter = holder.MessagesthredaAdapter;
				}
				else if (message.ClientMessages != null && message.ClientMessages.Count > 0)
				{
					holder.MessagesthredaAdapter.MessaglesLits = message.ClientMessages;
					holder.MessagesthredaAdapter.NotifyDataSetChanged();
				}

				holder.ImageItem.Visibility = ViewStates.Visible;

				// Example: CreatedByPersonId 42 requests IMAGECDNPATH +
				// "Images/ProfileImages/42_BigImage.jpg". A null ActivityModel throws here,
				// leaving the row partly bound.
				context.BeginDownloadingImage(holder.ImageItem, PCLServiceLib.LibraryConstants.IMAGECDNPATH + "Images/ProfileImages/" +
					message.ActivityModel.CreatedByPersonId.ToString() + "_BigImage.jpg", context, true, "H");        

				holder.TextAsImage.Visibility = ViewStates.Gone;

				// Rewrites RelevantDataDescription on the model itself; "<p>Hi</p>" becomes "
				// Hi</br>", then the Regex strips each tag to " Hi" for the Message view.
				message.ActivityModel.RelevantDataDescription = !string.IsNullOrEmpty(message.ActivityModel.RelevantDataDescription) ? message.ActivityModel.RelevantDataDescription.Replace("<p>", " ")
					.Replace("</p>", "</br>") : string.Empty;

				var strTextWithoutTags = Regex.Replace(message.ActivityModel.RelevantDataDescription, "<.*?>", string.Empty);

				holder.SenderName.Text = message.ActivityModel.CreatedByPersonName;
				holder.Subject.Text = message.ActivityModel.RelevantDataTitle;
				holder.Message.Text = strTextWithoutTags;

				try
				{
					// Unlike the thread rows, this format adds "tt", so the 12-hour time carries
					// its AM/PM marker; a failed conversion shows today's date with no time.
					holder.SendDateTime.Text = Convert.ToDateTime(message.ActivityModel.CreatedDateTime).ToString("dd/MM/yy hh:mm tt");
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
		/// Returns the position boxed as a Java object, not the model; use the indexer or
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

		public void SetListToAdapter(List<MessageClientModel> list)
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

		public MessageClientModel GetItemAtPosition(int position)
		{
			return MessaglesLits[position];
		}

		public void OpenReadMailDetailsCard_Items(object obj, EventArgs evt, int position, Android.Views.View view)
		{
			try
			{
				var model = MessaglesLits[position];

				// Conversations with zero or one message never toggle, so a click on them does
				// nothing.
				if (model.ClientMessages != null && model.ClientMessages.Count > 1)
				{
					model.ShowMessageThreads = model.ShowMessageThreads ? false : true;
					// Redraws every row, which makes GetView reapply ShowMessageThreads to the
					// nested list.
					NotifyDataSetChanged();
				}
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.Instance.HandleException(ex, context);
			}
		}
	}
}
