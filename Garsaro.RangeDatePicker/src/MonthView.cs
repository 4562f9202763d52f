/*
 * Exposes the Java MonthView layout to managed code as a LinearLayout subclass, and each public
 * member forwards its call through JNI to the Java implementation. Outgoing calls look up a JNI
 * method ID on first use and keep it in a static field. They then pack the arguments into a
 * stack-allocated JValue array and call Java, virtually for plain MonthView instances or
 * non-virtually for managed subclasses. Incoming calls run the other way: Java reaches a static n_
 * handler through the getter named in a Register attribute, and that handler finds the managed
 * peer and calls its virtual member so that managed overrides run. Decorator lists are turned into
 * Java lists at each crossing, and the nested invoker wraps Java objects that implement the
 * listener interface.
 */
using System;
using Android.Runtime;

namespace Garsaro.RangeDatePicker {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.garsaro.rangedatepicker']/class[@name='MonthView']"
	[global::Android.Runtime.Register ("com/garsaro/rangedatepicker/MonthView", DoNotGenerateAcw=true)]
	public partial class MonthView : global::Android.Widget.LinearLayout {

		/// <summary>
		/// Holds the JNI class reference for the Java MonthView class, and stays zero until
		/// class_ref is first read. The new modifier hides the base class's field of the same name,
		/// so this type resolves its own Java class instead of LinearLayout's.
		/// </summary>
		internal new static IntPtr java_class_handle;
		internal new static IntPtr class_ref {
			get {
				// FindClass with a ref argument returns the handle already in java_class_handle
				// when it is non-zero, and otherwise looks the class up and stores it there. Later
				// reads therefore cost no JNI lookup.
				return JNIEnv.FindClass ("com/garsaro/rangedatepicker/MonthView", ref java_class_handle);
			}
		}

		/// <summary>
		/// Used by the dispatch checks in the members below. When GetType() equals ThresholdType
		/// the call goes virtually through the object. Otherwise it goes non-virtually to the
		/// implementation in this Java class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (MonthView); }
		}

		/// <summary>
		/// The runtime uses this constructor to wrap an existing Java instance, and transfer tells
		/// the wrapper whether it now owns the passed reference or must leave it to the caller.
		/// </summary>
		protected MonthView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.garsaro.rangedatepicker']/class[@name='MonthView']/constructor[@name='MonthView' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet']]"
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
		public unsafe MonthView (global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java object is already attached to this peer, for example
			// when the Java side created it and the runtime is building the managed wrapper.
			// Returning here keeps a second Java object from being made.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// The two arguments are packed once before the branch because both creation paths pass
			// the same values with the same constructor signature.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (context);
			__args [1] = new JValue (attrs);
			// A managed subclass needs a Java object of its own Java class rather than of
			// MonthView's. The instance is therefore created from the runtime type, so Java-side
			// virtual calls land in the subclass's registered handlers.
			if (GetType () != typeof (MonthView)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Landroid/util/AttributeSet;)V", __args),
						JniHandleOwnership.TransferLocalRef);
				// Creation is split into two steps. The handle is attached by SetHandle before
				// FinishCreateInstance runs the Java constructor, so any callback made from inside
				// that constructor can already find this managed peer.
				JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "(Landroid/content/Context;Landroid/util/AttributeSet;)V", __args);
				return;
			}

			// The constructor ID is fetched only on the first direct MonthView construction. Two
			// threads arriving together may both look it up, but they get the same ID.
			if (id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_ == IntPtr.Zero)
				id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Landroid/util/AttributeSet;)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_, __args);
		}

		/// <summary>
		/// Holds the delegate for the Java-to-managed getDecorators path. Because the field is
		/// static, the delegate is built only once and stays reachable for as long as Java may call
		/// through it.
		/// </summary>
		static Delegate cb_getDecorators;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on the Decorators getter names this method, and the runtime calls
		/// it to obtain the native callback when it registers a managed subclass with Java.
		/// </summary>
		static Delegate GetGetDecoratorsHandler ()
		{
			if (cb_getDecorators == null)
				cb_getDecorators = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDecorators);
			return cb_getDecorators;
		}

		/// <summary>
		/// Runs when Java calls getDecorators on a managed subclass instance. It finds the peer
		/// without taking ownership of native__this, because that reference belongs to the JNI
		/// caller. It then reads the possibly overridden Decorators property and returns a new
		/// local reference to a Java list, which Java receives as the method's return value.
		/// </summary>
		static IntPtr n_GetDecorators (IntPtr jnienv, IntPtr native__this)
		{
			global::Garsaro.RangeDatePicker.MonthView __this = global::Java.Lang.Object.GetObject<global::Garsaro.RangeDatePicker.MonthView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaList<Garsaro.RangeDatePicker.ICalendarCellDecorator>.ToLocalJniHandle (__this.Decorators);
		}
