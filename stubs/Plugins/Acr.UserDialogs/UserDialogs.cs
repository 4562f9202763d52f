// Stand-in for Acr.UserDialogs.UserDialogs: the dialogs the app shows. Instance is settable so a host
// or test can put in its own IUserDialogs.
namespace Acr.UserDialogs
{
    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; set; } = new UserDialogsImplementation();
    }
}
