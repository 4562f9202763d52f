// Stand-in for the platform part of Acr.UserDialogs: the person's answer comes from ConfirmHandler,
// which the host's console or a test sets; with no handler every confirm is answered "cancel".
// The loading indicator only records its state.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public class UserDialogsImplementation : IUserDialogs
    {
        /// <summary>
        /// Answers a confirm dialog: true for OK, false for cancel.
        /// </summary>
        public Func<ConfirmConfig, Task<bool>> ConfirmHandler { get; set; }

        public bool IsLoading { get; private set; }

        public string LoadingTitle { get; private set; }

        public Task<bool> ConfirmAsync(ConfirmConfig config, CancellationToken? cancelToken = null)
        {
            if (cancelToken.HasValue && cancelToken.Value.IsCancellationRequested)
            {
                return Task.FromResult(false);
            }

            var handler = ConfirmHandler;
            return handler == null ? Task.FromResult(false) : handler(config);
        }

        public void ShowLoading(string title = null, MaskType? maskType = null)
        {
            LoadingTitle = title;
            IsLoading = true;
        }

        public void HideLoading()
        {
            IsLoading = false;
        }
    }
}
