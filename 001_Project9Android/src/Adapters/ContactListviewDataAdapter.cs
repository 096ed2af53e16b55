/*
 * Turns a letter-keyed dictionary of contacts into one flat list view, with a header row before
 * each letter's contacts. The constructor walks the dictionary once and fills three structures in
 * step: the headers ArrayAdapter of letters, the sections map of per-letter adapters, and rows.
 * Rows is the flat sequence of Header markers and PeopleClientModel items that Count, GetView,
 * GetItemViewType and IsEnabled index into. GetView draws contacts from a ContactRow layout and
 * hands header positions to the headers adapter. GetHeaderView and the section methods give
 * callers header views and the list of letters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Project9Android;
using Project9Android.Util;
using Project9Entities.OperationalEntities;

namespace Project9Android.Adapters
{
    public class ContactListviewDataAdapter : BaseAdapter<PeopleClientModel>
    {
        /// <summary>
        /// These are the view type ids that GetItemViewType returns. The ListView recycles views
        /// per type, so header rows and contact rows are not handed each other's views.
        /// </summary>
        private const int TypeSectionHeader = 0;
        private const int TypeSectionSample = 1;
        private readonly BaseActivity context;
        /// <summary>
        /// The letters for GetSections, filled once at the end of the constructor.
        /// </summary>
        private Java.Lang.Object[] sectionLetters;
        private readonly ArrayAdapter<string> headers;

        /// <summary>
        /// Gets or sets the contacts groups list.
        /// </summary>
        /// <value>The contacts groups list.</value>
        public Dictionary<Char, List<PeopleClientModel>> contactsGroupsList
        {
            get;
            set;
        }
        /// <summary>
        /// For each key, this holds a Header followed by that letter's contacts. For example, {'A':
        /// [a1, a2], 'B': [b1]} gives [Header A(0), a1, a2, Header B(1), b1], so Count is 5.
        /// </summary>
        private readonly IList<object> rows = new List<object>();
	    /// <summary>
	    /// The map is keyed by the letter as a string. Its count after each Add provides the new
	    /// header's SectionIndex.
	    /// </summary>
	    private readonly Dictionary<string, IAdapter> sections = new Dictionary<string, IAdapter>();

        /// <summary>
        /// Initializes a new instance of the <see cref="Project9Android.Adapters.ContactListviewDataAdapter"/> class.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="contactList">Contact list.</param>
        public ContactListviewDataAdapter(BaseActivity context, Dictionary<Char, List<PeopleClientModel>> contactList)
        {
            this.context = context;
            headers = new ArrayAdapter<string>(context, Resource.Layout.SingleContactList, Resource.Id.contactrowItem_txtContactName);
            contactsGroupsList = contactList;
            rows = new List<object>();
            // Keys are taken in the dictionary's enumeration order, and that order fixes the order
            // of rows, headers and letters alike.
            foreach (var item in contactsGroupsList.Keys)
            {
                headers.Add(item);
                sections.Add(item.ToString(), new ArrayAdapter<PeopleClientModel>(context, Android.Resource.Layout.SimpleListItem1, contactsGroupsList[item]));
                // sections.Count - 1 equals the index just added to headers, because both grow by
                // one for each key.
                rows.Add(new Header { Name = item.ToString(), SectionIndex = sections.Count - 1 });
                foreach (var child in contactsGroupsList[item])
                {
                    rows.Add(child);
                }
            }
            sectionLetters = GetSectionLetters();
        }

        /// <summary>
        /// The cast fails on a header position, so callers must pass the position of a contact; the
        /// indexer below has the same rule.
        /// </summary>
        public PeopleClientModel GetSample(int position)
        {
            return (PeopleClientModel)rows[position];
        }

        public override PeopleClientModel this[int position] => (PeopleClientModel) rows[position];
        /// <summary>
        /// This is one type for headers plus each section adapter's type count. An ArrayAdapter
        /// reports 1, so two letters give 1 + 2 = 3, which covers both ids that GetItemViewType
        /// returns.
        /// </summary>
        public override int ViewTypeCount => TypeSectionSample + sections.Values.Sum(adapter => adapter.ViewTypeCount);

   
        public override int GetItemViewType(int position) => rows[position] is Header ? TypeSectionHeader : TypeSectionSample;
   
        public override long GetItemId(int position) => position;

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        public override int Count => rows.Count;

        public override bool AreAllItemsEnabled() => true;

        /// <summary>
        /// Header rows are disabled, so they cannot be selected or clicked.
        /// </summary>
        public override bool IsEnabled(int position) => !(rows[position] is Header);

        /// <summary>
        /// Gets the view.
        /// </summary>
        /// <returns>The view.</returns>
        /// <param name="position">Position.</param>
        /// <param name="convertView">Convert view.</param>
        /// <param name="parent">Parent.</param>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            try
            {
                ViewHolder viewHolder = null;
                var originalElement = rows[position];
                // A ContactRow is inflated even for a header position, because the header branch
                // hands this non-null view to headers.GetView. An ArrayAdapter fills a view it is
                // given rather than inflating its own.
                if (convertView == null)
                {
                    viewHolder = new ViewHolder();
                    convertView = ((Android.App.Activity)context).LayoutInflater.Inflate(Resource.Layout.ContactRow, parent, false);
                    viewHolder.ContactName = convertView.FindViewById<TextView>(Resource.Id.contactrowItem_txtContactName);
                    viewHolder.MobileNumber = convertView.FindViewById<TextView>(Resource.Id.contactrowItem_txtMobileNumber);
                    Utility.SetTypeFacePoppinsLight(context, viewHolder.ContactName);
                    Utility.SetTypeFacePoppinsLight(context, viewHolder.MobileNumber);
                    convertView.Tag = viewHolder;
                }
                else
                {
                    viewHolder = (ViewHolder)convertView.Tag;
                }
                if (originalElement is Header)
                {
                    // The headers adapter writes the letter at SectionIndex into the
                    // contactrowItem_txtContactName view of this row. The row is then made
                    // unclickable and its singlecontactlist_linearlayout view is hidden.
                    convertView = headers.GetView(((Header)originalElement).SectionIndex, convertView, parent);
                    convertView.Clickable = false;
                    convertView.LongClickable = false;
                    var linearLayout = convertView.FindViewById<LinearLayout>(Resource.Id.singlecontactlist_linearlayout);
                    linearLayout.Visibility = ViewStates.Gone;
                    return convertView;
                }
                viewHolder.ContactName.Text = ((PeopleClientModel)originalElement).Name;
                // The name's background is reset to white on every bind.
                viewHolder.ContactName.SetBackgroundColor(Color.White);
                viewHolder.MobileNumber.Text = ((PeopleClientModel)originalElement).MobileNumber;
            }
            catch (Exception e)
            {
                // Errors are only logged, with an empty tag, and the view is returned as it stood.
                Android.Util.Log.Error("", e.Message);
            }
            return convertView;
        }

        private class ViewHolder : Java.Lang.Object
        {
            public TextView ContactName;
            public TextView MobileNumber { get; set; }

        }

        /// <summary>
        /// Each row position is its own header id.
        /// </summary>
        public long GetHeaderId(int position)
        {
            return (position);
        }

        /// <summary>
        /// Gets the header view.
        /// </summary>
        /// <returns>The header view.</returns>
        /// <param name="position">Position.</param>
        /// <param name="convertView">Convert view.</param>
        /// <param name="parent">Parent.</param>
        public View GetHeaderView(int position, View convertView, ViewGroup parent)
        {
            try
            {
                ViewHolder viewHolder;
                // Only header positions work here. For a contact row the Header cast throws, which
                // is caught and logged, and the view comes back unfilled.
                var item = rows[position];
                if (convertView == null)
                {
                    viewHolder = new ViewHolder();
                    convertView = ((Android.App.Activity)context).LayoutInflater.Inflate(Resource.Layout.SingleContactList, parent, false);
                    viewHolder.ContactName = convertView.FindViewById<TextView>(Resource.Id.contactrowItem_txtContactName);
                    viewHolder.MobileNumber = convertView.FindViewById<TextView>(Resource.Id.contactrowItem_txtMobileNumber);
                    convertView.Tag = viewHolder;
                }
                else
                {
                    viewHolder = (ViewHolder)convertView.Tag;
                }
                var text = ((Header)item).Name;
                viewHolder.ContactName.Text = text;
                viewHolder.ContactName.Visibility = ViewStates.Visible;
            }
            catch (Exception e)
            {
                Android.Util.Log.Error("Error", e.Message);
            }
            return (convertView);
        }

        /// <summary>
        /// Both position mappings return their argument unchanged.
        /// </summary>
        public int GetPositionForSection(int sectionIndex) => sectionIndex;

        /// <summary>
        /// Gets the section for position.
        /// </summary>
        /// <returns>The section for position.</returns>
        /// <param name="position">Position.</param>
        public int GetSectionForPosition(int position) => position;

        /// <summary>
        /// Gets the sections.
        /// </summary>
        /// <returns>The sections.</returns>
        public Java.Lang.Object[] GetSections() => sectionLetters;

        /// <summary>
        /// Gets the index of the section letters.
        /// </summary>
        /// <returns>The section letters.</returns>
        private Java.Lang.Object[] GetSectionLetters()
	    {
	        // The array is sized from headers, which received one entry per dictionary key, so it
	        // has the same length as the key array.
	        var letters = new Java.Lang.Object[headers.Count];
            var headers1 =  contactsGroupsList.Keys.ToArray();
            for (var i = 0; i < letters.Length; i++)
	        {
	            // Each char key is boxed into a Java object; keys 'A' and 'B' give ['A', 'B'].
	            letters[i] = headers1[i];
            }
	        return letters;
	    }
    }
    /// <summary>
    /// This marks a header row in rows. Name is the letter as text and SectionIndex is its position
    /// in the headers adapter.
    /// </summary>
    public class Header
    {
        public string Name { get; set; }
        public int SectionIndex { get; set; }
    }
}
