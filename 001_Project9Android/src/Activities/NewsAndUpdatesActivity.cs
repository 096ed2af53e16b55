/*
 * Shows locally stored activity records as full-screen, portrait pages that the user swipes
 * vertically. OnCreate inflates the layout and hides the system bars, then InitViewPager runs.
 * InitViewPager reads the selected record as JSON from the launching intent and loads every stored
 * record with the same ActionType from SQLite. It moves the selected record to the front so the
 * pager opens on it, and wraps each record in a ContentFragment for ContentFragmentAdapter. The up
 * button and back both finish the activity, and exceptions are passed to the shared
 * ExceptionHandler.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Util;
using Android.Views;
using Newtonsoft.Json;
using ME.Kaelaela.Verticalviewpager;
using Project9Android.Adapters;
using Project9Android.LocalDB;
using Project9Entities.OperationalEntities;
using Project9Android.Util;
using System;
using System.Collections.Generic;

namespace Project9Android.Activities
{
    [Activity(Label = "NewsAndUpdatesActivity", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class NewsAndUpdatesActivity : AppCompatActivity
    {
        /// <summary>
        /// Records shown by the pager, in the same order as the fragments built from them; the
        /// selected record sits at index 0 once InitViewPager has run.
        /// </summary>
        List<Activity2PersonClientModel> newsList;
        /// <summary>
        /// The record passed in through the BLOGERDATAINOFFLINE extra; its ActionType picks which
        /// records are loaded and its Id picks the first page.
        /// </summary>
        private Activity2PersonClientModel modelData;

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                var id = item.ItemId;

                // Home is the framework id of the action bar's home/up button; pressing it
                // closes this activity.
                if (id == Android.Resource.Id.Home)
                {
                    Finish();
                    return true;
                }

                return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
            // Reached only after the handler above caught an exception, so the item still gets the
            // framework's default handling.
            return base.OnOptionsItemSelected(item);
        }

        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                this.Finish();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);
                SetContentView(Resource.Layout.newsDetail);

                View decorView = this.Window.DecorView;
                // LowProfile dims the status and navigation bar icons, and the Fullscreen flag set
                // next hides the status bar.
                decorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LowProfile;

                this.Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
                InitViewPager();
            }
            catch (Exception ex)
            {
                Log.Error("ERROR::", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }


        private void InitViewPager()
        {
            try
            {
                VerticalViewPager viewPager = FindViewById<VerticalViewPager>(Resource.Id.VerticalviewPager);

                String jsonString = this.Intent.GetStringExtra("BLOGERDATAINOFFLINE");
                if (!string.IsNullOrEmpty(jsonString))
                {
                    modelData = JsonConvert.DeserializeObject<Activity2PersonClientModel>(jsonString);
                }

                newsList = SQLiteDB.Instance.GetActivitiesDataByActionType(modelData.ActionType);

                // FindIndex returns -1 when the selected record is not in the loaded list; the
                // list then keeps its database order.
                int index = newsList.FindIndex(m => m.Id == modelData.Id);

                if (newsList != null && index != -1)
                {
                    //moving the item to 1st place
                    Activity2PersonClientModel toBeMovedItem = newsList[index];
                    // Removing before inserting keeps a single copy; for example, [A, B, C] with B
                    // selected at index 1 becomes [B, A, C].
                    newsList.RemoveAt(index);
                    newsList.Insert(0, toBeMovedItem);
                }

                var fragments = new List<Android.Support.V4.App.Fragment>();
                var counter = 0;

                foreach (Activity2PersonClientModel model in newsList)
                {
                    fragments.Add(ContentFragment.NewInstance((model.RelevantDataTitle), counter, model));
                }

                // The adapter gets the fragments and the records in matching order.
                var adapter = new ContentFragmentAdapter(SupportFragmentManager, fragments, newsList);
                viewPager.Adapter = adapter;
                // Turns off the overscroll glow at the first and last page.
                viewPager.OverScrollMode = OverScrollMode.Never;
            }
            catch (Exception ex)
            {
                Log.Error("ERROR::", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }
    }
}
