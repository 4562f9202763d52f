// Stand-in for Acr.UserDialogs.ConfirmConfig: the question and the two answers of a confirm dialog.
namespace Acr.UserDialogs
{
    public class ConfirmConfig
    {
        public string Title { get; set; }

        public string Message { get; set; }

        public string OkText { get; set; }

        public string CancelText { get; set; }
    }
}
