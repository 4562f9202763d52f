// Stand-in for Acr.UserDialogs.IUserDialogs and MaskType: the confirm dialog and the loading indicator.
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        /// <summary>
        /// True when the user chose OkText, false for CancelText.
        /// </summary>
        Task<bool> ConfirmAsync(ConfirmConfig config, CancellationToken? cancelToken = null);

        void ShowLoading(string title = null, MaskType? maskType = null);

        void HideLoading();
    }

    public enum MaskType
    {
        None
    }
}