#pragma warning restore 0169

		/// <summary>
		/// Holds the setDecorators callback delegate and follows the same lazy, once-only pattern
		/// as cb_getDecorators.
		/// </summary>
		static Delegate cb_setDecorators_Ljava_util_List_;
#pragma warning disable 0169
		static Delegate GetSetDecorators_Ljava_util_List_Handler ()
		{
			if (cb_setDecorators_Ljava_util_List_ == null)
				cb_setDecorators_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetDecorators_Ljava_util_List_);
			return cb_setDecorators_Ljava_util_List_;
		}

		static void n_SetDecorators_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_decorators)
		{
			global::Garsaro.RangeDatePicker.MonthView __this = global::Java.Lang.Object.GetObject<global::Garsaro.RangeDatePicker.MonthView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// DoNotTransfer is used because the incoming list reference stays owned by the Java
			// caller, so the wrapper must not release it.
			global::System.Collections.Generic.IList<global::Garsaro.RangeDatePicker.ICalendarCellDecorator> decorators = global::Android.Runtime.JavaList<global::Garsaro.RangeDatePicker.ICalendarCellDecorator>.FromJniHandle (native_decorators, JniHandleOwnership.DoNotTransfer);
			__this.Decorators = decorators;
		}
#pragma warning restore 0169

		static IntPtr id_getDecorators;
		static IntPtr id_setDecorators_Ljava_util_List_;
		/// <summary>
		/// The getter wraps the returned Java list with TransferLocalRef, so the wrapper owns that
		/// local reference. The setter turns the managed list into a Java list handle and deletes
		/// that handle in a finally block once the call has returned, including when the call
		/// throws.
		/// </summary>
		public virtual unsafe global::System.Collections.Generic.IList<global::Garsaro.RangeDatePicker.ICalendarCellDecorator> Decorators {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.garsaro.rangedatepicker']/class[@name='MonthView']/method[@name='getDecorators' and count(parameter)=0]"
			[Register ("getDecorators", "()Ljava/util/List;", "GetGetDecoratorsHandler")]
			get {
				if (id_getDecorators == IntPtr.Zero)
					id_getDecorators = JNIEnv.GetMethodID (class_ref, "getDecorators", "()Ljava/util/List;");
			
				// For a managed subclass the call is made non-virtually against ThresholdClass.
				// This way an override that calls base.Decorators reaches the Java implementation
				// instead of being dispatched back into itself through Java's virtual call, which
				// would recurse. The non-virtual path looks up its method ID on every call.
				if (GetType () == ThresholdType)
					return global::Android.Runtime.JavaList<global::Garsaro.RangeDatePicker.ICalendarCellDecorator>.FromJniHandle (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getDecorators), JniHandleOwnership.TransferLocalRef);
				else
					return global::Android.Runtime.JavaList<global::Garsaro.RangeDatePicker.ICalendarCellDecorator>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDecorators", "()Ljava/util/List;")), JniHandleOwnership.TransferLocalRef);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.garsaro.rangedatepicker']/class[@name='MonthView']/method[@name='setDecorators' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;com.garsaro.rangedatepicker.ICalendarCellDecorator&gt;']]"
			[Register ("setDecorators", "(Ljava/util/List;)V", "GetSetDecorators_Ljava_util_List_Handler")]
			set {
				if (id_setDecorators_Ljava_util_List_ == IntPtr.Zero)
					id_setDecorators_Ljava_util_List_ = JNIEnv.GetMethodID (class_ref, "setDecorators", "(Ljava/util/List;)V");
			
				// The handle is created before the try block, so the finally block only ever
				// deletes a reference that exists.
				IntPtr native_decorators = global::Android.Runtime.JavaList<global::Garsaro.RangeDatePicker.ICalendarCellDecorator>.ToLocalJniHandle (value);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_decorators);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_setDecorators_Ljava_util_List_, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setDecorators", "(Ljava/util/List;)V"), __args);
				} finally {
					// Releases the local reference for the list as soon as the Java call returns.
					// Without this, repeated sets from a long-running native frame would keep
					// accumulating local references.
					JNIEnv.DeleteLocalRef (native_decorators);
				}
			}
		}

		/// <summary>
		/// Caches the static method ID for the fourteen-parameter Java create overload, and stays
		/// zero until Create is first called.
		/// </summary>
		static IntPtr id_create_Landroid_view_ViewGroup_Landroid_view_LayoutInflater_Ljava_text_DateFormat_Lcom_garsaro_rangedatepicker_MonthView_Listener_Ljava_util_Calendar_IIIIZILjava_util_List_Ljava_util_Locale_Lcom_garsaro_rangedatepicker_DayViewAdapter_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.garsaro.rangedatepicker']/class[@name='MonthView']/method[@name='create' and count(parameter)=14 and parameter[1][@type='android.view.ViewGroup'] and parameter[2][@type='android.view.LayoutInflater'] and parameter[3][@type='java.text.DateFormat'] and parameter[4][@type='com.garsaro.rangedatepicker.MonthView.Listener'] and parameter[5][@type='java.util.Calendar'] and parameter[6][@type='int'] and parameter[7][@type='int'] and parameter[8][@type='int'] and parameter[9][@type='int'] and parameter[10][@type='boolean'] and parameter[11][@type='int'] and parameter[12][@type='java.util.List&lt;com.garsaro.rangedatepicker.ICalendarCellDecorator&gt;'] and parameter[13][@type='java.util.Locale'] and parameter[14][@type='com.garsaro.rangedatepicker.DayViewAdapter']]"
		[Register ("create", "(Landroid/view/ViewGroup;Landroid/view/LayoutInflater;Ljava/text/DateFormat;Lcom/garsaro/rangedatepicker/MonthView$Listener;Ljava/util/Calendar;IIIIZILjava/util/List;Ljava/util/Locale;Lcom/garsaro/rangedatepicker/DayViewAdapter;)Lcom/garsaro/rangedatepicker/MonthView;", "")]
		public unsafe static global::Garsaro.RangeDatePicker.MonthView Create (global::Android.Views.ViewGroup parent, global::Android.Views.LayoutInflater inflater, global::Java.Text.DateFormat weekdayNameFormat, global::Garsaro.RangeDatePicker.MonthView.IListenerr listener, global::Java.Util.Calendar today, int dividerColor, int dayBackgroundResId, int dayTextColorResId, int titleTextColor, bool displayHeader, int headerTextColor, global::System.Collections.Generic.IList<global::Garsaro.RangeDatePicker.ICalendarCellDecorator> decorators, global::Java.Util.Locale locale, global::Garsaro.RangeDatePicker.IDayViewAdapter adapter)
		{
			// Calls the Java static factory and returns the managed wrapper of the MonthView it
			// builds. The result comes back with TransferLocalRef, so the wrapper takes over the
			// local reference, and GetObject may return a peer that already exists for that Java
			// object.
			if (id_create_Landroid_view_ViewGroup_Landroid_view_LayoutInflater_Ljava_text_DateFormat_Lcom_garsaro_rangedatepicker_MonthView_Listener_Ljava_util_Calendar_IIIIZILjava_util_List_Ljava_util_Locale_Lcom_garsaro_rangedatepicker_DayViewAdapter_ == IntPtr.Zero)
				id_create_Landroid_view_ViewGroup_Landroid_view_LayoutInflater_Ljava_text_DateFormat_Lcom_garsaro_rangedatepicker_MonthView_Listener_Ljava_util_Calendar_IIIIZILjava_util_List_Ljava_util_Locale_Lcom_garsaro_rangedatepicker_DayViewAdapter_ = JNIEnv.GetStaticMethodID (class_ref, "create", "(Landroid/view/ViewGroup;Landroid/view/LayoutInflater;Ljava/text/DateFormat;Lcom/garsaro/rangedatepicker/MonthView$Listener;Ljava/util/Calendar;IIIIZILjava/util/List;Ljava/util/Locale;Lcom/garsaro/rangedatepicker/DayViewAdapter;)Lcom/garsaro/rangedatepicker/MonthView;");
			// Only the decorator list needs converting into a new local reference. The other
			// reference arguments are passed through their existing handles, and this one is
			// released in the finally block.
			IntPtr native_decorators = global::Android.Runtime.JavaList<global::Garsaro.RangeDatePicker.ICalendarCellDecorator>.ToLocalJniHandle (decorators);
			try {
				// The slot order must match the JNI signature exactly: ViewGroup, LayoutInflater,
				// DateFormat, Listener, Calendar, four ints, boolean, int, List, Locale,
				// DayViewAdapter. Because the ints cannot be told apart by type, swapping
				// dividerColor and dayBackgroundResId in slots 5 and 6 would still run but would
				// pass each value into the other parameter.
				JValue* __args = stackalloc JValue [14];
				__args [0] = new JValue (parent);
				__args [1] = new JValue (inflater);
				__args [2] = new JValue (weekdayNameFormat);
				__args [3] = new JValue (listener);
				__args [4] = new JValue (today);
				__args [5] = new JValue (dividerColor);
				__args [6] = new JValue (dayBackgroundResId);
				__args [7] = new JValue (dayTextColorResId);
				__args [8] = new JValue (titleTextColor);
				__args [9] = new JValue (displayHeader);
				__args [10] = new JValue (headerTextColor);
				__args [11] = new JValue (native_decorators);
				__args [12] = new JValue (locale);
				__args [13] = new JValue (adapter);
				return global::Java.Lang.Object.GetObject<global::Garsaro.RangeDatePicker.MonthView> (JNIEnv.CallStaticObjectMethod  (class_ref, id_create_Landroid_view_ViewGroup_Landroid_view_LayoutInflater_Ljava_text_DateFormat_Lcom_garsaro_rangedatepicker_MonthView_Listener_Ljava_util_Calendar_IIIIZILjava_util_List_Ljava_util_Locale_Lcom_garsaro_rangedatepicker_DayViewAdapter_, __args), JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_decorators);
			}
		}

		static IntPtr id_create_Landroid_view_ViewGroup_Landroid_view_LayoutInflater_Ljava_text_DateFormat_Lcom_garsaro_rangedatepicker_MonthView_Listener_Ljava_util_Calendar_IIIIZILjava_util_Locale_Lcom_garsaro_rangedatepicker_DayViewAdapter_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.garsaro.rangedatepicker']/class[@name='MonthView']/method[@name='create' and count(parameter)=13 and parameter[1][@type='android.view.ViewGroup'] and parameter[2][@type='android.view.LayoutInflater'] and parameter[3][@type='java.text.DateFormat'] and parameter[4][@type='com.garsaro.rangedatepicker.MonthView.Listener'] and parameter[5][@type='java.util.Calendar'] and parameter[6][@type='int'] and parameter[7][@type='int'] and parameter[8][@type='int'] and parameter[9][@type='int'] and parameter[10][@type='boolean'] and parameter[11][@type='int'] and parameter[12][@type='java.util.Locale'] and parameter[13][@type='com.garsaro.rangedatepicker.DayViewAdapter']]"
		[Register ("create", "(Landroid/view/ViewGroup;Landroid/view/LayoutInflater;Ljava/text/DateFormat;Lcom/garsaro/rangedatepicker/MonthView$Listener;Ljava/util/Calendar;IIIIZILjava/util/Locale;Lcom/garsaro/rangedatepicker/DayViewAdapter;)Lcom/garsaro/rangedatepicker/MonthView;", "")]
		public unsafe static global::Garsaro.RangeDatePicker.MonthView Create (global::Android.Views.ViewGroup parent, global::Android.Views.LayoutInflater inflater, global::Java.Text.DateFormat weekdayNameFormat, global::Garsaro.RangeDatePicker.MonthView.IListenerr listener, global::Java.Util.Calendar today, int dividerColor, int dayBackgroundResId, int dayTextColorResId, int titleTextColor, bool displayHeader, int headerTextColor, global::Java.Util.Locale locale, global::Garsaro.RangeDatePicker.IDayViewAdapter adapter)
		{
			// This overload matches the fourteen-parameter one except that it has no decorator
			// list. With no temporary list reference to free, it needs no try/finally block.
			if (id_create_Landroid_view_ViewGroup_Landroid_view_LayoutInflater_Ljava_text_DateFormat_Lcom_garsaro_rangedatepicker_MonthView_Listener_Ljava_util_Calendar_IIIIZILjava_util_Locale_Lcom_garsaro_rangedatepicker_DayViewAdapter_ == IntPtr.Zero)
				id_create_Landroid_view_ViewGroup_Landroid_view_LayoutInflater_Ljava_text_DateFormat_Lcom_garsaro_rangedatepicker_MonthView_Listener_Ljava_util_Calendar_IIIIZILjava_util_Locale_Lcom_garsaro_rangedatepicker_DayViewAdapter_ = JNIEnv.GetStaticMethodID (class_ref, "create", "(Landroid/view/ViewGroup;Landroid/view/LayoutInflater;Ljava/text/DateFormat;Lcom/garsaro/rangedatepicker/MonthView$Listener;Ljava/util/Calendar;IIIIZILjava/util/Locale;Lcom/garsaro/rangedatepicker/DayViewAdapter;)Lcom/garsaro/rangedatepicker/MonthView;");
			JValue* __args = stackalloc JValue [13];
			__args [0] = new JValue (parent);
			__args [1] = new JValue (inflater);
			__args [2] = new JValue (weekdayNameFormat);
			__args [3] = new JValue (listener);
			__args [4] = new JValue (today);
			__args [5] = new JValue (dividerColor);
			__args [6] = new JValue (dayBackgroundResId);
			__args [7] = new JValue (dayTextColorResId);
			__args [8] = new JValue (titleTextColor);
			__args [9] = new JValue (displayHeader);
			__args [10] = new JValue (headerTextColor);
			// Without the list, locale moves up to slot 11 and adapter to slot 12, each one index
			// lower than in the other overload.
			__args [11] = new JValue (locale);
			__args [12] = new JValue (adapter);
			return global::Java.Lang.Object.GetObject<global::Garsaro.RangeDatePicker.MonthView> (JNIEnv.CallStaticObjectMethod  (class_ref, id_create_Landroid_view_ViewGroup_Landroid_view_LayoutInflater_Ljava_text_DateFormat_Lcom_garsaro_rangedatepicker_MonthView_Listener_Ljava_util_Calendar_IIIIZILjava_util_Locale_Lcom_garsaro_rangedatepicker_DayViewAdapter_, __args), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Each pair of a cached delegate and an n_ handler from here down follows the decorators
		/// pattern. Java calls on a managed subclass enter through the handler, which then invokes
		/// the matching public virtual method on the peer.
		/// </summary>
		static Delegate cb_setDayBackground_I;
#pragma warning disable 0169
		static Delegate GetSetDayBackground_IHandler ()
		{
			if (cb_setDayBackground_I == null)
				cb_setDayBackground_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetDayBackground_I);
			return cb_setDayBackground_I;
		}

		/// <summary>
		/// The int arrives exactly as Java passed it and is handed to SetDayBackground unchanged,
		/// so an override sees the same value.
		/// </summary>
		static void n_SetDayBackground_I (IntPtr jnienv, IntPtr native__this, int resId)
		{
			global::Garsaro.RangeDatePicker.MonthView __this = global::Java.Lang.Object.GetObject<global::Garsaro.RangeDatePicker.MonthView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetDayBackground (resId);
		}
#pragma warning restore 0169

		static Delegate cb_setDayTextColor_I;
#pragma warning disable 0169
		static Delegate GetSetDayTextColor_IHandler ()
		{
			if (cb_setDayTextColor_I == null)
				cb_setDayTextColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetDayTextColor_I);
			return cb_setDayTextColor_I;
		}

		static void n_SetDayTextColor_I (IntPtr jnienv, IntPtr native__this, int resId)
		{
			global::Garsaro.RangeDatePicker.MonthView __this = global::Java.Lang.Object.GetObject<global::Garsaro.RangeDatePicker.MonthView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetDayTextColor (resId);
		}
