using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Prism;
using Prism.Ioc;
using Android.Database;
using Android.Provider;
using Android.Net;
using CyviRo.Droid.CustomRenderers.Files.SelectMutilFile;
using CyviRo.Interfaces;
using CyviRo.Droid.Services.Notifications;
using CyviRo.Services.Notifications;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using Acr.UserDialogs;
using Plugin.CurrentActivity;
using Xamarin.Forms;
using Android.Content;
using Xamarin.Essentials;
using Plugin.Calendars.Abstractions;
using Plugin.Permissions;
using FileManager.Plugin;

namespace CyviRo.Droid
{
    [Activity(Label = "Quận 11 Công Chức", Icon = "@drawable/icon", Theme = "@style/MainTheme", MainLauncher = false, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        readonly string[] PermissionsGroupLocation =
        {
            Android.Manifest.Permission.AccessCoarseLocation,
            Android.Manifest.Permission.AccessFineLocation,
            Android.Manifest.Permission.WriteCalendar,
            Android.Manifest.Permission.ReadCalendar,
            Android.Manifest.Permission.Camera,
            Android.Manifest.Permission.WriteExternalStorage,
            Android.Manifest.Permission.ReadExternalStorage,
            Android.Manifest.Permission.ReadPhoneState
        };

        public static int OPENGALLERYCODE = 1000;
        const int RequestLocationId = 0;

        #region Properties
        public static int ActionBarHeight { get; set; }
        #endregion

        #region Override Methods
        protected override void OnCreate(Bundle bundle)
        {
     
            global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity.TabLayoutResource = Resource.Layout.Tabbar;
            global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity.ToolbarResource = Resource.Layout.Toolbar;
           


            base.OnCreate(bundle);
            initNuGet(bundle);
            global::Xamarin.Forms.Forms.Init(this, bundle);           
            LoadApplication(new App(new AndroidInitializer()));
            PanCardView.Droid.CardsViewRenderer.Preserve();
        }
        #endregion

        public void initNuGet(Bundle bundle)
        {
            #if DEBUG
            Microsoft.AppCenter.AppCenter.LogLevel = LogLevel.Verbose;
#endif
            AppCenter.Start("YOUR_APP_CENTER_SECRET", typeof(Crashes));

            UserDialogs.Init(this);
            CrossCurrentActivity.Current.Init(this, bundle);
            MainActivity.AndroidBug5497WorkaroundForXamarinAndroid.assistActivity(this);
            var styledAttributes = this.Theme.ObtainStyledAttributes(new[] { Resource.Attribute.actionBarSize });
            ActionBarHeight = (int)styledAttributes.GetDimension(0, 0);
            styledAttributes.Recycle();
            global::Firebase.FirebaseApp.InitializeApp(this);
            FFImageLoading.Forms.Platform.CachedImageRenderer.Init(true);
            CarouselView.FormsPlugin.Android.CarouselViewRenderer.Init();
            Xamarin.Forms.Forms.SetFlags("FastRenderers_Experimental");
            Xamarin.Forms.Forms.Init(this, bundle);
            UserDialogs.Init(this);
            CrossCurrentActivity.Current.Init(this, bundle);
            Xamarin.Essentials.Platform.Init(this, bundle);
            (CrossLocalNotifications_Droid.Current as LocalNotifications).Init(this);
            (CrossFileManager.Current as FileManagerImplementation).Init(this, 2);

            App.ScreenHeight = Resources.DisplayMetrics.HeightPixels / 7;
            TryToGetPermissions();
        }
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        #region Common Methods
        public string GetRealPathFromURI(global::Android.Net.Uri contentURI)
        {
            try
            {
                ICursor cursor = null;
                String RealPath = "";
                cursor = this.ContentResolver.Query(contentURI, null, null, null, null);
                cursor.MoveToFirst();
                int indx = cursor.GetColumnIndex(MediaStore.MediaColumns.Data);
                if (indx != -1)
                {
                    RealPath = cursor.GetString(indx);
                }
                else
                {
                    ICursor cursorAboveN = null;
                    String sDocuments = DocumentsContract.GetDocumentId(contentURI);
                    String[] splitedStrings = sDocuments.Split(':');
                    String sID = splitedStrings[1];
                    string[] inCols = { MediaStore.MediaColumns.Data };
                    string wselect = MediaStore.MediaColumns.Id + "=?";
                    cursorAboveN = this.ContentResolver.Query(global::Android.Provider.MediaStore.Images.Media.InternalContentUri, inCols, wselect, new String[] { sID }, null);
                    if (cursorAboveN.Count == 0)
                        cursorAboveN = this.ContentResolver.Query(global::Android.Provider.MediaStore.Images.Media.ExternalContentUri, inCols, wselect, new String[] { sID }, null);
                    int columnIndex = cursorAboveN.GetColumnIndexOrThrow(MediaStore.MediaColumns.Data);
                    cursorAboveN.MoveToFirst();
                    RealPath = cursorAboveN.GetString(columnIndex);
                }
                return RealPath;
            }
            catch (Exception ex)
            {
                Toast.MakeText(this, "Unable to get path", ToastLength.Long).Show();
                // bcz of exception does nt give any path so it will return null
            }
            return null;
        }
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {

            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == OPENGALLERYCODE && resultCode == Result.Ok)
            {
                var localUrllist = new List<string>();
                if (data != null)
                {
                    var clipData = data.ClipData;
                    if (clipData != null)
                    {
                        for (int i = 0; i < clipData.ItemCount; i++)
                        {
                            ClipData.Item item = clipData.GetItemAt(i);
                            var mPath = item.Uri;
                            string filePath = GetRealPathFromURI(mPath);

                            if (filePath != null)
                            {
                                localUrllist.Add(filePath);
                            }
                        }
                    }
                    else
                    {
                        var mPath = data.Data;
                        string filePath = GetRealPathFromURI(mPath);
                        if (filePath != null)
                        {
                            localUrllist.Add(filePath);
                        }
                    }
                    MessagingCenter.Send<List<string>>(localUrllist, "SelectedMultiImage");
                }
            }
        }
        private void TryToGetPermissions()
        {
            if ((int)Build.VERSION.SdkInt >= 23)
            {
                GetPermissionsAsync();
            }
        }

        private void GetPermissionsAsync()
        {
            if (CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) == (int)Permission.Granted && CheckSelfPermission(Android.Manifest.Permission.ReadPhoneState) == (int)Permission.Granted)
            {
                return;
            }
            if (ShouldShowRequestPermissionRationale(Android.Manifest.Permission.WriteExternalStorage))
            {
                // Provide an additional rationale to the user if the permission was not granted
                // and the user would benefit from additional context for the use of the permission.
                //For example if the request has been denied previously.
                AlertDialog.Builder builder = new AlertDialog.Builder(this);
                builder.SetTitle("Quyền của ứng dụng");
                builder.SetMessage("Ứng dụng cần người dùng cung cấp quyền cho ứng dụng");
                builder.SetPositiveButton("Cấp quyền", (senderAlert, args) =>
                {
                    RequestPermissions(PermissionsGroupLocation, RequestLocationId);
                });
                builder.SetNegativeButton("Đóng", (senderAlert, args) =>
                {
                });

                Dialog dialog = builder.Create();
                dialog.Show();
                return;
            }
            // Finally request permissions with the list of permissions and Id.
            RequestPermissions(PermissionsGroupLocation, RequestLocationId);

        }
        #endregion

