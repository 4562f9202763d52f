namespace CyviRo.Views.Dashboard.DanhSachVanBan
{
    public partial class ChiTietVanBanView
    {
        /// <summary>
        /// Scope of the attachment list's template: each row is the page's CreateTapTinTemplate.
        /// </summary>
        private sealed class ListFileTemplateLoader
        {
            internal object[] parentValues;
            internal ChiTietVanBanView root;

            internal object LoadDataTemplate()
            {
                return root.CreateTapTinTemplate().CreateContent();
            }
        }
    }
}
