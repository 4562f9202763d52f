/*
 * Defines three event argument types, each holding the Java.Util.Date from a date-selected,
 * date-unselected or invalid-date callback, set once in the constructor and read through Date. The
 * listener implementors in CalendarPickerView create a new one for each Java callback.
 */
using System;

namespace Garsaro.RangeDatePicker {

	public partial class CalendarPickerView {

		public class DateSelectedEventArgs : EventArgs {
			private Java.Util.Date date;
			public DateSelectedEventArgs (Java.Util.Date date)
			{
				this.date = date;
			}

			public Java.Util.Date Date {
				get { return date; }
			}
		}

		public class DateUnselectedEventArgs : EventArgs {
			private Java.Util.Date date;
			public DateUnselectedEventArgs (Java.Util.Date date)
			{
				this.date = date;
			}

			public Java.Util.Date Date {
				get { return date; }
			}
		}

		public class InvalidDateSelectedEventArgs : EventArgs {
			private Java.Util.Date date;
			public InvalidDateSelectedEventArgs (Java.Util.Date date)
			{
				this.date = date;
			}

			public Java.Util.Date Date {
				get { return date; }
			}
		}
	}
}