        public class AndroidBug5497WorkaroundForXamarinAndroid
        {
            private Android.Views.View mChildOfContent;
            private int usableHeightPrevious;
            private FrameLayout.LayoutParams frameLayoutParams;

            public static void assistActivity(Activity activity)
            {
                new AndroidBug5497WorkaroundForXamarinAndroid(activity);
            }

            private AndroidBug5497WorkaroundForXamarinAndroid(Activity activity)
            {
                FrameLayout content = (FrameLayout)activity.FindViewById(global::Android.Resource.Id.Content);
                mChildOfContent = content.GetChildAt(0);
                mChildOfContent.ViewTreeObserver.GlobalLayout += (sender, e) => possiblyResizeChildOfContent();
                frameLayoutParams = (FrameLayout.LayoutParams)mChildOfContent.LayoutParameters;
            }

            private void possiblyResizeChildOfContent()
            {
                int usableHeightNow = computeUsableHeight();
                if (usableHeightNow != usableHeightPrevious)
                {
                    int rootViewHeight = mChildOfContent.RootView.Height;
                    int heightDifference = rootViewHeight - usableHeightNow;

                    frameLayoutParams.Height = rootViewHeight - heightDifference;
                    mChildOfContent.RequestLayout();

                    usableHeightPrevious = usableHeightNow;
                }
            }

            private int computeUsableHeight()
            {
                global::Android.Graphics.Rect r = new global::Android.Graphics.Rect();
                mChildOfContent.GetWindowVisibleDisplayFrame(r);
                return (((int)Build.VERSION.SdkInt) < 21) ? (r.Bottom - r.Top) : r.Bottom;
            }
        }

    }
}
