/*
 * Plain holder for the fields of a verification request, with each property backed by a private
 * field and no logic of its own. Property names use lowercase with underscores, so any name-based
 * mapper must see keys spelled exactly that way.
 */
using System;
using System.Collections.Generic;

namespace Project9Entities.Entities
{
	public class VerificationRequest
	{
		string _request_id;

		public string request_id {
			get{ return _request_id; }
			set{ _request_id = value; }
		}

		string _account_id;

		public string account_id {
			get{ return _account_id; }
			set{ _account_id = value; }
		}


		string _status;

		public string status {
			get{ return _status; }
			set{ _status = value; }
		}

		string _number;

		public string number {
			get{ return _number; }
			set{ _number = value; }
		}

		/// <summary>
		/// Price is a string, as are all the date fields below, so callers parse amounts and times
		/// themselves.
		/// </summary>
		string _price;

		public string price {
			get{ return _price; }
			set{ _price = value; }
		}

		string _currency;

		public string currency {
			get{ return _currency; }
			set{ _currency = value; }
		}

		string _sender_id;

		public string sender_id {
			get{ return _sender_id; }
			set{ _sender_id = value; }
		}

		string _date_submitted;

		public string date_submitted {
			get{ return _date_submitted; }
			set{ _date_submitted = value; }
		}

		string _date_finalized;

		public string date_finalized {
			get{ return _date_finalized; }
			set{ _date_finalized = value; }
		}

		string _first_event_date;

		public string first_event_date {
			get{ return _first_event_date; }
			set{ _first_event_date = value; }
		}

		string _last_event_date;

		public string last_event_date {
			get{ return _last_event_date; }
			set{ _last_event_date = value; }
		}

		/// <summary>
		/// Entries are plain objects with no shape enforced here; the list stays null until
		/// assigned.
		/// </summary>
		List<Object> _checks;

		public List<Object> checks {
			get{ return _checks; }
			set{ _checks = value; }
		}

		string _error_text;

		public string error_text {
			get{ return _error_text; }
			set{ _error_text = value; }
		}

		string _verification_type;

		public string verification_type {
			get{ return _verification_type; }
			set{ _verification_type = value; }
		}

	}
}
