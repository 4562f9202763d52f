// Stand-in for Syncfusion.SfCalendar.XForms.SelectionRange: DangKyLichCaNhanViewModel only creates
// one and keeps it in a property, so it has no members of its own.
namespace Syncfusion.SfCalendar.XForms
{
    public class SelectionRange
    {
    }
}
