/*
 * Source of a holiday entry: Feed = 0 or User = 1.
 */
namespace CyvaVio.Eikon.Ipc
{
    public enum TSHolidayType
    {
        Feed, User
    }
}
