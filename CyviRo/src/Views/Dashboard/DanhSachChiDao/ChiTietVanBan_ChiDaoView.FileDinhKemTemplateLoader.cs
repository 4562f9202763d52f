namespace CyviRo.Views.Dashboard.DanhSachChiDao
{
    public partial class ChiTietVanBan_ChiDaoView
    {
        /// <summary>
        /// Scope of the attachment row template, in the detail card and in each history row; the
        /// row itself is the page's LoadDataTemplate.
        /// </summary>
        private sealed class FileDinhKemTemplateLoader
        {
            internal object[] parentValues;

            internal ChiTietVanBan_ChiDaoView root;

            internal object LoadDataTemplate()
            {
                return root.LoadDataTemplate();
            }
        }
    }
}
