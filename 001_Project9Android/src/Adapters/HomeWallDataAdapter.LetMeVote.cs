/*
 * Records the user's votes: it sends the chosen option ids over the shared socket connection and
 * then, on the UI thread, marks those options as voted in HomeFragment.OptionsList, stores them
 * through SQLiteDB and redraws the list. The local update starts as soon as the send is issued and
 * does not wait for LetMeVoteResponse or LetMeVoteErrorOrCloseResponse. Any exception is passed to
 * ExceptionHandler, a global error is shown and the progress dialog is closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Project9Entities.OperationalEntities;
using Project9Android.Util;
using System.Net.Http.Headers;
using Project9Android.LocalDB;
using Project9Entities.Entities;
using Newtonsoft.Json;
using Project9Android.Fragments;

namespace Project9Android.Adapters
{
	public partial class HomeWallDataAdapter 	: BaseAdapter<Activity2PersonClientModel>
	{
		
		public async void LetMeVote (Activity2PersonClientModel activityModel, Dictionary<string,string[]> finalQuestOBJ)
		{
			try {
				// Removing the handler before adding it leaves at most one subscription of this
				// adapter's handler, because delegates built from the same method and instance
				// compare equal, so repeated votes don't run it twice.
				VALSAVANSocketManager.OnLetMeVoteResponse -= new VALSAVANSocketManager.LetMeVoteCallBack (LetMeVoteResponse);
				VALSAVANSocketManager.OnLetMeVoteResponse += new VALSAVANSocketManager.LetMeVoteCallBack (LetMeVoteResponse);

				Utility.MainConnection.LetMeVoteAsync (activityModel.Id.ToString(), finalQuestOBJ);

				Utility.MainConnection.OnErrorOrCloseResponse -= new VALSAVANSocketManager.OnErrorOrCloseCallBack (LetMeVoteErrorOrCloseResponse);
				Utility.MainConnection.OnErrorOrCloseResponse += new VALSAVANSocketManager.OnErrorOrCloseCallBack (LetMeVoteErrorOrCloseResponse);
				 
				((Activity)this.context).RunOnUiThread (() => {
					try {
						Utility.DismissProgressDialogWithOutHeader ();
						// Flattens every answer array into one id list; for example {"q1":
						// ["5","7"], "q2": ["9"]} gives ["5","7","9"].
						var totalList = finalQuestOBJ.SelectMany (m => m.Value).ToList();
						// All runs the block on each matching option and is used only for that;
						// since the block returns true, the walk never stops early. Each match
						// gets F5 "voted", F8 the current local time and one more vote.
						HomeFragment.OptionsList.Where(x=>totalList.Contains(x.Id.ToString())).All(n=> { n.F5 = "voted";
							n.F8 = (DateTime.Now).ToString();
							n.TotalVotesCount = n.TotalVotesCount +1;
							return true;
						});
						// The step above set F5 on every match, so this selects those same
						// options, which are saved together with the full id list.
						var listOfFilteredData = HomeFragment.OptionsList.Where(x=>totalList.Contains(x.Id.ToString()    ) && !string.IsNullOrEmpty (x.F5)).ToList();
						SQLiteDB.Instance.QuestionsStatus (totalList ,listOfFilteredData, false);
						this.NotifyDataSetChanged ();
						} catch (Exception ex) {
						((Activity)this.context).RunOnUiThread (() => {
							ExceptionHandler.Instance.HandleException (ex, context);
							Utility.ShowGlobalException (context);
							Utility.DismissProgressDialogWithOutHeader ();
						});
					}
				});

			} catch (Exception ex) {
				((Activity)this.context).RunOnUiThread (() => {
					ExceptionHandler.Instance.HandleException (ex, context);
					Utility.ShowGlobalException (context);
					Utility.DismissProgressDialogWithOutHeader ();
				});

			}
		}


	}
}
