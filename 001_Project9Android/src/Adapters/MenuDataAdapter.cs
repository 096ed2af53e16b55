/*
 * Builds the rows of a menu list from MenuItem entries, each of which carries its title, icon
 * resource, colors, font size and font weight. GetView inflates menu_item_layout only when no row
 * is recycled. It then looks up the views and applies every setting on each call, so a reused row
 * never keeps the look of the item it showed before.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using Project9Android.Util;
using Project9Android.Models;

namespace Project9Android.Adapters
{
    public class MenuDataAdapter : BaseAdapter<MenuItem>
    {
        private Activity context;
        public MenuDataAdapter(Activity activity, List<MenuItem> menuList)
        {
            this.context = activity;
            this.MenuItemList = menuList;
        }

        public List<MenuItem> MenuItemList
        {
            get;
            set;
        }

        public override int Count
        {
            get
            {
                // Reads MenuItemList directly, so the list must be set before the adapter is
                // attached.
                return this.MenuItemList.Count;
            }
        }

        public override MenuItem this[int position]
        {
            get
            {
                return this.MenuItemList[position];
            }
        }

        public override long GetItemId(int position)
        {
            return position;
        }


        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            try
            {
                if (convertView == null)
                    convertView = LayoutInflater.From (this.context).Inflate(Resource.Layout.menu_item_layout, null);
                var adminImage = convertView.FindViewById(Resource.Id.menu_admin_setting_image) as ImageView;
                var title = convertView.FindViewById(Resource.Id.optionMenuTitle) as TextView;
                var titleLayout = convertView.FindViewById(Resource.Id.titleLayout) as LinearLayout;
                var listIndicator = convertView.FindViewById(Resource.Id.titleIndicator);
                var tooltipLayout = convertView.FindViewById(Resource.Id.tooltipLayout) as LinearLayout;
                var addNewIndicator = convertView.FindViewById<ImageView>(Resource.Id.addNewIndicator);
                var background = convertView.FindViewById<LinearLayout>(Resource.Id.menu_background);
                var menuItem = this.MenuItemList[position];
                title.Text = menuItem.Title;
                // ImageUrl holds a drawable resource id, and 0 means the item has no icon.
                if (menuItem.ImageUrl == 0)
                {
                    adminImage.Visibility = ViewStates.Gone;
                }
                else
                {
                    adminImage.SetColorFilter(Color.ParseColor("#000000"));
                    adminImage.Visibility = ViewStates.Visible;
                }
                // TextColor tints the icon, the title and the add-new indicator in both branches
                // above.
                adminImage.SetColorFilter(menuItem.TextColor);
                title.SetTextColor(menuItem.TextColor);
                // SlideIndicator colors the indicator bar and SelectBackGroundIndicator the row
                // background, so the selected look comes entirely from the item's colors.
                listIndicator.SetBackgroundColor(menuItem.SlideIndicator);
                background.SetBackgroundColor(menuItem.SelectBackGroundIndicator);
                addNewIndicator.SetColorFilter(menuItem.TextColor);
                // When ImageUrl is 0, this clears the image on the hidden icon.
                adminImage.SetImageResource(menuItem.ImageUrl);
                tooltipLayout.Visibility = ViewStates.Visible;
                // FontSize is in scaled pixels, so it follows the user's system text size.
                title.SetTextSize(ComplexUnitType.Sp, menuItem.FontSize);
                titleLayout.SetBackgroundColor(Color.White);
                Utility.SetTypeFaceRobotoLight(context, title, string.Empty, menuItem.FontWeight);
            }
            catch (Exception ex)
            {
                Log.Error("Error", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, context);
            }
            // After an exception the row is returned as far as it was filled in.
            return convertView;
        }
    }
}