#pragma warning restore 0169

		static Delegate cb_setDayViewAdapter_Lcom_garsaro_rangedatepicker_DayViewAdapter_;
#pragma warning disable 0169
		static Delegate GetSetDayViewAdapter_Lcom_garsaro_rangedatepicker_DayViewAdapter_Handler ()
		{
			if (cb_setDayViewAdapter_Lcom_garsaro_rangedatepicker_DayViewAdapter_ == null)
				cb_setDayViewAdapter_Lcom_garsaro_rangedatepicker_DayViewAdapter_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetDayViewAdapter_Lcom_garsaro_rangedatepicker_DayViewAdapter_);
			return cb_setDayViewAdapter_Lcom_garsaro_rangedatepicker_DayViewAdapter_;
		}

		static void n_SetDayViewAdapter_Lcom_garsaro_rangedatepicker_DayViewAdapter_ (IntPtr jnienv, IntPtr native__this, IntPtr native_adapter)
		{
			global::Garsaro.RangeDatePicker.MonthView __this = global::Java.Lang.Object.GetObject<global::Garsaro.RangeDatePicker.MonthView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The adapter is wrapped without taking ownership, because the reference belongs to
			// the Java caller. GetObject may hand back a managed object that already exists for
			// that Java adapter.
			global::Garsaro.RangeDatePicker.IDayViewAdapter adapter = global::Java.Lang.Object.GetObject<global::Garsaro.RangeDatePicker.IDayViewAdapter> (native_adapter, JniHandleOwnership.DoNotTransfer);
			__this.SetDayViewAdapter (adapter);
		}
