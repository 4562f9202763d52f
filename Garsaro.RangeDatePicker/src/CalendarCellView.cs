/*
 * Wraps a Java calendar cell view as a managed FrameLayout, so C# code can create cells, read or
 * set their current-month, today, highlighted, selectable, range-state and day-label values, and
 * mark them deactivated or range-unavailable. Each managed member looks up a JNI method ID once,
 * keeps it in a static field, and forwards the call to the Java object behind Handle. Each paired
 * n_ callback lets Java call back into a managed override. The ThresholdType check sends calls
 * from a managed subclass through a nonvirtual JNI call, so that calling base reaches the Java
 * code instead of looping back. All class and method handles are shared statics, filled lazily on
 * first use.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Java.Interop;

namespace Garsaro.RangeDatePicker
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.garsaro.rangedatepicker']/class[@name='CalendarCellView']"
	[Register("com/garsaro/rangedatepicker/CalendarCellView", DoNotGenerateAcw = true)]
	public class CalendarCellView : FrameLayout
	{
		/// <summary>
		/// Cached JNI class reference: FindClass fills it through the ref parameter on the first
		/// read of class_ref, and later reads reuse it.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Every GetMethodID lookup in this class resolves against this handle; the slash-separated
		/// string is the JNI form of the Java class name.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/garsaro/rangedatepicker/CalendarCellView", ref java_class_handle);
			}
		}

		/// <summary>
		/// Java class used as the target of the nonvirtual calls made when the runtime type is a
		/// managed subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Every member compares this with GetType(): equal means the object is exactly this
		/// wrapper, and anything else means a managed subclass that may override the members.
		/// </summary>
		protected override Type ThresholdType {
			get { return typeof (CalendarCellView); }
		}

		/// <summary>
		/// Used when the runtime wraps an existing Java object; transfer says whether this wrapper
		/// takes over the given JNI reference or leaves it with the caller.
		/// </summary>
		protected CalendarCellView (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}

		/// <summary>
		/// JNI ID of the two-argument Java constructor, looked up only on the first direct
		/// construction of this exact type.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_;

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.garsaro.rangedatepicker']/class[@name='CalendarCellView']/constructor[@name='CalendarCellView' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet']]"
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
		public unsafe CalendarCellView (Context context, IAttributeSet attrs)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// JNI signature: a Context and an AttributeSet go in, and V marks the void return that
			// constructors have.
			const string __id = "(Landroid/content/Context;Landroid/util/AttributeSet;)V";
			// A non-zero handle means a Java peer already exists, for example when Java created
			// the object and the runtime is building its managed side, so a second Java object
			// must not be made.
			if (Handle != IntPtr.Zero)
				return;
			try {
				// Two slots, one per constructor argument, in the same order as the signature.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (context);
				__args [1] = new JValue (attrs);
				// A managed subclass needs a Java object of the subclass's own Java type, so
				// creation goes by the runtime type instead of this class's cached constructor ID.
				if (GetType () != typeof (CalendarCellView)) {
					// TransferLocalRef hands the local reference returned by StartCreateInstance
					// over to this wrapper.
					SetHandle (
							Android.Runtime.JNIEnv.StartCreateInstance (GetType (), __id, __args),
							JniHandleOwnership.TransferLocalRef);
					// Creation runs in two steps: Start makes the Java object and Handle is bound
					// to it, then Finish runs the constructor with the same signature and
					// arguments, so Handle must be set between the two.
					Android.Runtime.JNIEnv.FinishCreateInstance (Handle, __id, __args);
					return;
				}

				// Reached only when the runtime type is exactly CalendarCellView; the constructor
				// ID is looked up once and reused.
				if (id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_ == IntPtr.Zero)
					id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_ = JNIEnv.GetMethodID (class_ref, "<init>", __id);
				SetHandle (Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_, __args), JniHandleOwnership.TransferLocalRef);
				Android.Runtime.JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_, __args);
			} finally {
			}
		}

		/// <summary>
		/// Delegate given to the runtime when Java's isCurrentMonth is bound to a managed override;
		/// the static field keeps it alive and stops it being rebuilt on each request.
		/// </summary>
		static Delegate cb_isCurrentMonth;
		/// <summary>
		/// The CurrentMonth getter names this method in its Register attribute, which is how the
		/// runtime finds the callback when it registers native methods for a subclass.
		/// </summary>
		static Delegate GetIsCurrentMonthHandler ()
		{
			if (cb_isCurrentMonth == null)
				cb_isCurrentMonth = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsCurrentMonth);
			return cb_isCurrentMonth;
		}

		/// <summary>
		/// Java calls this with its JNI environment and object pointer; the wrapper is found
		/// without taking over the reference, and reading the property runs any managed override.
		/// </summary>
		static bool n_IsCurrentMonth (IntPtr jnienv, IntPtr native__this)
		{
			CalendarCellView __this = Java.Lang.Object.GetObject<CalendarCellView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CurrentMonth;
		}

		static Delegate cb_setCurrentMonth_Z;
		static Delegate GetSetCurrentMonth_ZHandler ()
		{
			if (cb_setCurrentMonth_Z == null)
				cb_setCurrentMonth_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetCurrentMonth_Z);
			return cb_setCurrentMonth_Z;
		}

		/// <summary>
		/// Setter direction: Java passes the boolean in, and the managed setter, which may be
		/// overridden, receives it.
		/// </summary>
		static void n_SetCurrentMonth_Z (IntPtr jnienv, IntPtr native__this, bool isCurrentMonth)
		{
			CalendarCellView __this = Java.Lang.Object.GetObject<CalendarCellView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.CurrentMonth = isCurrentMonth;
		}

		/// <summary>
		/// JNI method IDs for the getter and setter; each stays zero until its accessor first runs.
		/// </summary>
		static IntPtr id_isCurrentMonth;
		static IntPtr id_setCurrentMonth_Z;
		public virtual unsafe bool CurrentMonth {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.garsaro.rangedatepicker']/class[@name='CalendarCellView']/method[@name='isCurrentMonth' and count(parameter)=0]"
			[Register("isCurrentMonth", "()Z", "GetIsCurrentMonthHandler")]
			get {
				// ()Z is a method with no arguments that returns a Java boolean.
				if (id_isCurrentMonth == IntPtr.Zero)
					id_isCurrentMonth = JNIEnv.GetMethodID (class_ref, "isCurrentMonth", "()Z");
				// For the exact type a virtual call is used. For a subclass a virtual call would
				// reach the Java override that forwards to the managed override, which may call
				// back here through base and loop, so the call is made nonvirtually on the
				// threshold class.
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_isCurrentMonth);
				// On this path the method ID is looked up again on every call rather than read
				// from the cached field.
				return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isCurrentMonth", "()Z"));
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.garsaro.rangedatepicker']/class[@name='CalendarCellView']/method[@name='setCurrentMonth' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register("setCurrentMonth", "(Z)V", "GetSetCurrentMonth_ZHandler")]
			set {
				// (Z)V takes one boolean and returns void.
				if (id_setCurrentMonth_Z == IntPtr.Zero)
					id_setCurrentMonth_Z = JNIEnv.GetMethodID (class_ref, "setCurrentMonth", "(Z)V");
				// One JValue slot carries the boolean argument to Java.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType) {
					JNIEnv.CallVoidMethod (Handle, id_setCurrentMonth_Z, __args);
					return;
				}
				// As in the getter, the nonvirtual path runs the Java setter directly and skips
				// any managed override.
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setCurrentMonth", "(Z)V"), __args);
			}
		}

		/// <summary>
		/// Same pattern as CurrentMonth, but the value is an object, so it crosses JNI as a
		/// reference instead of a primitive.
		/// </summary>
		static Delegate cb_getDayOfMonthTextView;
		static Delegate GetGetDayOfMonthTextViewHandler ()
		{
			if (cb_getDayOfMonthTextView == null)
				cb_getDayOfMonthTextView = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDayOfMonthTextView);
			return cb_getDayOfMonthTextView;
		}

		/// <summary>
		/// Converts the managed TextView returned by the property into a local JNI reference that
		/// Java can use as the method's return value.
		/// </summary>
		static IntPtr n_GetDayOfMonthTextView (IntPtr jnienv, IntPtr native__this)
		{
			CalendarCellView __this = Java.Lang.Object.GetObject<CalendarCellView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DayOfMonthTextView);
		}

		static Delegate cb_setDayOfMonthTextView_Landroid_widget_TextView_;
		static Delegate GetSetDayOfMonthTextView_Landroid_widget_TextView_Handler ()
		{
			if (cb_setDayOfMonthTextView_Landroid_widget_TextView_ == null)
				cb_setDayOfMonthTextView_Landroid_widget_TextView_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetDayOfMonthTextView_Landroid_widget_TextView_);
			return cb_setDayOfMonthTextView_Landroid_widget_TextView_;
		}

		static void n_SetDayOfMonthTextView_Landroid_widget_TextView_ (IntPtr jnienv, IntPtr native__this, IntPtr native_textView)
		{
			CalendarCellView __this = Java.Lang.Object.GetObject<CalendarCellView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// DoNotTransfer is used because the argument reference belongs to the JNI call, not to
			// the wrapper returned here.
			TextView textView = Java.Lang.Object.GetObject<TextView> (native_textView, JniHandleOwnership.DoNotTransfer);
			__this.DayOfMonthTextView = textView;
		}

		static IntPtr id_getDayOfMonthTextView;
		static IntPtr id_setDayOfMonthTextView_Landroid_widget_TextView_;
		/// <summary>
		/// Getter results arrive as local references; GetObject takes them over with
		/// TransferLocalRef and returns a managed TextView wrapper for the Java object.
		/// </summary>
		public virtual unsafe TextView DayOfMonthTextView {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.garsaro.rangedatepicker']/class[@name='CalendarCellView']/method[@name='getDayOfMonthTextView' and count(parameter)=0]"
			[Register("getDayOfMonthTextView", "()Landroid/widget/TextView;", "GetGetDayOfMonthTextViewHandler")]
			get {
				if (id_getDayOfMonthTextView == IntPtr.Zero)
					id_getDayOfMonthTextView = JNIEnv.GetMethodID (class_ref, "getDayOfMonthTextView", "()Landroid/widget/TextView;");
				// The exact-type versus subclass split matches the boolean properties; only the
				// call kind changes, to the object-returning variants.
				if (GetType () == ThresholdType)
					return Java.Lang.Object.GetObject<TextView> (JNIEnv.CallObjectMethod (Handle, id_getDayOfMonthTextView), JniHandleOwnership.TransferLocalRef);
				return Java.Lang.Object.GetObject<TextView> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDayOfMonthTextView", "()Landroid/widget/TextView;")), JniHandleOwnership.TransferLocalRef);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.garsaro.rangedatepicker']/class[@name='CalendarCellView']/method[@name='setDayOfMonthTextView' and count(parameter)=1 and parameter[1][@type='android.widget.TextView']]"
			[Register("setDayOfMonthTextView", "(Landroid/widget/TextView;)V", "GetSetDayOfMonthTextView_Landroid_widget_TextView_Handler")]
			set {
				if (id_setDayOfMonthTextView_Landroid_widget_TextView_ == IntPtr.Zero)
					id_setDayOfMonthTextView_Landroid_widget_TextView_ = JNIEnv.GetMethodID (class_ref, "setDayOfMonthTextView", "(Landroid/widget/TextView;)V");
				JValue* __args = stackalloc JValue [1];
				// JValue carries the TextView's Java handle as the single object argument.
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType) {
					JNIEnv.CallVoidMethod (Handle, id_setDayOfMonthTextView_Landroid_widget_TextView_, __args);
					return;
				}
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setDayOfMonthTextView", "(Landroid/widget/TextView;)V"), __args);
			}
		}

		/// <summary>
		/// Highlighted follows the same getter, setter and callback pattern as CurrentMonth, with
		/// isHighlighted and setHighlighted on the Java side.
		/// </summary>
		static Delegate cb_isHighlighted;
		static Delegate GetIsHighlightedHandler ()
		{
			if (cb_isHighlighted == null)
				cb_isHighlighted = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsHighlighted);
			return cb_isHighlighted;
		}

		static bool n_IsHighlighted (IntPtr jnienv, IntPtr native__this)
		{
			CalendarCellView __this = Java.Lang.Object.GetObject<CalendarCellView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Highlighted;
		}

		static Delegate cb_setHighlighted_Z;
		static Delegate GetSetHighlighted_ZHandler ()
		{
			if (cb_setHighlighted_Z == null)
				cb_setHighlighted_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetHighlighted_Z);
			return cb_setHighlighted_Z;
		}

		/// <summary>
		/// Callback that lets Java's setHighlighted reach a managed override of the Highlighted
		/// setter.
		/// </summary>
		static void n_SetHighlighted_Z (IntPtr jnienv, IntPtr native__this, bool isHighlighted)
		{
			CalendarCellView __this = Java.Lang.Object.GetObject<CalendarCellView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Highlighted = isHighlighted;
		}

		static IntPtr id_isHighlighted;
		static IntPtr id_setHighlighted_Z;
		public virtual unsafe bool Highlighted {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.garsaro.rangedatepicker']/class[@name='CalendarCellView']/method[@name='isHighlighted' and count(parameter)=0]"
			[Register("isHighlighted", "()Z", "GetIsHighlightedHandler")]
			get {
				if (id_isHighlighted == IntPtr.Zero)
					id_isHighlighted = JNIEnv.GetMethodID (class_ref, "isHighlighted", "()Z");
				// Choosing between virtual and nonvirtual calls keeps an overriding subclass from
				// recursing through Java back into itself.
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_isHighlighted);
				return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isHighlighted", "()Z"));
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.garsaro.rangedatepicker']/class[@name='CalendarCellView']/method[@name='setHighlighted' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register("setHighlighted", "(Z)V", "GetSetHighlighted_ZHandler")]
			set {
				if (id_setHighlighted_Z == IntPtr.Zero)
					id_setHighlighted_Z = JNIEnv.GetMethodID (class_ref, "setHighlighted", "(Z)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType) {
					JNIEnv.CallVoidMethod (Handle, id_setHighlighted_Z, __args);
					return;
				}
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setHighlighted", "(Z)V"), __args);
			}
		}

		/// <summary>
		/// RangeState is a type bound from the same Java package, so its values travel as object
		/// references, like the TextView property.
		/// </summary>
		static Delegate cb_getRangeState;
		static Delegate GetGetRangeStateHandler ()
		{
			if (cb_getRangeState == null)
				cb_getRangeState = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRangeState);
			return cb_getRangeState;
		}

		static IntPtr n_GetRangeState (IntPtr jnienv, IntPtr native__this)
		{
			CalendarCellView __this = Java.Lang.Object.GetObject<CalendarCellView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed RangeState is turned back into a local JNI reference for Java's return
			// value.
			return JNIEnv.ToLocalJniHandle (__this.RangeState);
		}

		static Delegate cb_setRangeState_Lcom_garsaro_rangedatepicker_RangeState_;
		static Delegate GetSetRangeState_Lcom_garsaro_rangedatepicker_RangeState_Handler ()
		{
			if (cb_setRangeState_Lcom_garsaro_rangedatepicker_RangeState_ == null)
				cb_setRangeState_Lcom_garsaro_rangedatepicker_RangeState_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetRangeState_Lcom_garsaro_rangedatepicker_RangeState_);
			return cb_setRangeState_Lcom_garsaro_rangedatepicker_RangeState_;
		}

		static void n_SetRangeState_Lcom_garsaro_rangedatepicker_RangeState_ (IntPtr jnienv, IntPtr native__this, IntPtr native_rangeState)
		{
			CalendarCellView __this = Java.Lang.Object.GetObject<CalendarCellView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The incoming reference is wrapped without taking it over; the JNI call still owns
			// it.
			RangeState rangeState = Java.Lang.Object.GetObject<RangeState> (native_rangeState, JniHandleOwnership.DoNotTransfer);
			__this.RangeState = rangeState;
		}

		static IntPtr id_getRangeState;
		static IntPtr id_setRangeState_Lcom_garsaro_rangedatepicker_RangeState_;
		/// <summary>
		/// The signature names the Java RangeState class in full, so this lookup needs that class
		/// to exist under the same package name.
		/// </summary>
		public virtual unsafe RangeState RangeState {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.garsaro.rangedatepicker']/class[@name='CalendarCellView']/method[@name='getRangeState' and count(parameter)=0]"
			[Register("getRangeState", "()Lcom/garsaro/rangedatepicker/RangeState;", "GetGetRangeStateHandler")]
			get {
				if (id_getRangeState == IntPtr.Zero)
					id_getRangeState = JNIEnv.GetMethodID (class_ref, "getRangeState", "()Lcom/garsaro/rangedatepicker/RangeState;");
				if (GetType () == ThresholdType)
					return Java.Lang.Object.GetObject<RangeState> (JNIEnv.CallObjectMethod (Handle, id_getRangeState), JniHandleOwnership.TransferLocalRef);
				return Java.Lang.Object.GetObject<RangeState> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getRangeState", "()Lcom/garsaro/rangedatepicker/RangeState;")), JniHandleOwnership.TransferLocalRef);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.garsaro.rangedatepicker']/class[@name='CalendarCellView']/method[@name='setRangeState' and count(parameter)=1 and parameter[1][@type='com.garsaro.rangedatepicker.RangeState']]"
			[Register("setRangeState", "(Lcom/garsaro/rangedatepicker/RangeState;)V", "GetSetRangeState_Lcom_garsaro_rangedatepicker_RangeState_Handler")]
			set {
				if (id_setRangeState_Lcom_garsaro_rangedatepicker_RangeState_ == IntPtr.Zero)
					id_setRangeState_Lcom_garsaro_rangedatepicker_RangeState_ = JNIEnv.GetMethodID (class_ref, "setRangeState", "(Lcom/garsaro/rangedatepicker/RangeState;)V");
				JValue* __args = stackalloc JValue [1];
				// The managed RangeState's Java handle is passed as the single argument.
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType) {
					JNIEnv.CallVoidMethod (Handle, id_setRangeState_Lcom_garsaro_rangedatepicker_RangeState_, __args);
					return;
				}
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setRangeState", "(Lcom/garsaro/rangedatepicker/RangeState;)V"), __args);
			}
		}

		/// <summary>
		/// Selectable uses the same boolean pattern, bound to Java's isSelectable and
		/// setSelectable.
		/// </summary>
		static Delegate cb_isSelectable;
		static Delegate GetIsSelectableHandler ()
		{
			if (cb_isSelectable == null)
				cb_isSelectable = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsSelectable);
			return cb_isSelectable;
		}

		static bool n_IsSelectable (IntPtr jnienv, IntPtr native__this)
		{
			CalendarCellView __this = Java.Lang.Object.GetObject<CalendarCellView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Selectable;
		}

		static Delegate cb_setSelectable_Z;
		static Delegate GetSetSelectable_ZHandler ()
		{
			if (cb_setSelectable_Z == null)
				cb_setSelectable_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetSelectable_Z);
			return cb_setSelectable_Z;
		}

		static void n_SetSelectable_Z (IntPtr jnienv, IntPtr native__this, bool isSelectable)
		{
			CalendarCellView __this = Java.Lang.Object.GetObject<CalendarCellView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Selectable = isSelectable;
		}

		static IntPtr id_isSelectable;
		static IntPtr id_setSelectable_Z;
		public virtual unsafe bool Selectable {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.garsaro.rangedatepicker']/class[@name='CalendarCellView']/method[@name='isSelectable' and count(parameter)=0]"
			[Register("isSelectable", "()Z", "GetIsSelectableHandler")]
			get {
				if (id_isSelectable == IntPtr.Zero)
					id_isSelectable = JNIEnv.GetMethodID (class_ref, "isSelectable", "()Z");
				// Exact-type calls use the cached ID; subclass calls go nonvirtual on the
				// threshold class.
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_isSelectable);
				return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isSelectable", "()Z"));
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.garsaro.rangedatepicker']/class[@name='CalendarCellView']/method[@name='setSelectable' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register("setSelectable", "(Z)V", "GetSetSelectable_ZHandler")]
			set {
				if (id_setSelectable_Z == IntPtr.Zero)
					id_setSelectable_Z = JNIEnv.GetMethodID (class_ref, "setSelectable", "(Z)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType) {
					JNIEnv.CallVoidMethod (Handle, id_setSelectable_Z, __args);
					return;
				}
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setSelectable", "(Z)V"), __args);
			}
		}

		/// <summary>
		/// Today uses the same boolean pattern, bound to Java's isToday and setToday.
		/// </summary>
		static Delegate cb_isToday;
		static Delegate GetIsTodayHandler ()
		{
			if (cb_isToday == null)
				cb_isToday = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsToday);
			return cb_isToday;
		}

		static bool n_IsToday (IntPtr jnienv, IntPtr native__this)
		{
			CalendarCellView __this = Java.Lang.Object.GetObject<CalendarCellView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Today;
		}

		static Delegate cb_setToday_Z;
		static Delegate GetSetToday_ZHandler ()
		{
			if (cb_setToday_Z == null)
				cb_setToday_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetToday_Z);
			return cb_setToday_Z;
		}

		static void n_SetToday_Z (IntPtr jnienv, IntPtr native__this, bool isToday)
		{
			CalendarCellView __this = Java.Lang.Object.GetObject<CalendarCellView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Today = isToday;
		}

		static IntPtr id_isToday;
		static IntPtr id_setToday_Z;
		public virtual unsafe bool Today {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.garsaro.rangedatepicker']/class[@name='CalendarCellView']/method[@name='isToday' and count(parameter)=0]"
			[Register("isToday", "()Z", "GetIsTodayHandler")]
			get {
				if (id_isToday == IntPtr.Zero)
					id_isToday = JNIEnv.GetMethodID (class_ref, "isToday", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_isToday);
				// On the subclass path a fresh isToday lookup is made against the threshold class
				// each time.
				return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isToday", "()Z"));
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.garsaro.rangedatepicker']/class[@name='CalendarCellView']/method[@name='setToday' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register("setToday", "(Z)V", "GetSetToday_ZHandler")]
			set {
				if (id_setToday_Z == IntPtr.Zero)
					id_setToday_Z = JNIEnv.GetMethodID (class_ref, "setToday", "(Z)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType) {
					JNIEnv.CallVoidMethod (Handle, id_setToday_Z, __args);
					return;
				}
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setToday", "(Z)V"), __args);
			}
		}

		/// <summary>
		/// Only a setter is bound for setDeactivated, so it appears as a method and not as a
		/// property; this is its callback delegate, cached like the others.
		/// </summary>
		static Delegate cb_setDeactivated_Z;
		static Delegate GetSetDeactivated_ZHandler ()
		{
			if (cb_setDeactivated_Z == null)
				cb_setDeactivated_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetDeactivated_Z);
			return cb_setDeactivated_Z;
		}

		/// <summary>
		/// Java calls this to reach a managed override of SetDeactivated, passing the flag through
		/// unchanged.
		/// </summary>
		static void n_SetDeactivated_Z (IntPtr jnienv, IntPtr native__this, bool isDeactivated)
		{
			CalendarCellView __this = Java.Lang.Object.GetObject<CalendarCellView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetDeactivated (isDeactivated);
		}

		/// <summary>
		/// Method ID for setDeactivated, zero until the first call.
		/// </summary>
		static IntPtr id_setDeactivated_Z;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.garsaro.rangedatepicker']/class[@name='CalendarCellView']/method[@name='setDeactivated' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register("setDeactivated", "(Z)V", "GetSetDeactivated_ZHandler")]
		public virtual unsafe void SetDeactivated (bool isDeactivated)
		{
			if (id_setDeactivated_Z == IntPtr.Zero)
				id_setDeactivated_Z = JNIEnv.GetMethodID (class_ref, "setDeactivated", "(Z)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (isDeactivated);
			// Same dispatch rule as the property setters: exact type goes virtual, subclass goes
			// nonvirtual.
			if (GetType () == ThresholdType) {
				JNIEnv.CallVoidMethod (Handle, id_setDeactivated_Z, __args);
				return;
			}
			JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setDeactivated", "(Z)V"), __args);
		}

		/// <summary>
		/// Callback delegate for setRangeUnavailable, built once and reused on every bind request.
		/// </summary>
		static Delegate cb_setRangeUnavailable_Z;
		static Delegate GetSetRangeUnavailable_ZHandler ()
		{
			if (cb_setRangeUnavailable_Z == null)
				cb_setRangeUnavailable_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetRangeUnavailable_Z);
			return cb_setRangeUnavailable_Z;
		}

		/// <summary>
		/// The boolean from Java goes to the managed method under the name isAvailable, as it
		/// stands.
		/// </summary>
		static void n_SetRangeUnavailable_Z (IntPtr jnienv, IntPtr native__this, bool isAvailable)
		{
			CalendarCellView __this = Java.Lang.Object.GetObject<CalendarCellView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetRangeUnavailable (isAvailable);
		}

		static IntPtr id_setRangeUnavailable_Z;
		/// <summary>
		/// The connector name in this attribute must match GetSetRangeUnavailable_ZHandler exactly,
		/// or the runtime cannot bind a managed override.
		/// </summary>
		[Register("setRangeUnavailable", "(Z)V", "GetSetRangeUnavailable_ZHandler")]
		public virtual unsafe void SetRangeUnavailable (bool isAvailable)
		{
			if (id_setRangeUnavailable_Z == IntPtr.Zero)
				id_setRangeUnavailable_Z = JNIEnv.GetMethodID (class_ref, "setRangeUnavailable", "(Z)V");
			// One slot holds the boolean passed to Java's setRangeUnavailable.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (isAvailable);
			if (GetType () == ThresholdType) {
				JNIEnv.CallVoidMethod (Handle, id_setRangeUnavailable_Z, __args);
				return;
			}
			// Subclass path: a nonvirtual call runs the Java setRangeUnavailable directly, so a
			// managed override calling base does not recurse.
			JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setRangeUnavailable", "(Z)V"), __args);
		}
	}
}
