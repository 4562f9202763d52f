/*
 * Binds a Java calendar list view to managed code in two directions. Calling into Java, each
 * member caches its Java method ID on first use, packs its arguments into a stack-allocated JValue
 * array and calls the Java method, virtually for the exact binding type and non-virtually on
 * ThresholdClass for a managed subclass. Calling back from Java, static n_ methods, reached
 * through delegates that the Get...Handler methods create lazily, resolve the managed peer and run
 * the virtual managed member, so subclass overrides take effect. The Init overloads return a
 * FluentInitializer whose chainable methods configure the picker. Listener interfaces get Invoker
 * wrappers for Java implementations and Implementor classes that raise the DateSelected,
 * DateUnselected and InvalidDateSelected events.
 */
using System;
using Android.Runtime;
using System.Collections.Generic;

namespace Garsaro.RangeDatePicker
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.garsaro.rangedatepicker']/class[@name='CalendarPickerView']"
	[global::Android.Runtime.Register ("com/garsaro/rangedatepicker/CalendarPickerView", DoNotGenerateAcw=true)]
	public partial class CalendarPickerView : global::Android.Widget.ListView
	{

		/// <summary>
		/// Cache slot for the Java class reference; FindClass fills it through the ref parameter on
		/// first use of class_ref, and later reads reuse it instead of looking the class up by name
		/// again.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/garsaro/rangedatepicker/CalendarPickerView", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType mark where this binding ends and managed subclasses
		/// begin: members compare GetType() with ThresholdType and, for a subclass, call the Java
		/// method non-virtually on ThresholdClass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override System.Type ThresholdType {
			get { return typeof (CalendarPickerView); }
		}

		/// <summary>
		/// Used to wrap a Java object that already exists; the handle and its ownership mode go
		/// straight to the base constructor and no Java constructor runs.
		/// </summary>
		protected CalendarPickerView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Method ID of the (Context, AttributeSet) Java constructor, looked up only on the
		/// exact-type path and then kept for all later instances.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_;

		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
		public unsafe CalendarPickerView (global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means a Java instance is already attached to this managed object,
			// so creating a second one must be skipped.
			if (Handle != IntPtr.Zero)
				return;

			// Arguments go into the JValue array in Java parameter order: context first, then
			// attrs.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (context);
			__args [1] = new JValue (attrs);
			// For a managed subclass the Java class registered for GetType() is instantiated,
			// found by type and constructor signature, so the subclass's own Java counterpart is
			// created rather than the base class.
			if (GetType () != typeof (CalendarPickerView)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Landroid/util/AttributeSet;)V", __args),
						JniHandleOwnership.TransferLocalRef);
				// Creation is split in two: SetHandle attaches the new Java object before
				// FinishCreateInstance runs the Java constructor body, so the constructor already
				// runs with this managed object registered against the handle.
				JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Landroid/util/AttributeSet;)V", __args);
				return;
			}

			// Exact-type path: the constructor ID is cached in a static field on first use and the
			// object is created from class_ref.
			if (id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_ == IntPtr.Zero)
				id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Landroid/util/AttributeSet;)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_, __args);
		}

		/// <summary>
		/// Named as the connector in the Decorators getter's Register attribute; when Java calls
		/// getDecorators on a managed subclass, the call arrives through this delegate at
		/// n_GetDecorators. It is built once and then returned from the cache.
		/// </summary>
		static Delegate cb_getDecorators;
		static Delegate GetGetDecoratorsHandler ()
		{
			if (cb_getDecorators == null)
				cb_getDecorators = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDecorators);
			return cb_getDecorators;
		}

		/// <summary>
		/// Resolves the managed peer without taking ownership of Java's reference, reads the
		/// virtual Decorators property so any override answers, and hands the list back as a local
		/// JNI reference for the Java caller.
		/// </summary>
		static IntPtr n_GetDecorators (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<CalendarPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaList<ICalendarCellDecorator>.ToLocalJniHandle (__this.Decorators);
		}

		static Delegate cb_setDecorators_Ljava_util_List_;
		static Delegate GetSetDecorators_Ljava_util_List_Handler ()
		{
			if (cb_setDecorators_Ljava_util_List_ == null)
				cb_setDecorators_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetDecorators_Ljava_util_List_);
			return cb_setDecorators_Ljava_util_List_;
		}

		/// <summary>
		/// The incoming list reference belongs to the Java caller, hence DoNotTransfer; assigning
		/// it through the virtual setter lets a subclass override see the new decorators.
		/// </summary>
		static void n_SetDecorators_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_decorators)
		{
			var __this = global::Java.Lang.Object.GetObject<CalendarPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var decorators = global::Android.Runtime.JavaList<ICalendarCellDecorator>.FromJniHandle (native_decorators, JniHandleOwnership.DoNotTransfer);
			__this.Decorators = decorators;
		}

		static IntPtr id_getDecorators;
		static IntPtr id_setDecorators_Ljava_util_List_;
		/// <summary>
		/// Reads and writes the Java decorator list. The getter wraps the returned java.util.List
		/// with JavaList.FromJniHandle, which takes over the local reference; the setter converts
		/// value to a local reference, passes it as the single argument and frees it in finally
		/// even when the Java call throws.
		/// </summary>
		public virtual unsafe IList<ICalendarCellDecorator> Decorators {
			[Register ("getDecorators", "()Ljava/util/List;", "GetGetDecoratorsHandler")]
			get {
				if (id_getDecorators == IntPtr.Zero)
					id_getDecorators = JNIEnv.GetMethodID (class_ref, "getDecorators", "()Ljava/util/List;");
				// Exact binding type: call virtually through the cached ID. A managed subclass
				// calls getDecorators non-virtually on ThresholdClass, so the Java implementation
				// runs instead of re-entering the subclass override through n_GetDecorators, which
				// would recurse without end. The subclass path looks the method ID up again on
				// every call.
				if (GetType () == ThresholdType)
					return global::Android.Runtime.JavaList<ICalendarCellDecorator>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_getDecorators), JniHandleOwnership.TransferLocalRef);
				else
					return global::Android.Runtime.JavaList<ICalendarCellDecorator>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDecorators", "()Ljava/util/List;")), JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setDecorators", "(Ljava/util/List;)V", "GetSetDecorators_Ljava_util_List_Handler")]
			set {
				if (id_setDecorators_Ljava_util_List_ == IntPtr.Zero)
					id_setDecorators_Ljava_util_List_ = JNIEnv.GetMethodID (class_ref, "setDecorators", "(Ljava/util/List;)V");
				// Converted before the try, so finally frees exactly the reference that was
				// created, whichever dispatch path runs.
				IntPtr native_value = global::Android.Runtime.JavaList<ICalendarCellDecorator>.ToLocalJniHandle (value);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_value);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod (Handle, id_setDecorators_Ljava_util_List_, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setDecorators", "(Ljava/util/List;)V"), __args);
				} finally {
					// Local references occupy slots in the JNI local reference table of the
					// current native frame, so each one created for an argument is deleted once
					// the call returns.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		static Delegate cb_getSelectedDate;
		static Delegate GetGetSelectedDateHandler ()
		{
			if (cb_getSelectedDate == null)
				cb_getSelectedDate = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSelectedDate);
			return cb_getSelectedDate;
		}

		/// <summary>
		/// Returns the managed SelectedDate, which may come from an override, converted to a local
		/// reference that the Java caller receives.
		/// </summary>
		static IntPtr n_GetSelectedDate (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<CalendarPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SelectedDate);
		}

		static IntPtr id_getSelectedDate;
		/// <summary>
		/// Single selected date from Java's getSelectedDate; the local reference the call returns
		/// goes to GetObject with TransferLocalRef, so the managed wrapper owns and releases it.
		/// </summary>
		public virtual global::Java.Util.Date SelectedDate {
			[Register ("getSelectedDate", "()Ljava/util/Date;", "GetGetSelectedDateHandler")]
			get {
				if (id_getSelectedDate == IntPtr.Zero)
					id_getSelectedDate = JNIEnv.GetMethodID (class_ref, "getSelectedDate", "()Ljava/util/Date;");
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (JNIEnv.CallObjectMethod (Handle, id_getSelectedDate), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getSelectedDate", "()Ljava/util/Date;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getSelectedDates;
		static Delegate GetGetSelectedDatesHandler ()
		{
			if (cb_getSelectedDates == null)
				cb_getSelectedDates = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSelectedDates);
			return cb_getSelectedDates;
		}

		/// <summary>
		/// Java asks a managed subclass for its selected dates; the managed list from the virtual
		/// getter is turned into a java.util.List local reference.
		/// </summary>
		static IntPtr n_GetSelectedDates (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<CalendarPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaList<global::Java.Util.Date>.ToLocalJniHandle (__this.SelectedDates);
		}

		static IntPtr id_getSelectedDates;
		/// <summary>
		/// All selected dates as an IList wrapped by JavaList.FromJniHandle, which takes over the
		/// local reference returned by getSelectedDates; no date-by-date conversion happens in this
		/// getter.
		/// </summary>
		public virtual IList<global::Java.Util.Date> SelectedDates {
			[Register ("getSelectedDates", "()Ljava/util/List;", "GetGetSelectedDatesHandler")]
			get {
				if (id_getSelectedDates == IntPtr.Zero)
					id_getSelectedDates = JNIEnv.GetMethodID (class_ref, "getSelectedDates", "()Ljava/util/List;");
				if (GetType () == ThresholdType)
					return global::Android.Runtime.JavaList<global::Java.Util.Date>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_getSelectedDates), JniHandleOwnership.TransferLocalRef);
				else
					return global::Android.Runtime.JavaList<global::Java.Util.Date>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getSelectedDates", "()Ljava/util/List;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Connector delegate for clearHighlightedDates; the Action takes only the JNI environment
		/// and the instance because the Java method has no parameters and returns void.
		/// </summary>
		static Delegate cb_clearHighlightedDates;
		static Delegate GetClearHighlightedDatesHandler ()
		{
			if (cb_clearHighlightedDates == null)
				cb_clearHighlightedDates = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ClearHighlightedDates);
			return cb_clearHighlightedDates;
		}

		static void n_ClearHighlightedDates (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<CalendarPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Runs the virtual managed method, so a subclass override handles the call that Java
			// made.
			__this.ClearHighlightedDates ();
		}

		static IntPtr id_clearHighlightedDates;
		/// <summary>
		/// No arguments are marshalled, so the JValue-free CallVoidMethod overloads are used and
		/// the method needs no unsafe block or stackalloc.
		/// </summary>
		[Register ("clearHighlightedDates", "()V", "GetClearHighlightedDatesHandler")]
		public virtual void ClearHighlightedDates ()
		{
			if (id_clearHighlightedDates == IntPtr.Zero)
				id_clearHighlightedDates = JNIEnv.GetMethodID (class_ref, "clearHighlightedDates", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_clearHighlightedDates);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "clearHighlightedDates", "()V"));
		}

		static Delegate cb_clearSelectedDates;
		static Delegate GetClearSelectedDatesHandler ()
		{
			if (cb_clearSelectedDates == null)
				cb_clearSelectedDates = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ClearSelectedDates);
			return cb_clearSelectedDates;
		}

		/// <summary>
		/// Bridges Java's clearSelectedDates into the managed ClearSelectedDates, where an override
		/// can add its own handling.
		/// </summary>
		static void n_ClearSelectedDates (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<CalendarPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ClearSelectedDates ();
		}

		static IntPtr id_clearSelectedDates;
		/// <summary>
		/// Same dispatch as ClearHighlightedDates with its own ID in id_clearSelectedDates. The
		/// cache is a plain static write without locking; concurrent first calls may each look the
		/// ID up, and both store the same value.
		/// </summary>
		[Register ("clearSelectedDates", "()V", "GetClearSelectedDatesHandler")]
		public virtual void ClearSelectedDates ()
		{
			if (id_clearSelectedDates == IntPtr.Zero)
				id_clearSelectedDates = JNIEnv.GetMethodID (class_ref, "clearSelectedDates", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_clearSelectedDates);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "clearSelectedDates", "()V"));
		}

		static Delegate cb_deactivateDates_Ljava_util_ArrayList_;
		static Delegate GetDeactivateDates_Ljava_util_ArrayList_Handler ()
		{
			if (cb_deactivateDates_Ljava_util_ArrayList_ == null)
				cb_deactivateDates_Ljava_util_ArrayList_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_DeactivateDates_Ljava_util_ArrayList_);
			return cb_deactivateDates_Ljava_util_ArrayList_;
		}

		/// <summary>
		/// Java passes a list of Integer values; it is wrapped without taking ownership and handed
		/// to the virtual DeactivateDates, which for the exact type calls straight back into Java.
		/// </summary>
		static void n_DeactivateDates_Ljava_util_ArrayList_ (IntPtr jnienv, IntPtr native__this, IntPtr native_deactivatedDates)
		{
			var __this = global::Java.Lang.Object.GetObject<CalendarPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var deactivatedDates = global::Android.Runtime.JavaList<global::Java.Lang.Integer>.FromJniHandle (native_deactivatedDates, JniHandleOwnership.DoNotTransfer);
			__this.DeactivateDates (deactivatedDates);
		}

		static IntPtr id_deactivateDates_Ljava_util_ArrayList_;
		/// <summary>
		/// Accepts any IList&lt;Java.Lang.Integer&gt;; the int-list overload in
		/// CalendarPickerView.DeactivateDates.cs reaches this method after boxing each value
		/// through ToJavaList.
		/// </summary>
		[Register ("deactivateDates", "(Ljava/util/ArrayList;)V", "GetDeactivateDates_Ljava_util_ArrayList_Handler")]
		public virtual unsafe void DeactivateDates (IList<global::Java.Lang.Integer> deactivatedDates)
		{
			if (id_deactivateDates_Ljava_util_ArrayList_ == IntPtr.Zero)
				id_deactivateDates_Ljava_util_ArrayList_ = JNIEnv.GetMethodID (class_ref, "deactivateDates", "(Ljava/util/ArrayList;)V");
			// ToLocalJniHandle produces the argument reference, which finally deletes after either
			// dispatch path, including when the Java method throws.
			IntPtr native_deactivatedDates = global::Android.Runtime.JavaList<global::Java.Lang.Integer>.ToLocalJniHandle (deactivatedDates);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_deactivatedDates);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_deactivateDates_Ljava_util_ArrayList_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "deactivateDates", "(Ljava/util/ArrayList;)V"), __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_deactivatedDates);
			}
		}

		static Delegate cb_fixDialogDimens;
		static Delegate GetFixDialogDimensHandler ()
		{
			if (cb_fixDialogDimens == null)
				cb_fixDialogDimens = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_FixDialogDimens);
			return cb_fixDialogDimens;
		}

		/// <summary>
		/// Bridges Java's fixDialogDimens into the virtual managed method with no arguments to
		/// convert.
		/// </summary>
		static void n_FixDialogDimens (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<CalendarPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.FixDialogDimens ();
		}

		static IntPtr id_fixDialogDimens;
		/// <summary>
		/// Parameterless void call into Java's fixDialogDimens; UnfixDialogDimens further down has
		/// exactly the same shape and dispatch rule.
		/// </summary>
		[Register ("fixDialogDimens", "()V", "GetFixDialogDimensHandler")]
		public virtual void FixDialogDimens ()
		{
			if (id_fixDialogDimens == IntPtr.Zero)
				id_fixDialogDimens = JNIEnv.GetMethodID (class_ref, "fixDialogDimens", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_fixDialogDimens);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "fixDialogDimens", "()V"));
		}

		static Delegate cb_highlightDates_Ljava_util_Collection_;
		static Delegate GetHighlightDates_Ljava_util_Collection_Handler ()
		{
			if (cb_highlightDates_Ljava_util_Collection_ == null)
				cb_highlightDates_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_HighlightDates_Ljava_util_Collection_);
			return cb_highlightDates_Ljava_util_Collection_;
		}

		/// <summary>
		/// The Java parameter is a java.util.Collection, so the bridge wraps it as a JavaCollection
		/// rather than a JavaList before calling the virtual HighlightDates.
		/// </summary>
		static void n_HighlightDates_Ljava_util_Collection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_dates)
		{
			var __this = global::Java.Lang.Object.GetObject<CalendarPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var dates = global::Android.Runtime.JavaCollection<global::Java.Util.Date>.FromJniHandle (native_dates, JniHandleOwnership.DoNotTransfer);
			__this.HighlightDates (dates);
		}

		static IntPtr id_highlightDates_Ljava_util_Collection_;
		/// <summary>
		/// Takes ICollection rather than IList because the Java descriptor declares a Collection;
		/// JavaCollection converts the managed dates to the argument reference, which finally
		/// deletes.
		/// </summary>
		[Register ("highlightDates", "(Ljava/util/Collection;)V", "GetHighlightDates_Ljava_util_Collection_Handler")]
		public virtual unsafe void HighlightDates (ICollection<global::Java.Util.Date> dates)
		{
			if (id_highlightDates_Ljava_util_Collection_ == IntPtr.Zero)
				id_highlightDates_Ljava_util_Collection_ = JNIEnv.GetMethodID (class_ref, "highlightDates", "(Ljava/util/Collection;)V");
			IntPtr native_dates = global::Android.Runtime.JavaCollection<global::Java.Util.Date>.ToLocalJniHandle (dates);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_dates);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_highlightDates_Ljava_util_Collection_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "highlightDates", "(Ljava/util/Collection;)V"), __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_dates);
			}
		}

		/// <summary>
		/// Connector for the two-date init; its Func has five IntPtr slots: environment, instance,
		/// minDate, maxDate and the returned FluentInitializer reference.
		/// </summary>
		static Delegate cb_init_Ljava_util_Date_Ljava_util_Date_;
		static Delegate GetInit_Ljava_util_Date_Ljava_util_Date_Handler ()
		{
			if (cb_init_Ljava_util_Date_Ljava_util_Date_ == null)
				cb_init_Ljava_util_Date_Ljava_util_Date_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_Init_Ljava_util_Date_Ljava_util_Date_);
			return cb_init_Ljava_util_Date_Ljava_util_Date_;
		}

		/// <summary>
		/// Both dates are wrapped without taking ownership; the FluentInitializer that the managed
		/// Init returns goes back to Java as a new local reference.
		/// </summary>
		static IntPtr n_Init_Ljava_util_Date_Ljava_util_Date_ (IntPtr jnienv, IntPtr native__this, IntPtr native_minDate, IntPtr native_maxDate)
		{
			var __this = global::Java.Lang.Object.GetObject<CalendarPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var minDate = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_minDate, JniHandleOwnership.DoNotTransfer);
			var maxDate = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_maxDate, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Init (minDate, maxDate));
		}

		static IntPtr id_init_Ljava_util_Date_Ljava_util_Date_;
		/// <summary>
		/// Starts configuring the picker for minDate to maxDate and returns the Java
		/// FluentInitializer as a managed wrapper that owns the returned local reference. Dates go
		/// into the JValue array directly as objects, so this method creates no local references
		/// and has nothing to free.
		/// </summary>
		[Register ("init", "(Ljava/util/Date;Ljava/util/Date;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;", "GetInit_Ljava_util_Date_Ljava_util_Date_Handler")]
		public virtual unsafe CalendarPickerView.FluentInitializer Init (global::Java.Util.Date minDate, global::Java.Util.Date maxDate)
		{
			if (id_init_Ljava_util_Date_Ljava_util_Date_ == IntPtr.Zero)
				id_init_Ljava_util_Date_Ljava_util_Date_ = JNIEnv.GetMethodID (class_ref, "init", "(Ljava/util/Date;Ljava/util/Date;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (minDate);
			__args [1] = new JValue (maxDate);
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<CalendarPickerView.FluentInitializer> (JNIEnv.CallObjectMethod (Handle, id_init_Ljava_util_Date_Ljava_util_Date_, __args), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<CalendarPickerView.FluentInitializer> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "init", "(Ljava/util/Date;Ljava/util/Date;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;"), __args), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_init_Ljava_util_Date_Ljava_util_Date_Ljava_text_DateFormat_;
		static Delegate GetInit_Ljava_util_Date_Ljava_util_Date_Ljava_text_DateFormat_Handler ()
		{
			if (cb_init_Ljava_util_Date_Ljava_util_Date_Ljava_text_DateFormat_ == null)
				cb_init_Ljava_util_Date_Ljava_util_Date_Ljava_text_DateFormat_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_Init_Ljava_util_Date_Ljava_util_Date_Ljava_text_DateFormat_);
			return cb_init_Ljava_util_Date_Ljava_util_Date_Ljava_text_DateFormat_;
		}

		/// <summary>
		/// Same bridge as the two-date init with a third argument, the month-name DateFormat, also
		/// wrapped with DoNotTransfer before the virtual Init runs.
		/// </summary>
		static IntPtr n_Init_Ljava_util_Date_Ljava_util_Date_Ljava_text_DateFormat_ (IntPtr jnienv, IntPtr native__this, IntPtr native_minDate, IntPtr native_maxDate, IntPtr native_monthNameFormat)
		{
			var __this = global::Java.Lang.Object.GetObject<CalendarPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var minDate = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_minDate, JniHandleOwnership.DoNotTransfer);
			var maxDate = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_maxDate, JniHandleOwnership.DoNotTransfer);
			var monthNameFormat = global::Java.Lang.Object.GetObject<global::Java.Text.DateFormat> (native_monthNameFormat, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Init (minDate, maxDate, monthNameFormat));
		}

		static IntPtr id_init_Ljava_util_Date_Ljava_util_Date_Ljava_text_DateFormat_;
		[Register ("init", "(Ljava/util/Date;Ljava/util/Date;Ljava/text/DateFormat;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;", "GetInit_Ljava_util_Date_Ljava_util_Date_Ljava_text_DateFormat_Handler")]
		public virtual unsafe CalendarPickerView.FluentInitializer Init (global::Java.Util.Date minDate, global::Java.Util.Date maxDate, global::Java.Text.DateFormat monthNameFormat)
		{
			// Each Init overload keeps its own cached ID because JNI tells overloads apart only by
			// full signature; this descriptor ends its parameters with java.text.DateFormat.
			if (id_init_Ljava_util_Date_Ljava_util_Date_Ljava_text_DateFormat_ == IntPtr.Zero)
				id_init_Ljava_util_Date_Ljava_util_Date_Ljava_text_DateFormat_ = JNIEnv.GetMethodID (class_ref, "init", "(Ljava/util/Date;Ljava/util/Date;Ljava/text/DateFormat;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;");
			// Three JValue slots in Java order: minDate, maxDate, monthNameFormat.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (minDate);
			__args [1] = new JValue (maxDate);
			__args [2] = new JValue (monthNameFormat);
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<CalendarPickerView.FluentInitializer> (JNIEnv.CallObjectMethod (Handle, id_init_Ljava_util_Date_Ljava_util_Date_Ljava_text_DateFormat_, __args), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<CalendarPickerView.FluentInitializer> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "init", "(Ljava/util/Date;Ljava/util/Date;Ljava/text/DateFormat;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;"), __args), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_init_Ljava_util_Date_Ljava_util_Date_Ljava_util_Locale_;
		static Delegate GetInit_Ljava_util_Date_Ljava_util_Date_Ljava_util_Locale_Handler ()
		{
			if (cb_init_Ljava_util_Date_Ljava_util_Date_Ljava_util_Locale_ == null)
				cb_init_Ljava_util_Date_Ljava_util_Date_Ljava_util_Locale_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_Init_Ljava_util_Date_Ljava_util_Date_Ljava_util_Locale_);
			return cb_init_Ljava_util_Date_Ljava_util_Date_Ljava_util_Locale_;
		}

		/// <summary>
		/// Bridges the Locale overload; the locale handle is resolved to a Java.Util.Locale wrapper
		/// without taking ownership and passed on to the managed Init.
		/// </summary>
		static IntPtr n_Init_Ljava_util_Date_Ljava_util_Date_Ljava_util_Locale_ (IntPtr jnienv, IntPtr native__this, IntPtr native_minDate, IntPtr native_maxDate, IntPtr native_locale)
		{
			var __this = global::Java.Lang.Object.GetObject<CalendarPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var minDate = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_minDate, JniHandleOwnership.DoNotTransfer);
			var maxDate = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_maxDate, JniHandleOwnership.DoNotTransfer);
			var locale = global::Java.Lang.Object.GetObject<global::Java.Util.Locale> (native_locale, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Init (minDate, maxDate, locale));
		}

		static IntPtr id_init_Ljava_util_Date_Ljava_util_Date_Ljava_util_Locale_;
		[Register ("init", "(Ljava/util/Date;Ljava/util/Date;Ljava/util/Locale;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;", "GetInit_Ljava_util_Date_Ljava_util_Date_Ljava_util_Locale_Handler")]
		public virtual unsafe CalendarPickerView.FluentInitializer Init (global::Java.Util.Date minDate, global::Java.Util.Date maxDate, global::Java.Util.Locale locale)
		{
			if (id_init_Ljava_util_Date_Ljava_util_Date_Ljava_util_Locale_ == IntPtr.Zero)
				id_init_Ljava_util_Date_Ljava_util_Date_Ljava_util_Locale_ = JNIEnv.GetMethodID (class_ref, "init", "(Ljava/util/Date;Ljava/util/Date;Ljava/util/Locale;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;");
			// Slot 2 holds the Locale, so its Java type must match the descriptor's third
			// parameter, java.util.Locale.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (minDate);
			__args [1] = new JValue (maxDate);
			__args [2] = new JValue (locale);
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<CalendarPickerView.FluentInitializer> (JNIEnv.CallObjectMethod (Handle, id_init_Ljava_util_Date_Ljava_util_Date_Ljava_util_Locale_, __args), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<CalendarPickerView.FluentInitializer> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "init", "(Ljava/util/Date;Ljava/util/Date;Ljava/util/Locale;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;"), __args), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_init_Ljava_util_Date_Ljava_util_Date_Ljava_util_TimeZone_;
		static Delegate GetInit_Ljava_util_Date_Ljava_util_Date_Ljava_util_TimeZone_Handler ()
		{
			if (cb_init_Ljava_util_Date_Ljava_util_Date_Ljava_util_TimeZone_ == null)
				cb_init_Ljava_util_Date_Ljava_util_Date_Ljava_util_TimeZone_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_Init_Ljava_util_Date_Ljava_util_Date_Ljava_util_TimeZone_);
			return cb_init_Ljava_util_Date_Ljava_util_Date_Ljava_util_TimeZone_;
		}

		/// <summary>
		/// Bridges the TimeZone overload: three incoming handles are wrapped, and the managed
		/// Init's FluentInitializer is returned to Java as a local reference.
		/// </summary>
		static IntPtr n_Init_Ljava_util_Date_Ljava_util_Date_Ljava_util_TimeZone_ (IntPtr jnienv, IntPtr native__this, IntPtr native_minDate, IntPtr native_maxDate, IntPtr native_timeZone)
		{
			var __this = global::Java.Lang.Object.GetObject<CalendarPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var minDate = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_minDate, JniHandleOwnership.DoNotTransfer);
			var maxDate = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_maxDate, JniHandleOwnership.DoNotTransfer);
			var timeZone = global::Java.Lang.Object.GetObject<global::Java.Util.TimeZone> (native_timeZone, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Init (minDate, maxDate, timeZone));
		}

		static IntPtr id_init_Ljava_util_Date_Ljava_util_Date_Ljava_util_TimeZone_;
		[Register ("init", "(Ljava/util/Date;Ljava/util/Date;Ljava/util/TimeZone;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;", "GetInit_Ljava_util_Date_Ljava_util_Date_Ljava_util_TimeZone_Handler")]
		public virtual unsafe CalendarPickerView.FluentInitializer Init (global::Java.Util.Date minDate, global::Java.Util.Date maxDate, global::Java.Util.TimeZone timeZone)
		{
			if (id_init_Ljava_util_Date_Ljava_util_Date_Ljava_util_TimeZone_ == IntPtr.Zero)
				id_init_Ljava_util_Date_Ljava_util_Date_Ljava_util_TimeZone_ = JNIEnv.GetMethodID (class_ref, "init", "(Ljava/util/Date;Ljava/util/Date;Ljava/util/TimeZone;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;");
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (minDate);
			__args [1] = new JValue (maxDate);
			__args [2] = new JValue (timeZone);
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<CalendarPickerView.FluentInitializer> (JNIEnv.CallObjectMethod (Handle, id_init_Ljava_util_Date_Ljava_util_Date_Ljava_util_TimeZone_, __args), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<CalendarPickerView.FluentInitializer> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "init", "(Ljava/util/Date;Ljava/util/Date;Ljava/util/TimeZone;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;"), __args), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_init_Ljava_util_Date_Ljava_util_Date_Ljava_util_TimeZone_Ljava_util_Locale_Ljava_text_DateFormat_;
		static Delegate GetInit_Ljava_util_Date_Ljava_util_Date_Ljava_util_TimeZone_Ljava_util_Locale_Ljava_text_DateFormat_Handler ()
		{
			if (cb_init_Ljava_util_Date_Ljava_util_Date_Ljava_util_TimeZone_Ljava_util_Locale_Ljava_text_DateFormat_ == null)
				cb_init_Ljava_util_Date_Ljava_util_Date_Ljava_util_TimeZone_Ljava_util_Locale_Ljava_text_DateFormat_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_Init_Ljava_util_Date_Ljava_util_Date_Ljava_util_TimeZone_Ljava_util_Locale_Ljava_text_DateFormat_);
			return cb_init_Ljava_util_Date_Ljava_util_Date_Ljava_util_TimeZone_Ljava_util_Locale_Ljava_text_DateFormat_;
		}

		/// <summary>
		/// Wraps all five incoming references without ownership, in descriptor order, before
		/// calling the five-argument managed Init.
		/// </summary>
		static IntPtr n_Init_Ljava_util_Date_Ljava_util_Date_Ljava_util_TimeZone_Ljava_util_Locale_Ljava_text_DateFormat_ (IntPtr jnienv, IntPtr native__this, IntPtr native_minDate, IntPtr native_maxDate, IntPtr native_timeZone, IntPtr native_locale, IntPtr native_monthNameFormat)
		{
			var __this = global::Java.Lang.Object.GetObject<CalendarPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var minDate = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_minDate, JniHandleOwnership.DoNotTransfer);
			var maxDate = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_maxDate, JniHandleOwnership.DoNotTransfer);
			var timeZone = global::Java.Lang.Object.GetObject<global::Java.Util.TimeZone> (native_timeZone, JniHandleOwnership.DoNotTransfer);
			var locale = global::Java.Lang.Object.GetObject<global::Java.Util.Locale> (native_locale, JniHandleOwnership.DoNotTransfer);
			var monthNameFormat = global::Java.Lang.Object.GetObject<global::Java.Text.DateFormat> (native_monthNameFormat, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Init (minDate, maxDate, timeZone, locale, monthNameFormat));
		}

		static IntPtr id_init_Ljava_util_Date_Ljava_util_Date_Ljava_util_TimeZone_Ljava_util_Locale_Ljava_text_DateFormat_;
		/// <summary>
		/// Fullest Init overload, combining the time zone, locale and month-name format of the
		/// three-argument variants in a single call.
		/// </summary>
		[Register ("init", "(Ljava/util/Date;Ljava/util/Date;Ljava/util/TimeZone;Ljava/util/Locale;Ljava/text/DateFormat;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;", "GetInit_Ljava_util_Date_Ljava_util_Date_Ljava_util_TimeZone_Ljava_util_Locale_Ljava_text_DateFormat_Handler")]
		public virtual unsafe CalendarPickerView.FluentInitializer Init (global::Java.Util.Date minDate, global::Java.Util.Date maxDate, global::Java.Util.TimeZone timeZone, global::Java.Util.Locale locale, global::Java.Text.DateFormat monthNameFormat)
		{
			if (id_init_Ljava_util_Date_Ljava_util_Date_Ljava_util_TimeZone_Ljava_util_Locale_Ljava_text_DateFormat_ == IntPtr.Zero)
				id_init_Ljava_util_Date_Ljava_util_Date_Ljava_util_TimeZone_Ljava_util_Locale_Ljava_text_DateFormat_ = JNIEnv.GetMethodID (class_ref, "init", "(Ljava/util/Date;Ljava/util/Date;Ljava/util/TimeZone;Ljava/util/Locale;Ljava/text/DateFormat;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;");
			// The array order must match the descriptor exactly: minDate, maxDate, timeZone,
			// locale, monthNameFormat; swapping entries would hand Java an object of the wrong
			// type for that parameter.
			JValue* __args = stackalloc JValue [5];
			__args [0] = new JValue (minDate);
			__args [1] = new JValue (maxDate);
			__args [2] = new JValue (timeZone);
			__args [3] = new JValue (locale);
			__args [4] = new JValue (monthNameFormat);
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<CalendarPickerView.FluentInitializer> (JNIEnv.CallObjectMethod (Handle, id_init_Ljava_util_Date_Ljava_util_Date_Ljava_util_TimeZone_Ljava_util_Locale_Ljava_text_DateFormat_, __args), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<CalendarPickerView.FluentInitializer> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "init", "(Ljava/util/Date;Ljava/util/Date;Ljava/util/TimeZone;Ljava/util/Locale;Ljava/text/DateFormat;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;"), __args), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_scrollToDate_Ljava_util_Date_;
		static Delegate GetScrollToDate_Ljava_util_Date_Handler ()
		{
			if (cb_scrollToDate_Ljava_util_Date_ == null)
				cb_scrollToDate_Ljava_util_Date_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_ScrollToDate_Ljava_util_Date_);
			return cb_scrollToDate_Ljava_util_Date_;
		}

		/// <summary>
		/// The managed override's bool goes back to Java as is; a JNI boolean needs no reference
		/// conversion.
		/// </summary>
		static bool n_ScrollToDate_Ljava_util_Date_ (IntPtr jnienv, IntPtr native__this, IntPtr native_date)
		{
			var __this = global::Java.Lang.Object.GetObject<CalendarPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var date = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_date, JniHandleOwnership.DoNotTransfer);
			return __this.ScrollToDate (date);
		}

		static IntPtr id_scrollToDate_Ljava_util_Date_;
		/// <summary>
		/// Returns the boolean result of Java's scrollToDate through CallBooleanMethod; the meaning
		/// of true and false is decided by the Java implementation.
		/// </summary>
		[Register ("scrollToDate", "(Ljava/util/Date;)Z", "GetScrollToDate_Ljava_util_Date_Handler")]
		public virtual unsafe bool ScrollToDate (global::Java.Util.Date date)
		{
			if (id_scrollToDate_Ljava_util_Date_ == IntPtr.Zero)
				id_scrollToDate_Ljava_util_Date_ = JNIEnv.GetMethodID (class_ref, "scrollToDate", "(Ljava/util/Date;)Z");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (date);
			if (GetType () == ThresholdType)
				return JNIEnv.CallBooleanMethod (Handle, id_scrollToDate_Ljava_util_Date_, __args);
			else
				return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "scrollToDate", "(Ljava/util/Date;)Z"), __args);
		}

		static Delegate cb_selectDate_Ljava_util_Date_;
		static Delegate GetSelectDate_Ljava_util_Date_Handler ()
		{
			if (cb_selectDate_Ljava_util_Date_ == null)
				cb_selectDate_Ljava_util_Date_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_SelectDate_Ljava_util_Date_);
			return cb_selectDate_Ljava_util_Date_;
		}

		/// <summary>
		/// Resolves the date and runs the one-argument SelectDate, which may be overridden,
		/// returning its bool to Java.
		/// </summary>
		static bool n_SelectDate_Ljava_util_Date_ (IntPtr jnienv, IntPtr native__this, IntPtr native_date)
		{
			var __this = global::Java.Lang.Object.GetObject<CalendarPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var date = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_date, JniHandleOwnership.DoNotTransfer);
			return __this.SelectDate (date);
		}

		static IntPtr id_selectDate_Ljava_util_Date_;
		/// <summary>
		/// One-argument selectDate, descriptor (Ljava/util/Date;)Z; it is separate from the
		/// two-argument overload below, each with its own cached ID.
		/// </summary>
		[Register ("selectDate", "(Ljava/util/Date;)Z", "GetSelectDate_Ljava_util_Date_Handler")]
		public virtual unsafe bool SelectDate (global::Java.Util.Date date)
		{
			if (id_selectDate_Ljava_util_Date_ == IntPtr.Zero)
				id_selectDate_Ljava_util_Date_ = JNIEnv.GetMethodID (class_ref, "selectDate", "(Ljava/util/Date;)Z");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (date);
			if (GetType () == ThresholdType)
				return JNIEnv.CallBooleanMethod (Handle, id_selectDate_Ljava_util_Date_, __args);
			else
				return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "selectDate", "(Ljava/util/Date;)Z"), __args);
		}

		static Delegate cb_selectDate_Ljava_util_Date_Z;
		static Delegate GetSelectDate_Ljava_util_Date_ZHandler ()
		{
			if (cb_selectDate_Ljava_util_Date_Z == null)
				cb_selectDate_Ljava_util_Date_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool, bool>) n_SelectDate_Ljava_util_Date_Z);
			return cb_selectDate_Ljava_util_Date_Z;
		}

		/// <summary>
		/// smoothScroll arrives as a plain bool in the delegate signature, matching the Z parameter
		/// of the descriptor.
		/// </summary>
		static bool n_SelectDate_Ljava_util_Date_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_date, bool smoothScroll)
		{
			var __this = global::Java.Lang.Object.GetObject<CalendarPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var date = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_date, JniHandleOwnership.DoNotTransfer);
			return __this.SelectDate (date, smoothScroll);
		}

		static IntPtr id_selectDate_Ljava_util_Date_Z;
		[Register ("selectDate", "(Ljava/util/Date;Z)Z", "GetSelectDate_Ljava_util_Date_ZHandler")]
		public virtual unsafe bool SelectDate (global::Java.Util.Date date, bool smoothScroll)
		{
			if (id_selectDate_Ljava_util_Date_Z == IntPtr.Zero)
				id_selectDate_Ljava_util_Date_Z = JNIEnv.GetMethodID (class_ref, "selectDate", "(Ljava/util/Date;Z)Z");
			// The bool is stored in the JValue as a JNI boolean; the descriptor
			// (Ljava/util/Date;Z)Z is what selects this overload over the single-argument one.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (date);
			__args [1] = new JValue (smoothScroll);
			if (GetType () == ThresholdType)
				return JNIEnv.CallBooleanMethod (Handle, id_selectDate_Ljava_util_Date_Z, __args);
			else
				return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "selectDate", "(Ljava/util/Date;Z)Z"), __args);
		}

		static Delegate cb_setCellClickInterceptor_Lcom_garsaro_rangedatepicker_CalendarPickerView_CellClickInterceptor_;
		static Delegate GetSetCellClickInterceptor_Lcom_garsaro_rangedatepicker_CalendarPickerView_CellClickInterceptor_Handler ()
		{
			if (cb_setCellClickInterceptor_Lcom_garsaro_rangedatepicker_CalendarPickerView_CellClickInterceptor_ == null)
				cb_setCellClickInterceptor_Lcom_garsaro_rangedatepicker_CalendarPickerView_CellClickInterceptor_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetCellClickInterceptor_Lcom_garsaro_rangedatepicker_CalendarPickerView_CellClickInterceptor_);
			return cb_setCellClickInterceptor_Lcom_garsaro_rangedatepicker_CalendarPickerView_CellClickInterceptor_;
		}

		/// <summary>
		/// The Java interceptor is resolved to ICellClickInterceptor; for an object implemented in
		/// Java this yields the ICellClickInterceptorInvoker named in the interface's Register
		/// attribute.
		/// </summary>
		static void n_SetCellClickInterceptor_Lcom_garsaro_rangedatepicker_CalendarPickerView_CellClickInterceptor_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			var __this = global::Java.Lang.Object.GetObject<CalendarPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var listener = global::Java.Lang.Object.GetObject<CalendarPickerView.ICellClickInterceptor> (native_listener, JniHandleOwnership.DoNotTransfer);
			__this.SetCellClickInterceptor (listener);
		}

		static IntPtr id_setCellClickInterceptor_Lcom_garsaro_rangedatepicker_CalendarPickerView_CellClickInterceptor_;
		/// <summary>
		/// The interceptor travels as its JNI handle inside the JValue, which is why the interface
		/// derives from IJavaObject: a managed implementation must also be a Java-visible object.
		/// </summary>
		[Register ("setCellClickInterceptor", "(Lcom/garsaro/rangedatepicker/CalendarPickerView$CellClickInterceptor;)V", "GetSetCellClickInterceptor_Lcom_garsaro_rangedatepicker_CalendarPickerView_CellClickInterceptor_Handler")]
		public virtual unsafe void SetCellClickInterceptor (CalendarPickerView.ICellClickInterceptor listener)
		{
			if (id_setCellClickInterceptor_Lcom_garsaro_rangedatepicker_CalendarPickerView_CellClickInterceptor_ == IntPtr.Zero)
				id_setCellClickInterceptor_Lcom_garsaro_rangedatepicker_CalendarPickerView_CellClickInterceptor_ = JNIEnv.GetMethodID (class_ref, "setCellClickInterceptor", "(Lcom/garsaro/rangedatepicker/CalendarPickerView$CellClickInterceptor;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (listener);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_setCellClickInterceptor_Lcom_garsaro_rangedatepicker_CalendarPickerView_CellClickInterceptor_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setCellClickInterceptor", "(Lcom/garsaro/rangedatepicker/CalendarPickerView$CellClickInterceptor;)V"), __args);
		}

		static Delegate cb_setCustomDayView_Lcom_garsaro_rangedatepicker_DayViewAdapter_;
		static Delegate GetSetCustomDayView_Lcom_garsaro_rangedatepicker_DayViewAdapter_Handler ()
		{
			if (cb_setCustomDayView_Lcom_garsaro_rangedatepicker_DayViewAdapter_ == null)
				cb_setCustomDayView_Lcom_garsaro_rangedatepicker_DayViewAdapter_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetCustomDayView_Lcom_garsaro_rangedatepicker_DayViewAdapter_);
			return cb_setCustomDayView_Lcom_garsaro_rangedatepicker_DayViewAdapter_;
		}

		/// <summary>
		/// Resolves the adapter handle to IDayViewAdapter without taking ownership and passes it to
		/// the virtual SetCustomDayView.
		/// </summary>
		static void n_SetCustomDayView_Lcom_garsaro_rangedatepicker_DayViewAdapter_ (IntPtr jnienv, IntPtr native__this, IntPtr native_dayViewAdapter)
		{
			var __this = global::Java.Lang.Object.GetObject<CalendarPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var dayViewAdapter = global::Java.Lang.Object.GetObject<IDayViewAdapter> (native_dayViewAdapter, JniHandleOwnership.DoNotTransfer);
			__this.SetCustomDayView (dayViewAdapter);
		}

		static IntPtr id_setCustomDayView_Lcom_garsaro_rangedatepicker_DayViewAdapter_;
		/// <summary>
		/// Hands a day view adapter to Java's setCustomDayView as a single object argument.
		/// </summary>
		[Register ("setCustomDayView", "(Lcom/garsaro/rangedatepicker/DayViewAdapter;)V", "GetSetCustomDayView_Lcom_garsaro_rangedatepicker_DayViewAdapter_Handler")]
		public virtual unsafe void SetCustomDayView (IDayViewAdapter dayViewAdapter)
		{
			if (id_setCustomDayView_Lcom_garsaro_rangedatepicker_DayViewAdapter_ == IntPtr.Zero)
				id_setCustomDayView_Lcom_garsaro_rangedatepicker_DayViewAdapter_ = JNIEnv.GetMethodID (class_ref, "setCustomDayView", "(Lcom/garsaro/rangedatepicker/DayViewAdapter;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (dayViewAdapter);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_setCustomDayView_Lcom_garsaro_rangedatepicker_DayViewAdapter_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setCustomDayView", "(Lcom/garsaro/rangedatepicker/DayViewAdapter;)V"), __args);
		}

		static Delegate cb_setDateSelectableFilter_Lcom_garsaro_rangedatepicker_CalendarPickerView_DateSelectableFilter_;
		static Delegate GetSetDateSelectableFilter_Lcom_garsaro_rangedatepicker_CalendarPickerView_DateSelectableFilter_Handler ()
		{
			if (cb_setDateSelectableFilter_Lcom_garsaro_rangedatepicker_CalendarPickerView_DateSelectableFilter_ == null)
				cb_setDateSelectableFilter_Lcom_garsaro_rangedatepicker_CalendarPickerView_DateSelectableFilter_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetDateSelectableFilter_Lcom_garsaro_rangedatepicker_CalendarPickerView_DateSelectableFilter_);
			return cb_setDateSelectableFilter_Lcom_garsaro_rangedatepicker_CalendarPickerView_DateSelectableFilter_;
		}

		/// <summary>
		/// Resolves the filter handle to IDateSelectableFilter, an IDateSelectableFilterInvoker
		/// when the filter is implemented in Java, and forwards it.
		/// </summary>
		static void n_SetDateSelectableFilter_Lcom_garsaro_rangedatepicker_CalendarPickerView_DateSelectableFilter_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			var __this = global::Java.Lang.Object.GetObject<CalendarPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var listener = global::Java.Lang.Object.GetObject<CalendarPickerView.IDateSelectableFilter> (native_listener, JniHandleOwnership.DoNotTransfer);
			__this.SetDateSelectableFilter (listener);
		}

		static IntPtr id_setDateSelectableFilter_Lcom_garsaro_rangedatepicker_CalendarPickerView_DateSelectableFilter_;
		/// <summary>
		/// Installs the filter on the Java view; a filter implemented in Java answers
		/// isDateSelectable through IDateSelectableFilterInvoker.IsDateSelectable.
		/// </summary>
		[Register ("setDateSelectableFilter", "(Lcom/garsaro/rangedatepicker/CalendarPickerView$DateSelectableFilter;)V", "GetSetDateSelectableFilter_Lcom_garsaro_rangedatepicker_CalendarPickerView_DateSelectableFilter_Handler")]
		public virtual unsafe void SetDateSelectableFilter (CalendarPickerView.IDateSelectableFilter listener)
		{
			if (id_setDateSelectableFilter_Lcom_garsaro_rangedatepicker_CalendarPickerView_DateSelectableFilter_ == IntPtr.Zero)
				id_setDateSelectableFilter_Lcom_garsaro_rangedatepicker_CalendarPickerView_DateSelectableFilter_ = JNIEnv.GetMethodID (class_ref, "setDateSelectableFilter", "(Lcom/garsaro/rangedatepicker/CalendarPickerView$DateSelectableFilter;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (listener);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_setDateSelectableFilter_Lcom_garsaro_rangedatepicker_CalendarPickerView_DateSelectableFilter_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setDateSelectableFilter", "(Lcom/garsaro/rangedatepicker/CalendarPickerView$DateSelectableFilter;)V"), __args);
		}

		static Delegate cb_setDateTypeface_Landroid_graphics_Typeface_;
		static Delegate GetSetDateTypeface_Landroid_graphics_Typeface_Handler ()
		{
			if (cb_setDateTypeface_Landroid_graphics_Typeface_ == null)
				cb_setDateTypeface_Landroid_graphics_Typeface_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetDateTypeface_Landroid_graphics_Typeface_);
			return cb_setDateTypeface_Landroid_graphics_Typeface_;
		}

		/// <summary>
		/// Resolves the Typeface wrapper for the date text setter without taking ownership of
		/// Java's reference.
		/// </summary>
		static void n_SetDateTypeface_Landroid_graphics_Typeface_ (IntPtr jnienv, IntPtr native__this, IntPtr native_dateTypeface)
		{
			var __this = global::Java.Lang.Object.GetObject<CalendarPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var dateTypeface = global::Java.Lang.Object.GetObject<global::Android.Graphics.Typeface> (native_dateTypeface, JniHandleOwnership.DoNotTransfer);
			__this.SetDateTypeface (dateTypeface);
		}

		static IntPtr id_setDateTypeface_Landroid_graphics_Typeface_;
		/// <summary>
		/// Passes a Typeface to Java's setDateTypeface; setTitleTypeface and setTypeface are
		/// separate Java methods with their own cached IDs.
		/// </summary>
		[Register ("setDateTypeface", "(Landroid/graphics/Typeface;)V", "GetSetDateTypeface_Landroid_graphics_Typeface_Handler")]
		public virtual unsafe void SetDateTypeface (global::Android.Graphics.Typeface dateTypeface)
		{
			if (id_setDateTypeface_Landroid_graphics_Typeface_ == IntPtr.Zero)
				id_setDateTypeface_Landroid_graphics_Typeface_ = JNIEnv.GetMethodID (class_ref, "setDateTypeface", "(Landroid/graphics/Typeface;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (dateTypeface);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_setDateTypeface_Landroid_graphics_Typeface_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setDateTypeface", "(Landroid/graphics/Typeface;)V"), __args);
		}

		static Delegate cb_setOnDateSelectedListener_Lcom_garsaro_rangedatepicker_CalendarPickerView_OnDateSelectedListener_;
		static Delegate GetSetOnDateSelectedListener_Lcom_garsaro_rangedatepicker_CalendarPickerView_OnDateSelectedListener_Handler ()
		{
			if (cb_setOnDateSelectedListener_Lcom_garsaro_rangedatepicker_CalendarPickerView_OnDateSelectedListener_ == null)
				cb_setOnDateSelectedListener_Lcom_garsaro_rangedatepicker_CalendarPickerView_OnDateSelectedListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetOnDateSelectedListener_Lcom_garsaro_rangedatepicker_CalendarPickerView_OnDateSelectedListener_);
			return cb_setOnDateSelectedListener_Lcom_garsaro_rangedatepicker_CalendarPickerView_OnDateSelectedListener_;
		}

		/// <summary>
		/// Java-side calls to setOnDateSelectedListener on a managed subclass come through here and
		/// are routed to the virtual managed setter.
		/// </summary>
		static void n_SetOnDateSelectedListener_Lcom_garsaro_rangedatepicker_CalendarPickerView_OnDateSelectedListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			var __this = global::Java.Lang.Object.GetObject<CalendarPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var listener = global::Java.Lang.Object.GetObject<CalendarPickerView.IOnDateSelectedListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			__this.SetOnDateSelectedListener (listener);
		}

		static IntPtr id_setOnDateSelectedListener_Lcom_garsaro_rangedatepicker_CalendarPickerView_OnDateSelectedListener_;
		/// <summary>
		/// Sets the Java selection listener. The DateSelected and DateUnselected events pass their
		/// shared implementor through this same method, and their removal path passes null to it.
		/// </summary>
		[Register ("setOnDateSelectedListener", "(Lcom/garsaro/rangedatepicker/CalendarPickerView$OnDateSelectedListener;)V", "GetSetOnDateSelectedListener_Lcom_garsaro_rangedatepicker_CalendarPickerView_OnDateSelectedListener_Handler")]
		public virtual unsafe void SetOnDateSelectedListener (CalendarPickerView.IOnDateSelectedListener listener)
		{
			if (id_setOnDateSelectedListener_Lcom_garsaro_rangedatepicker_CalendarPickerView_OnDateSelectedListener_ == IntPtr.Zero)
				id_setOnDateSelectedListener_Lcom_garsaro_rangedatepicker_CalendarPickerView_OnDateSelectedListener_ = JNIEnv.GetMethodID (class_ref, "setOnDateSelectedListener", "(Lcom/garsaro/rangedatepicker/CalendarPickerView$OnDateSelectedListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (listener);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_setOnDateSelectedListener_Lcom_garsaro_rangedatepicker_CalendarPickerView_OnDateSelectedListener_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setOnDateSelectedListener", "(Lcom/garsaro/rangedatepicker/CalendarPickerView$OnDateSelectedListener;)V"), __args);
		}

		static Delegate cb_setOnInvalidDateSelectedListener_Lcom_garsaro_rangedatepicker_CalendarPickerView_OnInvalidDateSelectedListener_;
		static Delegate GetSetOnInvalidDateSelectedListener_Lcom_garsaro_rangedatepicker_CalendarPickerView_OnInvalidDateSelectedListener_Handler ()
		{
			if (cb_setOnInvalidDateSelectedListener_Lcom_garsaro_rangedatepicker_CalendarPickerView_OnInvalidDateSelectedListener_ == null)
				cb_setOnInvalidDateSelectedListener_Lcom_garsaro_rangedatepicker_CalendarPickerView_OnInvalidDateSelectedListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetOnInvalidDateSelectedListener_Lcom_garsaro_rangedatepicker_CalendarPickerView_OnInvalidDateSelectedListener_);
			return cb_setOnInvalidDateSelectedListener_Lcom_garsaro_rangedatepicker_CalendarPickerView_OnInvalidDateSelectedListener_;
		}

		/// <summary>
		/// Resolves the invalid-date listener to its interface and forwards it to the virtual
		/// setter.
		/// </summary>
		static void n_SetOnInvalidDateSelectedListener_Lcom_garsaro_rangedatepicker_CalendarPickerView_OnInvalidDateSelectedListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			var __this = global::Java.Lang.Object.GetObject<CalendarPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var listener = global::Java.Lang.Object.GetObject<CalendarPickerView.IOnInvalidDateSelectedListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			__this.SetOnInvalidDateSelectedListener (listener);
		}

		static IntPtr id_setOnInvalidDateSelectedListener_Lcom_garsaro_rangedatepicker_CalendarPickerView_OnInvalidDateSelectedListener_;
		/// <summary>
		/// Sets the Java listener for invalid selections; the InvalidDateSelected event registers
		/// and clears its implementor through this method.
		/// </summary>
		[Register ("setOnInvalidDateSelectedListener", "(Lcom/garsaro/rangedatepicker/CalendarPickerView$OnInvalidDateSelectedListener;)V", "GetSetOnInvalidDateSelectedListener_Lcom_garsaro_rangedatepicker_CalendarPickerView_OnInvalidDateSelectedListener_Handler")]
		public virtual unsafe void SetOnInvalidDateSelectedListener (CalendarPickerView.IOnInvalidDateSelectedListener listener)
		{
			if (id_setOnInvalidDateSelectedListener_Lcom_garsaro_rangedatepicker_CalendarPickerView_OnInvalidDateSelectedListener_ == IntPtr.Zero)
				id_setOnInvalidDateSelectedListener_Lcom_garsaro_rangedatepicker_CalendarPickerView_OnInvalidDateSelectedListener_ = JNIEnv.GetMethodID (class_ref, "setOnInvalidDateSelectedListener", "(Lcom/garsaro/rangedatepicker/CalendarPickerView$OnInvalidDateSelectedListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (listener);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_setOnInvalidDateSelectedListener_Lcom_garsaro_rangedatepicker_CalendarPickerView_OnInvalidDateSelectedListener_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setOnInvalidDateSelectedListener", "(Lcom/garsaro/rangedatepicker/CalendarPickerView$OnInvalidDateSelectedListener;)V"), __args);
		}

		static Delegate cb_setTitleTypeface_Landroid_graphics_Typeface_;
		static Delegate GetSetTitleTypeface_Landroid_graphics_Typeface_Handler ()
		{
			if (cb_setTitleTypeface_Landroid_graphics_Typeface_ == null)
				cb_setTitleTypeface_Landroid_graphics_Typeface_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetTitleTypeface_Landroid_graphics_Typeface_);
			return cb_setTitleTypeface_Landroid_graphics_Typeface_;
		}

		/// <summary>
		/// Bridges setTitleTypeface; the typeface reference stays owned by the Java caller.
		/// </summary>
		static void n_SetTitleTypeface_Landroid_graphics_Typeface_ (IntPtr jnienv, IntPtr native__this, IntPtr native_titleTypeface)
		{
			var __this = global::Java.Lang.Object.GetObject<CalendarPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var titleTypeface = global::Java.Lang.Object.GetObject<global::Android.Graphics.Typeface> (native_titleTypeface, JniHandleOwnership.DoNotTransfer);
			__this.SetTitleTypeface (titleTypeface);
		}

		static IntPtr id_setTitleTypeface_Landroid_graphics_Typeface_;
		/// <summary>
		/// Passes the title Typeface to Java as a single object argument.
		/// </summary>
		[Register ("setTitleTypeface", "(Landroid/graphics/Typeface;)V", "GetSetTitleTypeface_Landroid_graphics_Typeface_Handler")]
		public virtual unsafe void SetTitleTypeface (global::Android.Graphics.Typeface titleTypeface)
		{
			if (id_setTitleTypeface_Landroid_graphics_Typeface_ == IntPtr.Zero)
				id_setTitleTypeface_Landroid_graphics_Typeface_ = JNIEnv.GetMethodID (class_ref, "setTitleTypeface", "(Landroid/graphics/Typeface;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (titleTypeface);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_setTitleTypeface_Landroid_graphics_Typeface_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTitleTypeface", "(Landroid/graphics/Typeface;)V"), __args);
		}

		static Delegate cb_setTypeface_Landroid_graphics_Typeface_;
		static Delegate GetSetTypeface_Landroid_graphics_Typeface_Handler ()
		{
			if (cb_setTypeface_Landroid_graphics_Typeface_ == null)
				cb_setTypeface_Landroid_graphics_Typeface_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetTypeface_Landroid_graphics_Typeface_);
			return cb_setTypeface_Landroid_graphics_Typeface_;
		}

		/// <summary>
		/// Bridges setTypeface into the virtual managed SetTypeface.
		/// </summary>
		static void n_SetTypeface_Landroid_graphics_Typeface_ (IntPtr jnienv, IntPtr native__this, IntPtr native_typeface)
		{
			var __this = global::Java.Lang.Object.GetObject<CalendarPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var typeface = global::Java.Lang.Object.GetObject<global::Android.Graphics.Typeface> (native_typeface, JniHandleOwnership.DoNotTransfer);
			__this.SetTypeface (typeface);
		}

		static IntPtr id_setTypeface_Landroid_graphics_Typeface_;
		/// <summary>
		/// Java's setTypeface, which is distinct from setDateTypeface and setTitleTypeface; each of
		/// the three has its own connector and cached method ID.
		/// </summary>
		[Register ("setTypeface", "(Landroid/graphics/Typeface;)V", "GetSetTypeface_Landroid_graphics_Typeface_Handler")]
		public virtual unsafe void SetTypeface (global::Android.Graphics.Typeface typeface)
		{
			if (id_setTypeface_Landroid_graphics_Typeface_ == IntPtr.Zero)
				id_setTypeface_Landroid_graphics_Typeface_ = JNIEnv.GetMethodID (class_ref, "setTypeface", "(Landroid/graphics/Typeface;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (typeface);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_setTypeface_Landroid_graphics_Typeface_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTypeface", "(Landroid/graphics/Typeface;)V"), __args);
		}

		static Delegate cb_unfixDialogDimens;
		static Delegate GetUnfixDialogDimensHandler ()
		{
			if (cb_unfixDialogDimens == null)
				cb_unfixDialogDimens = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_UnfixDialogDimens);
			return cb_unfixDialogDimens;
		}

		/// <summary>
		/// Bridges unfixDialogDimens into the managed method with no arguments to convert.
		/// </summary>
		static void n_UnfixDialogDimens (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<CalendarPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.UnfixDialogDimens ();
		}

		static IntPtr id_unfixDialogDimens;
		/// <summary>
		/// Parameterless void call into Java's unfixDialogDimens, dispatched the same way as
		/// FixDialogDimens.
		/// </summary>
		[Register ("unfixDialogDimens", "()V", "GetUnfixDialogDimensHandler")]
		public virtual void UnfixDialogDimens ()
		{
			if (id_unfixDialogDimens == IntPtr.Zero)
				id_unfixDialogDimens = JNIEnv.GetMethodID (class_ref, "unfixDialogDimens", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_unfixDialogDimens);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "unfixDialogDimens", "()V"));
		}

		/// <summary>
		/// Shared by DateSelected and DateUnselected: one IOnDateSelectedListenerImplementor serves
		/// both, since the Java listener interface carries both callbacks. EventHelper reads and
		/// fills this WeakReference.
		/// </summary>
		System.WeakReference weak_implementor_SetOnDateSelectedListener;

		public event global::System.EventHandler<global::Garsaro.RangeDatePicker.CalendarPickerView.DateSelectedEventArgs> DateSelected {
			add {
				// EventHelper reuses the implementor held in the weak reference if it is still
				// alive; otherwise it creates one through
				// __CreateIOnDateSelectedListenerImplementor and registers it with
				// SetOnDateSelectedListener. The last lambda subscribes value to the selected-date
				// handler only.
				global::Java.Interop.EventHelper.AddEventHandler<CalendarPickerView.IOnDateSelectedListener, CalendarPickerView.IOnDateSelectedListenerImplementor>(
						ref weak_implementor_SetOnDateSelectedListener,
						__CreateIOnDateSelectedListenerImplementor,
						SetOnDateSelectedListener,
						__h => __h.OnDateSelectedHandler += value);
			}
			remove {
				// After unsubscribing, __IsEmpty checks both handler fields, and only if both are
				// empty is the Java listener cleared with SetOnDateSelectedListener(null).
				// Example: with one handler on each event, removing the DateSelected handler keeps
				// the listener, because OnDateUnselectedHandler is still set.
				global::Java.Interop.EventHelper.RemoveEventHandler<CalendarPickerView.IOnDateSelectedListener, CalendarPickerView.IOnDateSelectedListenerImplementor>(
						ref weak_implementor_SetOnDateSelectedListener,
						CalendarPickerView.IOnDateSelectedListenerImplementor.__IsEmpty,
						__v => SetOnDateSelectedListener (null),
						__h => __h.OnDateSelectedHandler -= value);
			}
		}

		public event global::System.EventHandler<global::Garsaro.RangeDatePicker.CalendarPickerView.DateUnselectedEventArgs> DateUnselected {
			add {
				// Mirrors DateSelected but subscribes to OnDateUnselectedHandler of the same
				// implementor, so adding this event after DateSelected does not register a second
				// Java listener.
				global::Java.Interop.EventHelper.AddEventHandler<CalendarPickerView.IOnDateSelectedListener, CalendarPickerView.IOnDateSelectedListenerImplementor>(
						ref weak_implementor_SetOnDateSelectedListener,
						__CreateIOnDateSelectedListenerImplementor,
						SetOnDateSelectedListener,
						__h => __h.OnDateUnselectedHandler += value);
			}
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<CalendarPickerView.IOnDateSelectedListener, CalendarPickerView.IOnDateSelectedListenerImplementor>(
						ref weak_implementor_SetOnDateSelectedListener,
						CalendarPickerView.IOnDateSelectedListenerImplementor.__IsEmpty,
						__v => SetOnDateSelectedListener (null),
						__h => __h.OnDateUnselectedHandler -= value);
			}
		}

		/// <summary>
		/// Passes this view as sender, so event handlers receive the CalendarPickerView rather than
		/// the implementor.
		/// </summary>
		CalendarPickerView.IOnDateSelectedListenerImplementor __CreateIOnDateSelectedListenerImplementor ()
		{
			return new CalendarPickerView.IOnDateSelectedListenerImplementor (this);
		}

		/// <summary>
		/// Weak slot for the invalid-date implementor, separate from the selection listener's slot
		/// because it is registered through a different Java setter.
		/// </summary>
		System.WeakReference weak_implementor_SetOnInvalidDateSelectedListener;

		public event global::System.EventHandler<global::Garsaro.RangeDatePicker.CalendarPickerView.InvalidDateSelectedEventArgs> InvalidDateSelected {
			add {
				// Adds value to the implementor's single Handler field, creating and registering
				// the implementor through SetOnInvalidDateSelectedListener when none is alive.
				global::Java.Interop.EventHelper.AddEventHandler<CalendarPickerView.IOnInvalidDateSelectedListener, CalendarPickerView.IOnInvalidDateSelectedListenerImplementor>(
						ref weak_implementor_SetOnInvalidDateSelectedListener,
						__CreateIOnInvalidDateSelectedListenerImplementor,
						SetOnInvalidDateSelectedListener,
						__h => __h.Handler += value);
			}
			remove {
				// Clears the Java invalid-date listener once the last handler is removed, as
				// decided by IOnInvalidDateSelectedListenerImplementor.__IsEmpty.
				global::Java.Interop.EventHelper.RemoveEventHandler<CalendarPickerView.IOnInvalidDateSelectedListener, CalendarPickerView.IOnInvalidDateSelectedListenerImplementor>(
						ref weak_implementor_SetOnInvalidDateSelectedListener,
						CalendarPickerView.IOnInvalidDateSelectedListenerImplementor.__IsEmpty,
						__v => SetOnInvalidDateSelectedListener (null),
						__h => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Creates the implementor with this view as sender for InvalidDateSelectedEventArgs
		/// callbacks.
		/// </summary>
		CalendarPickerView.IOnInvalidDateSelectedListenerImplementor __CreateIOnInvalidDateSelectedListenerImplementor ()
		{
			return new CalendarPickerView.IOnInvalidDateSelectedListenerImplementor (this);
		}

		[global::Android.Runtime.Register ("com/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer", DoNotGenerateAcw=true)]
		public partial class FluentInitializer : global::Java.Lang.Object {

			/// <summary>
			/// Class reference cache for the Java FluentInitializer, filled by FindClass on first
			/// use of class_ref.
			/// </summary>
			internal static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer", ref java_class_handle);
				}
			}

			/// <summary>
			/// Threshold pair for FluentInitializer: chain methods called on a managed subclass
			/// dispatch non-virtually on this Java class.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override System.Type ThresholdType {
				get { return typeof (FluentInitializer); }
			}

			/// <summary>
			/// Wraps an existing Java FluentInitializer, as the Init and chain methods do when they
			/// call GetObject on a returned reference.
			/// </summary>
			protected FluentInitializer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			static IntPtr id_ctor_Lcom_garsaro_rangedatepicker_CalendarPickerView_;

			[Register (".ctor", "(Lcom/garsaro/rangedatepicker/CalendarPickerView;)V", "")]
			public unsafe FluentInitializer (CalendarPickerView __self)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Skips creation when a Java instance is already attached to this object.
				if (Handle != IntPtr.Zero)
					return;

				// The constructor's only argument is the CalendarPickerView passed as __self.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (__self);
				if (GetType () != typeof (FluentInitializer)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", __args),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", __args);
					return;
				}

				// Exact-type path: the (CalendarPickerView) constructor ID is cached and the
				// object is created from class_ref.
				if (id_ctor_Lcom_garsaro_rangedatepicker_CalendarPickerView_ == IntPtr.Zero)
					id_ctor_Lcom_garsaro_rangedatepicker_CalendarPickerView_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/garsaro/rangedatepicker/CalendarPickerView;)V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_garsaro_rangedatepicker_CalendarPickerView_, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_garsaro_rangedatepicker_CalendarPickerView_, __args);
			}

			static Delegate cb_displayOnly;
			static Delegate GetDisplayOnlyHandler ()
			{
				if (cb_displayOnly == null)
					cb_displayOnly = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_DisplayOnly);
				return cb_displayOnly;
			}

			/// <summary>
			/// Returns the FluentInitializer produced by the managed DisplayOnly as a local
			/// reference, so Java can keep chaining.
			/// </summary>
			static IntPtr n_DisplayOnly (IntPtr jnienv, IntPtr native__this)
			{
				var __this = global::Java.Lang.Object.GetObject<FluentInitializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.DisplayOnly ());
			}

			static IntPtr id_displayOnly;
			/// <summary>
			/// Wraps whatever FluentInitializer Java's displayOnly returns, so further
			/// configuration calls can be chained onto the result.
			/// </summary>
			[Register ("displayOnly", "()Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;", "GetDisplayOnlyHandler")]
			public virtual FluentInitializer DisplayOnly ()
			{
				if (id_displayOnly == IntPtr.Zero)
					id_displayOnly = JNIEnv.GetMethodID (class_ref, "displayOnly", "()Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;");
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<FluentInitializer> (JNIEnv.CallObjectMethod (Handle, id_displayOnly), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<FluentInitializer> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "displayOnly", "()Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;")), JniHandleOwnership.TransferLocalRef);
			}

			static Delegate cb_inMode_Lcom_garsaro_rangedatepicker_CalendarPickerView_SelectionMode_;
			static Delegate GetInMode_Lcom_garsaro_rangedatepicker_CalendarPickerView_SelectionMode_Handler ()
			{
				if (cb_inMode_Lcom_garsaro_rangedatepicker_CalendarPickerView_SelectionMode_ == null)
					cb_inMode_Lcom_garsaro_rangedatepicker_CalendarPickerView_SelectionMode_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_InMode_Lcom_garsaro_rangedatepicker_CalendarPickerView_SelectionMode_);
				return cb_inMode_Lcom_garsaro_rangedatepicker_CalendarPickerView_SelectionMode_;
			}

			/// <summary>
			/// The SelectionMode argument is a Java enum constant passed by reference; it is
			/// resolved to its managed SelectionMode wrapper before the virtual InMode runs.
			/// </summary>
			static IntPtr n_InMode_Lcom_garsaro_rangedatepicker_CalendarPickerView_SelectionMode_ (IntPtr jnienv, IntPtr native__this, IntPtr native_mode)
			{
				var __this = global::Java.Lang.Object.GetObject<FluentInitializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var mode = global::Java.Lang.Object.GetObject<CalendarPickerView.SelectionMode> (native_mode, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.InMode (mode));
			}

			static IntPtr id_inMode_Lcom_garsaro_rangedatepicker_CalendarPickerView_SelectionMode_;
			/// <summary>
			/// Passes a SelectionMode constant, such as SelectionMode.Range, to Java's inMode and
			/// returns the resulting initializer for chaining.
			/// </summary>
			[Register ("inMode", "(Lcom/garsaro/rangedatepicker/CalendarPickerView$SelectionMode;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;", "GetInMode_Lcom_garsaro_rangedatepicker_CalendarPickerView_SelectionMode_Handler")]
			public virtual unsafe FluentInitializer InMode (CalendarPickerView.SelectionMode mode)
			{
				if (id_inMode_Lcom_garsaro_rangedatepicker_CalendarPickerView_SelectionMode_ == IntPtr.Zero)
					id_inMode_Lcom_garsaro_rangedatepicker_CalendarPickerView_SelectionMode_ = JNIEnv.GetMethodID (class_ref, "inMode", "(Lcom/garsaro/rangedatepicker/CalendarPickerView$SelectionMode;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (mode);
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<FluentInitializer> (JNIEnv.CallObjectMethod (Handle, id_inMode_Lcom_garsaro_rangedatepicker_CalendarPickerView_SelectionMode_, __args), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<FluentInitializer> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "inMode", "(Lcom/garsaro/rangedatepicker/CalendarPickerView$SelectionMode;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;"), __args), JniHandleOwnership.TransferLocalRef);
			}

			static Delegate cb_setShortWeekdays_arrayLjava_lang_String_;
			static Delegate GetSetShortWeekdays_arrayLjava_lang_String_Handler ()
			{
				if (cb_setShortWeekdays_arrayLjava_lang_String_ == null)
					cb_setShortWeekdays_arrayLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetShortWeekdays_arrayLjava_lang_String_);
				return cb_setShortWeekdays_arrayLjava_lang_String_;
			}

			/// <summary>
			/// Java's String[] is first converted to a managed string[]; after the managed call,
			/// CopyArray writes the managed elements back into the Java array, so changes made by
			/// an override are visible to Java. A null array skips the copy-back.
			/// </summary>
			static IntPtr n_SetShortWeekdays_arrayLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_newShortWeekdays)
			{
				var __this = global::Java.Lang.Object.GetObject<FluentInitializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var newShortWeekdays = (string[]) JNIEnv.GetArray (native_newShortWeekdays, JniHandleOwnership.DoNotTransfer, typeof (string));
				IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SetShortWeekdays (newShortWeekdays));
				if (newShortWeekdays != null)
					JNIEnv.CopyArray (newShortWeekdays, native_newShortWeekdays);
				return __ret;
			}

			static IntPtr id_setShortWeekdays_arrayLjava_lang_String_;
			/// <summary>
			/// NewArray builds the Java String[] argument. In finally the Java array is copied back
			/// into newShortWeekdays, so element changes made by Java reach the caller, and then
			/// its local reference is deleted; both steps are skipped for a null array.
			/// </summary>
			[Register ("setShortWeekdays", "([Ljava/lang/String;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;", "GetSetShortWeekdays_arrayLjava_lang_String_Handler")]
			public virtual unsafe FluentInitializer SetShortWeekdays (string[] newShortWeekdays)
			{
				if (id_setShortWeekdays_arrayLjava_lang_String_ == IntPtr.Zero)
					id_setShortWeekdays_arrayLjava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setShortWeekdays", "([Ljava/lang/String;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;");
				IntPtr native_newShortWeekdays = JNIEnv.NewArray (newShortWeekdays);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_newShortWeekdays);
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<FluentInitializer> (JNIEnv.CallObjectMethod (Handle, id_setShortWeekdays_arrayLjava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<FluentInitializer> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setShortWeekdays", "([Ljava/lang/String;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;"), __args), JniHandleOwnership.TransferLocalRef);
				} finally {
					if (newShortWeekdays != null) {
						JNIEnv.CopyArray (native_newShortWeekdays, newShortWeekdays);
						JNIEnv.DeleteLocalRef (native_newShortWeekdays);
					}
				}
			}

			static Delegate cb_withDeactivateDates_Ljava_util_ArrayList_;
			static Delegate GetWithDeactivateDates_Ljava_util_ArrayList_Handler ()
			{
				if (cb_withDeactivateDates_Ljava_util_ArrayList_ == null)
					cb_withDeactivateDates_Ljava_util_ArrayList_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_WithDeactivateDates_Ljava_util_ArrayList_);
				return cb_withDeactivateDates_Ljava_util_ArrayList_;
			}

			/// <summary>
			/// Wraps Java's Integer list without ownership and returns the managed
			/// WithDeactivateDates result as a local reference.
			/// </summary>
			static IntPtr n_WithDeactivateDates_Ljava_util_ArrayList_ (IntPtr jnienv, IntPtr native__this, IntPtr native_deactivateDates)
			{
				var __this = global::Java.Lang.Object.GetObject<FluentInitializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var deactivateDates = global::Android.Runtime.JavaList<global::Java.Lang.Integer>.FromJniHandle (native_deactivateDates, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.WithDeactivateDates (deactivateDates));
			}

			static IntPtr id_withDeactivateDates_Ljava_util_ArrayList_;
			/// <summary>
			/// List form of the deactivation setting for the initializer; the int overload in
			/// CalendarPickerView.DeactivateDates.cs boxes plain ints and calls this method.
			/// </summary>
			[Register ("withDeactivateDates", "(Ljava/util/ArrayList;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;", "GetWithDeactivateDates_Ljava_util_ArrayList_Handler")]
			public virtual unsafe FluentInitializer WithDeactivateDates (IList<global::Java.Lang.Integer> deactivateDates)
			{
				if (id_withDeactivateDates_Ljava_util_ArrayList_ == IntPtr.Zero)
					id_withDeactivateDates_Ljava_util_ArrayList_ = JNIEnv.GetMethodID (class_ref, "withDeactivateDates", "(Ljava/util/ArrayList;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;");
				// Argument reference for the Integer list, deleted in finally after the Java call
				// returns or throws.
				IntPtr native_deactivateDates = global::Android.Runtime.JavaList<global::Java.Lang.Integer>.ToLocalJniHandle (deactivateDates);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_deactivateDates);
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<FluentInitializer> (JNIEnv.CallObjectMethod (Handle, id_withDeactivateDates_Ljava_util_ArrayList_, __args), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<FluentInitializer> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "withDeactivateDates", "(Ljava/util/ArrayList;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;"), __args), JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_deactivateDates);
				}
			}

			static Delegate cb_withHighlightedDate_Ljava_util_Date_;
			static Delegate GetWithHighlightedDate_Ljava_util_Date_Handler ()
			{
				if (cb_withHighlightedDate_Ljava_util_Date_ == null)
					cb_withHighlightedDate_Ljava_util_Date_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_WithHighlightedDate_Ljava_util_Date_);
				return cb_withHighlightedDate_Ljava_util_Date_;
			}

			/// <summary>
			/// Resolves one date and returns the managed WithHighlightedDate result to Java for
			/// chaining.
			/// </summary>
			static IntPtr n_WithHighlightedDate_Ljava_util_Date_ (IntPtr jnienv, IntPtr native__this, IntPtr native_date)
			{
				var __this = global::Java.Lang.Object.GetObject<FluentInitializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var date = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_date, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.WithHighlightedDate (date));
			}

			static IntPtr id_withHighlightedDate_Ljava_util_Date_;
			/// <summary>
			/// Highlights a single date; the date goes into the JValue directly, so nothing needs
			/// freeing afterwards.
			/// </summary>
			[Register ("withHighlightedDate", "(Ljava/util/Date;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;", "GetWithHighlightedDate_Ljava_util_Date_Handler")]
			public virtual unsafe FluentInitializer WithHighlightedDate (global::Java.Util.Date date)
			{
				if (id_withHighlightedDate_Ljava_util_Date_ == IntPtr.Zero)
					id_withHighlightedDate_Ljava_util_Date_ = JNIEnv.GetMethodID (class_ref, "withHighlightedDate", "(Ljava/util/Date;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (date);
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<FluentInitializer> (JNIEnv.CallObjectMethod (Handle, id_withHighlightedDate_Ljava_util_Date_, __args), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<FluentInitializer> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "withHighlightedDate", "(Ljava/util/Date;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;"), __args), JniHandleOwnership.TransferLocalRef);
			}

			static Delegate cb_withHighlightedDates_Ljava_util_Collection_;
			static Delegate GetWithHighlightedDates_Ljava_util_Collection_Handler ()
			{
				if (cb_withHighlightedDates_Ljava_util_Collection_ == null)
					cb_withHighlightedDates_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_WithHighlightedDates_Ljava_util_Collection_);
				return cb_withHighlightedDates_Ljava_util_Collection_;
			}

			/// <summary>
			/// Wraps the incoming java.util.Collection as a JavaCollection of dates before the
			/// managed call.
			/// </summary>
			static IntPtr n_WithHighlightedDates_Ljava_util_Collection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_dates)
			{
				var __this = global::Java.Lang.Object.GetObject<FluentInitializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var dates = global::Android.Runtime.JavaCollection<global::Java.Util.Date>.FromJniHandle (native_dates, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.WithHighlightedDates (dates));
			}

			static IntPtr id_withHighlightedDates_Ljava_util_Collection_;
			/// <summary>
			/// Collection form of WithHighlightedDate; the converted collection reference is freed
			/// in finally.
			/// </summary>
			[Register ("withHighlightedDates", "(Ljava/util/Collection;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;", "GetWithHighlightedDates_Ljava_util_Collection_Handler")]
			public virtual unsafe FluentInitializer WithHighlightedDates (ICollection<global::Java.Util.Date> dates)
			{
				if (id_withHighlightedDates_Ljava_util_Collection_ == IntPtr.Zero)
					id_withHighlightedDates_Ljava_util_Collection_ = JNIEnv.GetMethodID (class_ref, "withHighlightedDates", "(Ljava/util/Collection;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;");
				IntPtr native_dates = global::Android.Runtime.JavaCollection<global::Java.Util.Date>.ToLocalJniHandle (dates);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_dates);
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<FluentInitializer> (JNIEnv.CallObjectMethod (Handle, id_withHighlightedDates_Ljava_util_Collection_, __args), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<FluentInitializer> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "withHighlightedDates", "(Ljava/util/Collection;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;"), __args), JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_dates);
				}
			}

			static Delegate cb_withMonthsReverseOrder_Z;
			static Delegate GetWithMonthsReverseOrder_ZHandler ()
			{
				if (cb_withMonthsReverseOrder_Z == null)
					cb_withMonthsReverseOrder_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, IntPtr>) n_WithMonthsReverseOrder_Z);
				return cb_withMonthsReverseOrder_Z;
			}

			/// <summary>
			/// The flag arrives as a plain bool, and the managed result is returned to Java as a
			/// local reference.
			/// </summary>
			static IntPtr n_WithMonthsReverseOrder_Z (IntPtr jnienv, IntPtr native__this, bool monthsRevOrder)
			{
				var __this = global::Java.Lang.Object.GetObject<FluentInitializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.WithMonthsReverseOrder (monthsRevOrder));
			}

			static IntPtr id_withMonthsReverseOrder_Z;
			/// <summary>
			/// Passes monthsRevOrder as a JNI boolean to Java's withMonthsReverseOrder and returns
			/// the chained initializer.
			/// </summary>
			[Register ("withMonthsReverseOrder", "(Z)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;", "GetWithMonthsReverseOrder_ZHandler")]
			public virtual unsafe FluentInitializer WithMonthsReverseOrder (bool monthsRevOrder)
			{
				if (id_withMonthsReverseOrder_Z == IntPtr.Zero)
					id_withMonthsReverseOrder_Z = JNIEnv.GetMethodID (class_ref, "withMonthsReverseOrder", "(Z)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (monthsRevOrder);
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<FluentInitializer> (JNIEnv.CallObjectMethod (Handle, id_withMonthsReverseOrder_Z, __args), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<FluentInitializer> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "withMonthsReverseOrder", "(Z)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;"), __args), JniHandleOwnership.TransferLocalRef);
			}

			static Delegate cb_withSelectedDate_Ljava_util_Date_;
			static Delegate GetWithSelectedDate_Ljava_util_Date_Handler ()
			{
				if (cb_withSelectedDate_Ljava_util_Date_ == null)
					cb_withSelectedDate_Ljava_util_Date_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_WithSelectedDate_Ljava_util_Date_);
				return cb_withSelectedDate_Ljava_util_Date_;
			}

			/// <summary>
			/// Resolves one Date from the handle and forwards it to the virtual WithSelectedDate.
			/// </summary>
			static IntPtr n_WithSelectedDate_Ljava_util_Date_ (IntPtr jnienv, IntPtr native__this, IntPtr native_selectedDates)
			{
				var __this = global::Java.Lang.Object.GetObject<FluentInitializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var selectedDates = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_selectedDates, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.WithSelectedDate (selectedDates));
			}

			static IntPtr id_withSelectedDate_Ljava_util_Date_;
			/// <summary>
			/// Passes one Date to Java's withSelectedDate; for several dates, WithSelectedDates
			/// takes a collection.
			/// </summary>
			[Register ("withSelectedDate", "(Ljava/util/Date;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;", "GetWithSelectedDate_Ljava_util_Date_Handler")]
			public virtual unsafe FluentInitializer WithSelectedDate (global::Java.Util.Date selectedDates)
			{
				if (id_withSelectedDate_Ljava_util_Date_ == IntPtr.Zero)
					id_withSelectedDate_Ljava_util_Date_ = JNIEnv.GetMethodID (class_ref, "withSelectedDate", "(Ljava/util/Date;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (selectedDates);
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<FluentInitializer> (JNIEnv.CallObjectMethod (Handle, id_withSelectedDate_Ljava_util_Date_, __args), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<FluentInitializer> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "withSelectedDate", "(Ljava/util/Date;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;"), __args), JniHandleOwnership.TransferLocalRef);
			}

			static Delegate cb_withSelectedDates_Ljava_util_Collection_;
			static Delegate GetWithSelectedDates_Ljava_util_Collection_Handler ()
			{
				if (cb_withSelectedDates_Ljava_util_Collection_ == null)
					cb_withSelectedDates_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_WithSelectedDates_Ljava_util_Collection_);
				return cb_withSelectedDates_Ljava_util_Collection_;
			}

			/// <summary>
			/// Wraps the incoming date collection without ownership and returns the managed
			/// WithSelectedDates result as a local reference.
			/// </summary>
			static IntPtr n_WithSelectedDates_Ljava_util_Collection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_selectedDates)
			{
				var __this = global::Java.Lang.Object.GetObject<FluentInitializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var selectedDates = global::Android.Runtime.JavaCollection<global::Java.Util.Date>.FromJniHandle (native_selectedDates, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.WithSelectedDates (selectedDates));
			}

			static IntPtr id_withSelectedDates_Ljava_util_Collection_;
			/// <summary>
			/// Collection form of the initial selection; like WithHighlightedDates it converts the
			/// dates with JavaCollection and frees the reference in finally.
			/// </summary>
			[Register ("withSelectedDates", "(Ljava/util/Collection;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;", "GetWithSelectedDates_Ljava_util_Collection_Handler")]
			public virtual unsafe FluentInitializer WithSelectedDates (ICollection<global::Java.Util.Date> selectedDates)
			{
				if (id_withSelectedDates_Ljava_util_Collection_ == IntPtr.Zero)
					id_withSelectedDates_Ljava_util_Collection_ = JNIEnv.GetMethodID (class_ref, "withSelectedDates", "(Ljava/util/Collection;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;");
				IntPtr native_selectedDates = global::Android.Runtime.JavaCollection<global::Java.Util.Date>.ToLocalJniHandle (selectedDates);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_selectedDates);
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<FluentInitializer> (JNIEnv.CallObjectMethod (Handle, id_withSelectedDates_Ljava_util_Collection_, __args), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<FluentInitializer> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "withSelectedDates", "(Ljava/util/Collection;)Lcom/garsaro/rangedatepicker/CalendarPickerView$FluentInitializer;"), __args), JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_selectedDates);
				}
			}
		}

		[Register ("com/garsaro/rangedatepicker/CalendarPickerView$CellClickInterceptor", "", "Garsaro.RangeDatePicker.CalendarPickerView/ICellClickInterceptorInvoker")]
		public partial interface ICellClickInterceptor : IJavaObject, IDisposable {

			/// <summary>
			/// Java calls onCellClicked with the clicked date and receives a boolean; the connector
			/// string sends Java-implemented interceptors through ICellClickInterceptorInvoker.
			/// </summary>
			[Register ("onCellClicked", "(Ljava/util/Date;)Z", "GetOnCellClicked_Ljava_util_Date_Handler:Garsaro.RangeDatePicker.CalendarPickerView/ICellClickInterceptorInvoker, MileRio")]
			bool OnCellClicked (global::Java.Util.Date date);
		}

		[global::Android.Runtime.Register ("com/garsaro/rangedatepicker/CalendarPickerView$CellClickInterceptor", DoNotGenerateAcw=true)]
		internal partial class ICellClickInterceptorInvoker : global::Java.Lang.Object, ICellClickInterceptor {

			/// <summary>
			/// Reference to the Java interface class itself, used only by Validate to type-check
			/// handles; it is looked up once, when the type is initialized.
			/// </summary>
			static IntPtr java_class_ref = JNIEnv.FindClass ("com/garsaro/rangedatepicker/CalendarPickerView$CellClickInterceptor");

			/// <summary>
			/// Unlike the view, the threshold class here is the concrete runtime class of the
			/// wrapped object, held per instance in class_ref.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override System.Type ThresholdType {
				get { return typeof (ICellClickInterceptorInvoker); }
			}

			/// <summary>
			/// Global reference to the wrapped object's class, created in the constructor and
			/// released in Dispose; the per-instance method IDs are resolved against it.
			/// </summary>
			IntPtr class_ref;

			public static ICellClickInterceptor GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<ICellClickInterceptor> (handle, transfer);
			}

			/// <summary>
			/// Runs before the base constructor receives the handle, so a Java object that does not
			/// implement CellClickInterceptor is rejected with an InvalidCastException naming its
			/// actual class.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
								JNIEnv.GetClassNameFromInstance (handle), "com.garsaro.rangedatepicker.CalendarPickerView.CellClickInterceptor"));
				return handle;
			}

			/// <summary>
			/// Deletes the global class reference before base disposal and zeroes the field, so a
			/// second Dispose does not delete it twice.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public ICellClickInterceptorInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass returns a local reference that is valid only for the current
				// native call; it is promoted to a global reference for the wrapper's lifetime and
				// the local one is deleted at once.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate cb_onCellClicked_Ljava_util_Date_;
			static Delegate GetOnCellClicked_Ljava_util_Date_Handler ()
			{
				if (cb_onCellClicked_Ljava_util_Date_ == null)
					cb_onCellClicked_Ljava_util_Date_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_OnCellClicked_Ljava_util_Date_);
				return cb_onCellClicked_Ljava_util_Date_;
			}

			/// <summary>
			/// Reached when Java calls onCellClicked on a managed implementation; the date is
			/// wrapped without ownership and the implementation's bool goes back to Java.
			/// </summary>
			static bool n_OnCellClicked_Ljava_util_Date_ (IntPtr jnienv, IntPtr native__this, IntPtr native_date)
			{
				var __this = global::Java.Lang.Object.GetObject<ICellClickInterceptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var date = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_date, JniHandleOwnership.DoNotTransfer);
				return __this.OnCellClicked (date);
			}

			/// <summary>
			/// An instance field rather than a static one, because the ID is resolved against this
			/// object's own class_ref, which can differ between wrapped objects.
			/// </summary>
			IntPtr id_onCellClicked_Ljava_util_Date_;
			public unsafe bool OnCellClicked (global::Java.Util.Date date)
			{
				if (id_onCellClicked_Ljava_util_Date_ == IntPtr.Zero)
					id_onCellClicked_Ljava_util_Date_ = JNIEnv.GetMethodID (class_ref, "onCellClicked", "(Ljava/util/Date;)Z");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (date);
				// Always a virtual call: the invoker only forwards to the Java implementation,
				// with no managed override to bypass.
				return JNIEnv.CallBooleanMethod (Handle, id_onCellClicked_Ljava_util_Date_, __args);
			}
		}

		[Register ("com/garsaro/rangedatepicker/CalendarPickerView$DateSelectableFilter", "", "Garsaro.RangeDatePicker.CalendarPickerView/IDateSelectableFilterInvoker")]
		public partial interface IDateSelectableFilter : IJavaObject, IDisposable {

			/// <summary>
			/// Java asks isDateSelectable for a date and receives a boolean; Java implementations
			/// are wrapped by IDateSelectableFilterInvoker.
			/// </summary>
			[Register ("isDateSelectable", "(Ljava/util/Date;)Z", "GetIsDateSelectable_Ljava_util_Date_Handler:Garsaro.RangeDatePicker.CalendarPickerView/IDateSelectableFilterInvoker, MileRio")]
			bool IsDateSelectable (global::Java.Util.Date date);
		}

		[global::Android.Runtime.Register ("com/garsaro/rangedatepicker/CalendarPickerView$DateSelectableFilter", DoNotGenerateAcw=true)]
		internal partial class IDateSelectableFilterInvoker : global::Java.Lang.Object, IDateSelectableFilter {

			/// <summary>
			/// Interface class used by Validate, resolved once in the static initializer.
			/// </summary>
			static IntPtr java_class_ref = JNIEnv.FindClass ("com/garsaro/rangedatepicker/CalendarPickerView$DateSelectableFilter");

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override System.Type ThresholdType {
				get { return typeof (IDateSelectableFilterInvoker); }
			}

			/// <summary>
			/// Runtime class of the wrapped filter, held as a global reference between the
			/// constructor and Dispose.
			/// </summary>
			IntPtr class_ref;

			public static IDateSelectableFilter GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IDateSelectableFilter> (handle, transfer);
			}

			/// <summary>
			/// Rejects handles whose Java object does not implement DateSelectableFilter, before
			/// any wrapper is created.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
								JNIEnv.GetClassNameFromInstance (handle), "com.garsaro.rangedatepicker.CalendarPickerView.DateSelectableFilter"));
				return handle;
			}

			/// <summary>
			/// Frees the global class reference once and zeroes it, then lets the base class
			/// release the object handle.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public IDateSelectableFilterInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// Same promotion as in the other invokers: the object's class becomes a global
				// reference and the temporary local reference is deleted.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate cb_isDateSelectable_Ljava_util_Date_;
			static Delegate GetIsDateSelectable_Ljava_util_Date_Handler ()
			{
				if (cb_isDateSelectable_Ljava_util_Date_ == null)
					cb_isDateSelectable_Ljava_util_Date_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_IsDateSelectable_Ljava_util_Date_);
				return cb_isDateSelectable_Ljava_util_Date_;
			}

			/// <summary>
			/// Lets Java call a managed filter: the date handle is wrapped and the filter's answer
			/// is returned as a JNI boolean.
			/// </summary>
			static bool n_IsDateSelectable_Ljava_util_Date_ (IntPtr jnienv, IntPtr native__this, IntPtr native_date)
			{
				var __this = global::Java.Lang.Object.GetObject<IDateSelectableFilter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var date = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_date, JniHandleOwnership.DoNotTransfer);
				return __this.IsDateSelectable (date);
			}

			IntPtr id_isDateSelectable_Ljava_util_Date_;
			/// <summary>
			/// Caches the method ID per instance against class_ref, then calls the Java filter
			/// virtually with the date as its only argument.
			/// </summary>
			public unsafe bool IsDateSelectable (global::Java.Util.Date date)
			{
				if (id_isDateSelectable_Ljava_util_Date_ == IntPtr.Zero)
					id_isDateSelectable_Ljava_util_Date_ = JNIEnv.GetMethodID (class_ref, "isDateSelectable", "(Ljava/util/Date;)Z");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (date);
				return JNIEnv.CallBooleanMethod (Handle, id_isDateSelectable_Ljava_util_Date_, __args);
			}
		}

		[Register ("com/garsaro/rangedatepicker/CalendarPickerView$OnDateSelectedListener", "", "Garsaro.RangeDatePicker.CalendarPickerView/IOnDateSelectedListenerInvoker")]
		public partial interface IOnDateSelectedListener : IJavaObject, IDisposable {

			/// <summary>
			/// First of two callbacks on the Java listener; a Java implementation is reached
			/// through IOnDateSelectedListenerInvoker.
			/// </summary>
			[Register ("onDateSelected", "(Ljava/util/Date;)V", "GetOnDateSelected_Ljava_util_Date_Handler:Garsaro.RangeDatePicker.CalendarPickerView/IOnDateSelectedListenerInvoker, MileRio")]
			void OnDateSelected (global::Java.Util.Date date);

			/// <summary>
			/// Second callback on the same listener, so one listener object handles both selection
			/// and unselection.
			/// </summary>
			[Register ("onDateUnselected", "(Ljava/util/Date;)V", "GetOnDateUnselected_Ljava_util_Date_Handler:Garsaro.RangeDatePicker.CalendarPickerView/IOnDateSelectedListenerInvoker, MileRio")]
			void OnDateUnselected (global::Java.Util.Date date);
		}

		[global::Android.Runtime.Register ("com/garsaro/rangedatepicker/CalendarPickerView$OnDateSelectedListener", DoNotGenerateAcw=true)]
		internal partial class IOnDateSelectedListenerInvoker : global::Java.Lang.Object, IOnDateSelectedListener {

			/// <summary>
			/// Java interface class for Validate's instance check, resolved when the type is
			/// initialized.
			/// </summary>
			static IntPtr java_class_ref = JNIEnv.FindClass ("com/garsaro/rangedatepicker/CalendarPickerView$OnDateSelectedListener");

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override System.Type ThresholdType {
				get { return typeof (IOnDateSelectedListenerInvoker); }
			}

			/// <summary>
			/// Global reference to the listener object's class; both method IDs below are resolved
			/// against it.
			/// </summary>
			IntPtr class_ref;

			public static IOnDateSelectedListener GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IOnDateSelectedListener> (handle, transfer);
			}

			/// <summary>
			/// Throws InvalidCastException for a handle that is not an OnDateSelectedListener,
			/// before the base constructor takes it.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
								JNIEnv.GetClassNameFromInstance (handle), "com.garsaro.rangedatepicker.CalendarPickerView.OnDateSelectedListener"));
				return handle;
			}

			/// <summary>
			/// Deletes the class reference at most once, then defers to base disposal for the
			/// object handle.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public IOnDateSelectedListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// Promotes the listener's class to a global reference and drops the temporary
				// local reference.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate cb_onDateSelected_Ljava_util_Date_;
			static Delegate GetOnDateSelected_Ljava_util_Date_Handler ()
			{
				if (cb_onDateSelected_Ljava_util_Date_ == null)
					cb_onDateSelected_Ljava_util_Date_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnDateSelected_Ljava_util_Date_);
				return cb_onDateSelected_Ljava_util_Date_;
			}

			/// <summary>
			/// Java-to-managed route for onDateSelected on a managed listener; the date is wrapped
			/// without ownership.
			/// </summary>
			static void n_OnDateSelected_Ljava_util_Date_ (IntPtr jnienv, IntPtr native__this, IntPtr native_date)
			{
				var __this = global::Java.Lang.Object.GetObject<IOnDateSelectedListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var date = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_date, JniHandleOwnership.DoNotTransfer);
				__this.OnDateSelected (date);
			}

			/// <summary>
			/// Per-instance cache for onDateSelected, resolved against this listener's class_ref.
			/// </summary>
			IntPtr id_onDateSelected_Ljava_util_Date_;
			public unsafe void OnDateSelected (global::Java.Util.Date date)
			{
				if (id_onDateSelected_Ljava_util_Date_ == IntPtr.Zero)
					id_onDateSelected_Ljava_util_Date_ = JNIEnv.GetMethodID (class_ref, "onDateSelected", "(Ljava/util/Date;)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (date);
				// Virtual void call into the Java listener with the date as its only argument.
				JNIEnv.CallVoidMethod (Handle, id_onDateSelected_Ljava_util_Date_, __args);
			}

			static Delegate cb_onDateUnselected_Ljava_util_Date_;
			static Delegate GetOnDateUnselected_Ljava_util_Date_Handler ()
			{
				if (cb_onDateUnselected_Ljava_util_Date_ == null)
					cb_onDateUnselected_Ljava_util_Date_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnDateUnselected_Ljava_util_Date_);
				return cb_onDateUnselected_Ljava_util_Date_;
			}

			/// <summary>
			/// Java-to-managed route for onDateUnselected, shaped like the onDateSelected bridge.
			/// </summary>
			static void n_OnDateUnselected_Ljava_util_Date_ (IntPtr jnienv, IntPtr native__this, IntPtr native_date)
			{
				var __this = global::Java.Lang.Object.GetObject<IOnDateSelectedListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var date = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_date, JniHandleOwnership.DoNotTransfer);
				__this.OnDateUnselected (date);
			}

			IntPtr id_onDateUnselected_Ljava_util_Date_;
			/// <summary>
			/// Forwards an unselection to the Java listener, caching its own method ID per
			/// instance.
			/// </summary>
			public unsafe void OnDateUnselected (global::Java.Util.Date date)
			{
				if (id_onDateUnselected_Ljava_util_Date_ == IntPtr.Zero)
					id_onDateUnselected_Ljava_util_Date_ = JNIEnv.GetMethodID (class_ref, "onDateUnselected", "(Ljava/util/Date;)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (date);
				JNIEnv.CallVoidMethod (Handle, id_onDateUnselected_Ljava_util_Date_, __args);
			}
		}

		[global::Android.Runtime.Register ("mono/com/garsaro/rangedatepicker/CalendarPickerView_OnDateSelectedListenerImplementor")]
		internal sealed partial class IOnDateSelectedListenerImplementor : global::Java.Lang.Object, IOnDateSelectedListener {

			/// <summary>
			/// Object passed as sender to every handler; the view stores itself here through
			/// __CreateIOnDateSelectedListenerImplementor.
			/// </summary>
			object sender;

			/// <summary>
			/// Instantiates the Java class named in the Register attribute with its no-argument
			/// constructor and pairs it with this object, so Java's listener calls land in
			/// OnDateSelected and OnDateUnselected here.
			/// </summary>
			public IOnDateSelectedListenerImplementor (object sender)
				: base (
					JNIEnv.StartCreateInstance ("mono/com/garsaro/rangedatepicker/CalendarPickerView_OnDateSelectedListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
			{
				JNIEnv.FinishCreateInstance (Handle, "()V");
				this.sender = sender;
			}

			/// <summary>
			/// A public delegate field rather than an event, so the view's event accessors can
			/// combine it with += and -= and __IsEmpty can test it for null.
			/// </summary>
			public EventHandler<DateSelectedEventArgs> OnDateSelectedHandler;

			public void OnDateSelected (global::Java.Util.Date date)
			{
				// Copied to a local before the null check, so a handler removed on another thread
				// between the check and the call cannot turn into a null invocation.
				var __h = OnDateSelectedHandler;
				if (__h != null)
					__h (sender, new DateSelectedEventArgs (date));
			}

			public EventHandler<DateUnselectedEventArgs> OnDateUnselectedHandler;

			public void OnDateUnselected (global::Java.Util.Date date)
			{
				// Same local-copy pattern as OnDateSelected; a new DateUnselectedEventArgs is
				// created for each callback.
				var __h = OnDateUnselectedHandler;
				if (__h != null)
					__h (sender, new DateUnselectedEventArgs (date));
			}

			/// <summary>
			/// Example: one DateSelected subscriber and no DateUnselected subscriber gives false,
			/// so the Java listener stays registered.
			/// </summary>
			internal static bool __IsEmpty (IOnDateSelectedListenerImplementor value)
			{
				return value.OnDateSelectedHandler == null && value.OnDateUnselectedHandler == null;
			}
		}

		[Register ("com/garsaro/rangedatepicker/CalendarPickerView$OnInvalidDateSelectedListener", "", "Garsaro.RangeDatePicker.CalendarPickerView/IOnInvalidDateSelectedListenerInvoker")]
		public partial interface IOnInvalidDateSelectedListener : IJavaObject, IDisposable {

			/// <summary>
			/// Single callback carrying the rejected date; Java implementations are wrapped by
			/// IOnInvalidDateSelectedListenerInvoker.
			/// </summary>
			[Register ("onInvalidDateSelected", "(Ljava/util/Date;)V", "GetOnInvalidDateSelected_Ljava_util_Date_Handler:Garsaro.RangeDatePicker.CalendarPickerView/IOnInvalidDateSelectedListenerInvoker, MileRio")]
			void OnInvalidDateSelected (global::Java.Util.Date date);
		}

		[global::Android.Runtime.Register ("com/garsaro/rangedatepicker/CalendarPickerView$OnInvalidDateSelectedListener", DoNotGenerateAcw=true)]
		internal partial class IOnInvalidDateSelectedListenerInvoker : global::Java.Lang.Object, IOnInvalidDateSelectedListener {

			/// <summary>
			/// Interface class checked by Validate, resolved in the static initializer.
			/// </summary>
			static IntPtr java_class_ref = JNIEnv.FindClass ("com/garsaro/rangedatepicker/CalendarPickerView$OnInvalidDateSelectedListener");

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override System.Type ThresholdType {
				get { return typeof (IOnInvalidDateSelectedListenerInvoker); }
			}

			/// <summary>
			/// Global reference to the wrapped listener's class, freed in Dispose.
			/// </summary>
			IntPtr class_ref;

			public static IOnInvalidDateSelectedListener GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IOnInvalidDateSelectedListener> (handle, transfer);
			}

			/// <summary>
			/// Instance check against OnInvalidDateSelectedListener; a failure reports the object's
			/// real class name.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
								JNIEnv.GetClassNameFromInstance (handle), "com.garsaro.rangedatepicker.CalendarPickerView.OnInvalidDateSelectedListener"));
				return handle;
			}

			/// <summary>
			/// Frees the class reference once, then releases the object handle through the base
			/// class.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public IOnInvalidDateSelectedListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// Class reference promoted from local to global so it survives past the current
				// native call.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate cb_onInvalidDateSelected_Ljava_util_Date_;
			static Delegate GetOnInvalidDateSelected_Ljava_util_Date_Handler ()
			{
				if (cb_onInvalidDateSelected_Ljava_util_Date_ == null)
					cb_onInvalidDateSelected_Ljava_util_Date_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnInvalidDateSelected_Ljava_util_Date_);
				return cb_onInvalidDateSelected_Ljava_util_Date_;
			}

			/// <summary>
			/// Lets Java call onInvalidDateSelected on a managed listener, wrapping the date
			/// without ownership.
			/// </summary>
			static void n_OnInvalidDateSelected_Ljava_util_Date_ (IntPtr jnienv, IntPtr native__this, IntPtr native_date)
			{
				var __this = global::Java.Lang.Object.GetObject<IOnInvalidDateSelectedListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var date = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_date, JniHandleOwnership.DoNotTransfer);
				__this.OnInvalidDateSelected (date);
			}

			/// <summary>
			/// Per-instance method ID, resolved against this listener's own class.
			/// </summary>
			IntPtr id_onInvalidDateSelected_Ljava_util_Date_;
			public unsafe void OnInvalidDateSelected (global::Java.Util.Date date)
			{
				if (id_onInvalidDateSelected_Ljava_util_Date_ == IntPtr.Zero)
					id_onInvalidDateSelected_Ljava_util_Date_ = JNIEnv.GetMethodID (class_ref, "onInvalidDateSelected", "(Ljava/util/Date;)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (date);
				// Virtual void call into the Java listener with the single date argument.
				JNIEnv.CallVoidMethod (Handle, id_onInvalidDateSelected_Ljava_util_Date_, __args);
			}
		}

		[global::Android.Runtime.Register ("mono/com/garsaro/rangedatepicker/CalendarPickerView_OnInvalidDateSelectedListenerImplementor")]
		internal sealed partial class IOnInvalidDateSelectedListenerImplementor : global::Java.Lang.Object, IOnInvalidDateSelectedListener {

			/// <summary>
			/// Sender for InvalidDateSelectedEventArgs callbacks, set to the view by
			/// __CreateIOnInvalidDateSelectedListenerImplementor.
			/// </summary>
			object sender;

			/// <summary>
			/// Creates the Java object named in the Register attribute, whose onInvalidDateSelected
			/// is answered by OnInvalidDateSelected here.
			/// </summary>
			public IOnInvalidDateSelectedListenerImplementor (object sender)
				: base (
					JNIEnv.StartCreateInstance ("mono/com/garsaro/rangedatepicker/CalendarPickerView_OnInvalidDateSelectedListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
			{
				JNIEnv.FinishCreateInstance (Handle, "()V");
				this.sender = sender;
			}

			/// <summary>
			/// The one handler field behind the InvalidDateSelected event, combined and split by
			/// the view's add and remove accessors.
			/// </summary>
			public EventHandler<InvalidDateSelectedEventArgs> Handler;

			public void OnInvalidDateSelected (global::Java.Util.Date date)
			{
				// Local copy before the null check, so a concurrent unsubscribe cannot cause a
				// null invocation.
				var __h = Handler;
				if (__h != null)
					__h (sender, new InvalidDateSelectedEventArgs (date));
			}

			/// <summary>
			/// True once no InvalidDateSelected handler remains, which tells the view to clear the
			/// Java listener.
			/// </summary>
			internal static bool __IsEmpty (IOnInvalidDateSelectedListenerImplementor value)
			{
				return value.Handler == null;
			}
		}

		[global::Android.Runtime.Register ("com/garsaro/rangedatepicker/CalendarPickerView$SelectionMode", DoNotGenerateAcw=true)]
		public sealed partial class SelectionMode : global::Java.Lang.Enum {

			/// <summary>
			/// Field ID for the MULTIPLE constant, cached on the first read of Multiple.
			/// </summary>
			static IntPtr MULTIPLE_jfieldId;

			/// <summary>
			/// Each read fetches the static field again and wraps the result; no managed static
			/// keeps the Java constant.
			/// </summary>
			[Register ("MULTIPLE")]
			public static CalendarPickerView.SelectionMode Multiple {
				get {
					if (MULTIPLE_jfieldId == IntPtr.Zero)
						MULTIPLE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "MULTIPLE", "Lcom/garsaro/rangedatepicker/CalendarPickerView$SelectionMode;");
					// GetStaticObjectField returns a new local reference, which the wrapper takes
					// over with TransferLocalRef.
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, MULTIPLE_jfieldId);
					return global::Java.Lang.Object.GetObject<CalendarPickerView.SelectionMode> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr RANGE_jfieldId;

			/// <summary>
			/// Same pattern as Multiple, reading the RANGE constant through its own cached field
			/// ID.
			/// </summary>
			[Register ("RANGE")]
			public static CalendarPickerView.SelectionMode Range {
				get {
					if (RANGE_jfieldId == IntPtr.Zero)
						RANGE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "RANGE", "Lcom/garsaro/rangedatepicker/CalendarPickerView$SelectionMode;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, RANGE_jfieldId);
					return global::Java.Lang.Object.GetObject<CalendarPickerView.SelectionMode> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr SINGLE_jfieldId;

			/// <summary>
			/// Reads the SINGLE constant; like the other two, it fetches the field on every access.
			/// </summary>
			[Register ("SINGLE")]
			public static CalendarPickerView.SelectionMode Single {
				get {
					if (SINGLE_jfieldId == IntPtr.Zero)
						SINGLE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "SINGLE", "Lcom/garsaro/rangedatepicker/CalendarPickerView$SelectionMode;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, SINGLE_jfieldId);
					return global::Java.Lang.Object.GetObject<CalendarPickerView.SelectionMode> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Class reference cache for the Java SelectionMode enum, used by the constant getters,
			/// ValueOf and Values.
			/// </summary>
			internal static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/garsaro/rangedatepicker/CalendarPickerView$SelectionMode", ref java_class_handle);
				}
			}

			/// <summary>
			/// Threshold pair for the enum wrapper, pointing at the Java SelectionMode class.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override System.Type ThresholdType {
				get { return typeof (SelectionMode); }
			}

			/// <summary>
			/// Internal, so code outside this assembly cannot construct a SelectionMode; instances
			/// come from the static properties, ValueOf, Values or the wrapping of Java references.
			/// </summary>
			internal SelectionMode (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			static IntPtr id_valueOf_Ljava_lang_String_;
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/garsaro/rangedatepicker/CalendarPickerView$SelectionMode;", "")]
			public static unsafe CalendarPickerView.SelectionMode ValueOf (string name)
			{
				if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
					id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/garsaro/rangedatepicker/CalendarPickerView$SelectionMode;");
				// name becomes a Java string local reference, deleted in finally whether or not
				// valueOf throws; for a name with no matching constant, Java's Enum.valueOf throws
				// IllegalArgumentException.
				IntPtr native_name = JNIEnv.NewString (name);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_name);
					return global::Java.Lang.Object.GetObject<CalendarPickerView.SelectionMode> (JNIEnv.CallStaticObjectMethod (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_name);
				}
			}

			static IntPtr id_values;
			[Register ("values", "()[Lcom/garsaro/rangedatepicker/CalendarPickerView$SelectionMode;", "")]
			public static CalendarPickerView.SelectionMode[] Values ()
			{
				if (id_values == IntPtr.Zero)
					id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/garsaro/rangedatepicker/CalendarPickerView$SelectionMode;");
				// values() returns a Java array; GetArray turns it into a managed SelectionMode[]
				// and takes ownership of the returned reference.
				return (CalendarPickerView.SelectionMode[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (CalendarPickerView.SelectionMode));
			}
		}
	}
}