#pragma warning restore 0169

		static Delegate cb_setDisplayHeader_Z;
#pragma warning disable 0169
		static Delegate GetSetDisplayHeader_ZHandler ()
		{
			if (cb_setDisplayHeader_Z == null)
				cb_setDisplayHeader_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetDisplayHeader_Z);
			return cb_setDisplayHeader_Z;
		}

		/// <summary>
		/// The delegate is typed with a bool parameter, so the JNI boolean reaches this handler as
		/// a managed bool before it is passed on.
		/// </summary>
		static void n_SetDisplayHeader_Z (IntPtr jnienv, IntPtr native__this, bool displayHeader)
		{
			global::Garsaro.RangeDatePicker.MonthView __this = global::Java.Lang.Object.GetObject<global::Garsaro.RangeDatePicker.MonthView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetDisplayHeader (displayHeader);
		}
#pragma warning restore 0169

		static Delegate cb_setDividerColor_I;
#pragma warning disable 0169
		static Delegate GetSetDividerColor_IHandler ()
		{
			if (cb_setDividerColor_I == null)
				cb_setDividerColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetDividerColor_I);
			return cb_setDividerColor_I;
		}

		static void n_SetDividerColor_I (IntPtr jnienv, IntPtr native__this, int color)
		{
			global::Garsaro.RangeDatePicker.MonthView __this = global::Java.Lang.Object.GetObject<global::Garsaro.RangeDatePicker.MonthView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetDividerColor (color);
		}
