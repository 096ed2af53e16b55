/*
 * Builds the pages of a swipeable intro tour for a ViewPager, one page per MenuItem in
 * PersonsList, each with a title, a description and a background resource. The item flagged isLast
 * shows a get-started panel in place of the help text. InstantiateItem inflates a page, adds it to
 * the container and returns the page itself as the key object; DestroyItem removes that view and
 * IsViewFromObject matches by identity. The get-started button reads the "INITIALSCREENS"
 * preference to open LoginActivity or HomeActivity. When the do-not-show box is checked, it stores
 * a HelpScreens value in that preference, and then it finishes the hosting activity.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Project9Android.Models;
using Android.Views;
using Android.Support.V4.View;
using Android.Widget;
using Android.Graphics;
using Project9Android.Activities;
using Project9Android.Util;
using Android.Content;

namespace Project9Android.Adapters
{
    /// <summary>
    /// Take Tour PagerAdapter
    /// </summary>
    public class TakeTourPagerAdapter : PagerAdapter
    {
        /// <summary>
        /// Used to start the next activity, finish the tour, load typefaces and report exceptions.
        /// </summary>
        private Activity activity;
        public TakeTourPagerAdapter(Activity act, List<MenuItem> personsData)
        {
            PersonsList = personsData;
            activity = act;
        }

        /// <summary>
        /// The page count and each page's content come from this list, indexed by pager position.
        /// </summary>
        public List<MenuItem> PersonsList { get; set; }
        public override int Count
        {
            get { return PersonsList.Count; }
        }



        /// <summary>
        /// -2 is PagerAdapter.POSITION_NONE. Every existing page is treated as gone after
        /// NotifyDataSetChanged, so the pager destroys and rebuilds them all from the current list.
        /// </summary>
        public override int GetItemPosition(Java.Lang.Object @object)
        {
            return -2;
        }





        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            
            // Starts as null, so each call inflates a new page; the holder is still kept in the
            // page's Tag.
            View horizotalPager = null;
            try
            {
                ClaritiHelpViewHolder claritiHelpViewHolder = null;
                MenuItem item = PersonsList[position];

				{

					if (horizotalPager == null)
					{
						LayoutInflater vi = (LayoutInflater)container.Context.GetSystemService(Context.LayoutInflaterService);

						// Inflated with no parent; size is given explicitly when the page is added
						// to the container below.
						horizotalPager = vi.Inflate(Resource.Layout.view_hepl_screens_pager, null);

						claritiHelpViewHolder = new ClaritiHelpViewHolder();

						claritiHelpViewHolder.Title = horizotalPager.FindViewById(Resource.Id.txt_footer_title) as TextView;

						claritiHelpViewHolder.Description = horizotalPager.FindViewById<TextView>(Resource.Id.txt_footer_description);

						claritiHelpViewHolder.LinearHelpInfo = horizotalPager.FindViewById<LinearLayout>(Resource.Id.linear_help_info);

						claritiHelpViewHolder.LinearGetStartInfo = horizotalPager.FindViewById<LinearLayout>(Resource.Id.linear_get_start_info);

						claritiHelpViewHolder.BackgroundView = horizotalPager.FindViewById<LinearLayout>(Resource.Id.main_root_view);

                        claritiHelpViewHolder.BtnGetStart = horizotalPager.FindViewById<Button>(Resource.Id.btn_get_start_app);

                        claritiHelpViewHolder.CheckDontShow = horizotalPager.FindViewById<CheckBox>(Resource.Id.check_do_not_show);

                        claritiHelpViewHolder.BtnGetStart.Click -= delegate (object obj, EventArgs sen)
                        {
                            GetStartClarityApp_Click(obj, sen, horizotalPager);


                        };

                        // The delegate captures this page's view, so the click handler can find
                        // this page's own do-not-show checkbox.
                        claritiHelpViewHolder.BtnGetStart.Click += delegate (object obj, EventArgs sen)
                        {

                            GetStartClarityApp_Click(obj, sen, horizotalPager);

                        };
                        Utility.SetTypeFaceRobotoLight(this.activity, claritiHelpViewHolder.Description,"",TypefaceStyle.Normal);
                  
						Utility.SetTypeFaceRobotoLight(this.activity, claritiHelpViewHolder.Title, "", TypefaceStyle.Normal);



						horizotalPager.Tag = claritiHelpViewHolder;


					}
					else
						claritiHelpViewHolder = (ClaritiHelpViewHolder)horizotalPager.Tag;

					claritiHelpViewHolder.Description.Visibility = Android.Views.ViewStates.Visible;

					claritiHelpViewHolder.Title.Visibility = Android.Views.ViewStates.Visible;

					// Title and description are set for every page, including the last one, before
					// the panels are chosen.
					claritiHelpViewHolder.Description.Text = item.Description;



					claritiHelpViewHolder.Title.Text = item.Title;


					// The last item shows the get-started panel and hides the help panel. The
					// other items do the reverse and get the font and size handling below.
					if (item.isLast)
					{
						claritiHelpViewHolder.LinearGetStartInfo.Visibility = Android.Views.ViewStates.Visible;
						claritiHelpViewHolder.LinearHelpInfo.Visibility = Android.Views.ViewStates.Gone;

					}
					else
					{
						claritiHelpViewHolder.LinearGetStartInfo.Visibility = Android.Views.ViewStates.Gone;
						claritiHelpViewHolder.LinearHelpInfo.Visibility = Android.Views.ViewStates.Visible;
						claritiHelpViewHolder.Description.Text = item.Description;
						Utility.SetTypeFaceRobotoLight(this.activity, claritiHelpViewHolder.Title, "", TypefaceStyle.Normal);
						Utility.SetTypeFaceRobotoLight(this.activity, claritiHelpViewHolder.Description, "", TypefaceStyle.Normal);
         				
						// Only items whose ImageUrl1 is 0 get the title size and script-dependent
						// styling.
						if (item.ImageUrl1 == 0)
						{
							// The TextSize property uses scaled pixels (sp).
							claritiHelpViewHolder.Title.TextSize = 23;

							// Text that passes the check keeps Roboto Light. Other text uses the
							// Malana typeface with 43 dip titles and 58 dip descriptions.
							if (Utility.CheckIsTeluguOrEnglishText(item.Title))
							{

							
								Utility.SetTypeFaceRobotoLight(this.activity, claritiHelpViewHolder.Title, "", TypefaceStyle.Normal);
							
								Utility.SetTypeFaceRobotoLight(this.activity, claritiHelpViewHolder.Description, "", TypefaceStyle.Normal);
							}
							else
							{
							
								Utility.SetTypeFaceMalana(this.activity, claritiHelpViewHolder.Title, TypefaceStyle.Normal);
								// -2 is LayoutParams.WrapContent for both width and height. The
								// title gets a 15 px top margin.
								Android.Widget.LinearLayout.LayoutParams marginParams = new Android.Widget.LinearLayout.LayoutParams(-2, -2);
								marginParams.SetMargins(0, 15, 0, 0);

								claritiHelpViewHolder.Title.SetTextSize(Android.Util.ComplexUnitType.Dip, 43);
								claritiHelpViewHolder.Description.SetTextSize(Android.Util.ComplexUnitType.Dip, 58);

                                claritiHelpViewHolder.Title.LayoutParameters = marginParams;

								Android.Widget.LinearLayout.LayoutParams marginParams1 = new Android.Widget.LinearLayout.LayoutParams(-2, -2);
								// A -55 px top margin pulls the description up toward the title to
								// close the gap left by the larger font.
								marginParams1.SetMargins(0, -55, 0, 0);

                                claritiHelpViewHolder.Description.LayoutParameters = marginParams1;
								Utility.SetTypeFaceMalana(this.activity, claritiHelpViewHolder.Description, TypefaceStyle.Normal);
							}

						}
          }
					// Every page, including the last one, gets its background from the item's
					// ImageUrl resource.
					claritiHelpViewHolder.BackgroundView.SetBackgroundResource(item.ImageUrl);
				}

				(container).AddView(horizotalPager, Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.WrapContent);
				// The page view is itself the key object that DestroyItem and IsViewFromObject
				// receive.
				return horizotalPager;
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("YUVA KERATALU", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, this.activity);
            }

            // Reached only after an exception; it returns whatever page was built so far, which is
            // null if inflation failed.
            return horizotalPager;
        }

        /// <summary>
        /// Keeps the default width, one full pager width per page.
        /// </summary>
        public override float GetPageWidth(int position)
        {
            return base.GetPageWidth(position);
        }


        /// <summary>
        /// The object is the view returned by InstantiateItem, so removing it from the container
        /// releases the page.
        /// </summary>
        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            try
            {
                (container).RemoveView((View)@object);
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("YUVA KERATALU", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, this.activity);
            }
        }
        /// <summary>
        /// CallBack On View RAceched OrNot
        /// </summary>
        /// <param name="view">View.</param>
        /// <param name="object">Object.</param>
        public override bool IsViewFromObject(View view, Java.Lang.Object @object)
        {
            try
            {
                // Identity check: a page matches only the exact view instance created for it.
                return view == @object;
            }
            catch {

            }
            return false;
        }



        private void GetStartClarityApp_Click(object sender, EventArgs e, View view)
        {
            try
            {
              // A null or empty preference sends the user to LoginActivity; any stored value sends
              // them to HomeActivity.
              string iitials= Utility.GetUserPreference("INITIALSCREENS");
			  if (string.IsNullOrEmpty(iitials))
			  {


                  // The next screen is started before the checkbox is read. The preference write
                  // and Finish still run after it.
                  activity.StartActivity(new Intent(this.activity, typeof(LoginActivity)));

                  CheckBox checkBox = view.FindViewById<CheckBox>(Resource.Id.check_do_not_show);
                 
				  if (checkBox.Checked)
				  {
					  
                       // Stores the Login value of HelpScreens as its number in string form, so
                       // later calls take the HomeActivity branch.
                       Utility.SetUserPreference("INITIALSCREENS",((int)HelpScreens.Login).ToString());
				  }
                     // Finishing the tour activity removes it from the back stack, so Back does
                     // not return to the tour.
                     this.activity.Finish();
			  }
			  else
			  {
				  this.activity.StartActivity(new Intent(this.activity, typeof(HomeActivity)));
                  CheckBox checkBox = view.FindViewById<CheckBox>(Resource.Id.check_do_not_show);

                  if (checkBox.Checked)
                  {
					  // Here the Home value is stored, replacing the earlier preference, only when
					  // the box is checked.
					  Utility.SetUserPreference("INITIALSCREENS", ((int)HelpScreens.Home).ToString());
                  }
                  this.activity.Finish();
			  }

              
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this.activity);
            }
        }


        /// <summary>
        /// Clarity Help ViewHolder
        /// </summary>
        private class ClaritiHelpViewHolder : Java.Lang.Object
        {
            /// <summary>
            /// Page heading; its font and size depend on the item and on the script check.
            /// </summary>
            public TextView Title { get; set; }

            public TextView Description { get; set; }
            
            public ImageView ImageItem { get; set; }
            public ImageView ImageItem1 { get; set; }

            public LinearLayout LinearHelpInfo { get; set; }

            public LinearLayout LinearGetStartInfo { get; set; }

            /// <summary>
            /// Root layout of the page; it takes the item's background resource.
            /// </summary>
            public LinearLayout BackgroundView { get; set; }

            public Button BtnGetStart { get; set; }
            /// <summary>
            /// Read on click through the page view, not through this holder.
            /// </summary>
            public CheckBox CheckDontShow { get; set; }
        }
    }
}
