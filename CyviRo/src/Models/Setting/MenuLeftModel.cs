/*
 * Plain settable holder of five string properties, with no behavior or validation.
 */
namespace CyviRo.Models.Setting
{
    public class MenuLeftModel
    {
        public string ID { get; set; }
        public string TenChucNang { get; set; }
        public string Icon { get; set; }
        public string UrlPage { get; set; }
        public string Navigation { get; set; }
    }
}
