/*
 * Adds int-list overloads of DeactivateDates and WithDeactivateDates that box the values with
 * ToJavaList and forward to the Java.Lang.Integer list overloads.
 */
using System;

namespace Garsaro.RangeDatePicker
{
	public partial class CalendarPickerView
	{

		partial class FluentInitializer
		{
			public FluentInitializer WithDeactivateDates (global::System.Collections.Generic.IList<int> deactivateDates) => WithDeactivateDates (CalendarPickerView.ToJavaList (deactivateDates));
		}

		public void DeactivateDates (global::System.Collections.Generic.IList<int> deactivatedDates) => DeactivateDates (ToJavaList (deactivatedDates));

		/// <summary>
		/// Keeps the input order, e.g. [1, 7] gives Integer(1), Integer(7); a null list throws at
		/// Count.
		/// </summary>
		static global::System.Collections.Generic.List<Java.Lang.Integer> ToJavaList (global::System.Collections.Generic.IList<int> dotNetList)
		{
			var list = new global::System.Collections.Generic.List<Java.Lang.Integer> (dotNetList.Count);
			for (int i = 0; i < dotNetList.Count; i++)
				list.Add (new Java.Lang.Integer (dotNetList [i]));

			return list;
		}
	}
}