#pragma warning restore 0169

		static Delegate cb_setHeaderTextColor_I;
#pragma warning disable 0169
		static Delegate GetSetHeaderTextColor_IHandler ()
		{
			if (cb_setHeaderTextColor_I == null)
				cb_setHeaderTextColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetHeaderTextColor_I);
			return cb_setHeaderTextColor_I;
		}

		static void n_SetHeaderTextColor_I (IntPtr jnienv, IntPtr native__this, int color)
		{
			global::Garsaro.RangeDatePicker.MonthView __this = global::Java.Lang.Object.GetObject<global::Garsaro.RangeDatePicker.MonthView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetHeaderTextColor (color);
		}
#pragma warning restore 0169

		static Delegate cb_setTitleTextColor_I;
#pragma warning disable 0169
		static Delegate GetSetTitleTextColor_IHandler ()
		{
			if (cb_setTitleTextColor_I == null)
				cb_setTitleTextColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetTitleTextColor_I);
			return cb_setTitleTextColor_I;
		}

		static void n_SetTitleTextColor_I (IntPtr jnienv, IntPtr native__this, int color)
		{
			global::Garsaro.RangeDatePicker.MonthView __this = global::Java.Lang.Object.GetObject<global::Garsaro.RangeDatePicker.MonthView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetTitleTextColor (color);
		}
