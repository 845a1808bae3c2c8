/*
 * Names the four Office programs a caller can pick between.
 */
namespace caltevia.Common.Office
{
    public enum OfficeApplication
    {
        Word,
        Excel,
        PowerPoint,
        Outlook
    }
}