#pragma warning restore 0169

		static IntPtr id_setDayBackground_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.garsaro.rangedatepicker']/class[@name='MonthView']/method[@name='setDayBackground' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setDayBackground", "(I)V", "GetSetDayBackground_IHandler")]
		public virtual unsafe void SetDayBackground (int resId)
		{
			// Resolves the method ID once against MonthView's class, boxes resId into a single
			// JValue and dispatches it. The dispatch choice follows the same rule as in
			// Decorators: virtual for a plain MonthView, non-virtual against ThresholdClass for a
			// subclass, with a fresh ID lookup on that second path.
			if (id_setDayBackground_I == IntPtr.Zero)
				id_setDayBackground_I = JNIEnv.GetMethodID (class_ref, "setDayBackground", "(I)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (resId);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_setDayBackground_I, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setDayBackground", "(I)V"), __args);
		}

		static IntPtr id_setDayTextColor_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.garsaro.rangedatepicker']/class[@name='MonthView']/method[@name='setDayTextColor' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setDayTextColor", "(I)V", "GetSetDayTextColor_IHandler")]
		public virtual unsafe void SetDayTextColor (int resId)
		{
			// Follows the same pattern as SetDayBackground, with the int passed through unchanged
			// under the setDayTextColor signature.
			if (id_setDayTextColor_I == IntPtr.Zero)
				id_setDayTextColor_I = JNIEnv.GetMethodID (class_ref, "setDayTextColor", "(I)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (resId);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_setDayTextColor_I, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setDayTextColor", "(I)V"), __args);
		}

		static IntPtr id_setDayViewAdapter_Lcom_garsaro_rangedatepicker_DayViewAdapter_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.garsaro.rangedatepicker']/class[@name='MonthView']/method[@name='setDayViewAdapter' and count(parameter)=1 and parameter[1][@type='com.garsaro.rangedatepicker.DayViewAdapter']]"
		[Register ("setDayViewAdapter", "(Lcom/garsaro/rangedatepicker/DayViewAdapter;)V", "GetSetDayViewAdapter_Lcom_garsaro_rangedatepicker_DayViewAdapter_Handler")]
		public virtual unsafe void SetDayViewAdapter (global::Garsaro.RangeDatePicker.IDayViewAdapter adapter)
		{
			// Passes the adapter's existing Java handle through a JValue. No temporary reference
			// is created here, so nothing has to be deleted afterwards.
			if (id_setDayViewAdapter_Lcom_garsaro_rangedatepicker_DayViewAdapter_ == IntPtr.Zero)
				id_setDayViewAdapter_Lcom_garsaro_rangedatepicker_DayViewAdapter_ = JNIEnv.GetMethodID (class_ref, "setDayViewAdapter", "(Lcom/garsaro/rangedatepicker/DayViewAdapter;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (adapter);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_setDayViewAdapter_Lcom_garsaro_rangedatepicker_DayViewAdapter_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setDayViewAdapter", "(Lcom/garsaro/rangedatepicker/DayViewAdapter;)V"), __args);
		}

		static IntPtr id_setDisplayHeader_Z;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.garsaro.rangedatepicker']/class[@name='MonthView']/method[@name='setDisplayHeader' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setDisplayHeader", "(Z)V", "GetSetDisplayHeader_ZHandler")]
		public virtual unsafe void SetDisplayHeader (bool displayHeader)
		{
			if (id_setDisplayHeader_Z == IntPtr.Zero)
				id_setDisplayHeader_Z = JNIEnv.GetMethodID (class_ref, "setDisplayHeader", "(Z)V");
			JValue* __args = stackalloc JValue [1];
			// The bool is packed as a JNI boolean to match the (Z)V signature looked up above.
			__args [0] = new JValue (displayHeader);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_setDisplayHeader_Z, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setDisplayHeader", "(Z)V"), __args);
		}

		static IntPtr id_setDividerColor_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.garsaro.rangedatepicker']/class[@name='MonthView']/method[@name='setDividerColor' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setDividerColor", "(I)V", "GetSetDividerColor_IHandler")]
		public virtual unsafe void SetDividerColor (int color)
		{
			// Follows the same pattern as SetDayBackground, with the color int forwarded unchanged
			// under the setDividerColor signature.
			if (id_setDividerColor_I == IntPtr.Zero)
				id_setDividerColor_I = JNIEnv.GetMethodID (class_ref, "setDividerColor", "(I)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (color);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_setDividerColor_I, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setDividerColor", "(I)V"), __args);
		}

		static IntPtr id_setHeaderTextColor_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.garsaro.rangedatepicker']/class[@name='MonthView']/method[@name='setHeaderTextColor' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setHeaderTextColor", "(I)V", "GetSetHeaderTextColor_IHandler")]
		public virtual unsafe void SetHeaderTextColor (int color)
		{
			// Follows the same pattern as SetDayBackground, with the color int forwarded unchanged
			// under the setHeaderTextColor signature.
			if (id_setHeaderTextColor_I == IntPtr.Zero)
				id_setHeaderTextColor_I = JNIEnv.GetMethodID (class_ref, "setHeaderTextColor", "(I)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (color);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_setHeaderTextColor_I, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setHeaderTextColor", "(I)V"), __args);
		}

		static IntPtr id_setTitleTextColor_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.garsaro.rangedatepicker']/class[@name='MonthView']/method[@name='setTitleTextColor' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setTitleTextColor", "(I)V", "GetSetTitleTextColor_IHandler")]
		public virtual unsafe void SetTitleTextColor (int color)
		{
			// Follows the same pattern as SetDayBackground, with the color int forwarded unchanged
			// under the setTitleTextColor signature.
			if (id_setTitleTextColor_I == IntPtr.Zero)
				id_setTitleTextColor_I = JNIEnv.GetMethodID (class_ref, "setTitleTextColor", "(I)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (color);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_setTitleTextColor_I, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTitleTextColor", "(I)V"), __args);
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.garsaro.rangedatepicker']/class[@name='MonthView']/interface[@name='MonthView.Listener']"
		[Register ("com/garsaro/rangedatepicker/MonthView$Listener", DoNotGenerateAcw=true)]
		internal class IListenerrInvoker : global::Java.Lang.Object, global::Garsaro.RangeDatePicker.MonthView.IListenerr {

			/// <summary>
			/// Holds a global reference to the concrete Java class of the wrapped object. It is set
			/// in the constructor and released in Dispose.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Returns the wrapped object's concrete class rather than the listener interface, so
			/// any non-virtual lookup targets a class that actually has method bodies.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (global::Garsaro.RangeDatePicker.MonthView.IListenerrInvoker); }
			}

			/// <summary>
			/// Returns an IListenerr for a raw handle through the runtime's object lookup, which
			/// can reuse an existing peer instead of building a new invoker.
			/// </summary>
			public static new global::Garsaro.RangeDatePicker.MonthView.IListenerr GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<global::Garsaro.RangeDatePicker.MonthView.IListenerr> (handle, transfer);
			}

			/// <summary>
			/// Runs inside the base-constructor argument, so a handle of the wrong type throws
			/// before the wrapper takes ownership of it. For example, a handle to a
			/// java.lang.String would throw an InvalidCastException naming java.lang.String and the
			/// listener type.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new global::System.InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.garsaro.rangedatepicker.MonthView.Listener"));
				return handle;
			}

			/// <summary>
			/// Deletes the global class reference before base disposal releases the object handle.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				// Zeroing the field means a second Dispose call finds it zero and skips the
				// delete, so the same global reference is never freed twice.
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public IListenerrInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass returns a local reference, which is only valid in the current
				// native frame. It is promoted to a global reference so it outlives the
				// constructor, and the local one is deleted at once so it does not occupy the
				// local reference table.
				IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Looked up once when the type is initialized, so it is ready before Validate first
			/// runs. This reference is to the listener interface itself, which Validate uses for
			/// its instance-of check.
			/// </summary>
			static IntPtr java_class_ref = JNIEnv.FindClass ("com/garsaro/rangedatepicker/MonthView$Listener");
		}
	}
}
