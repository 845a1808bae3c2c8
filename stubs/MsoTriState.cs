// Stand-in for Office's office.dll (Microsoft.Office.Core), which no package registry serves:
// only the MsoTriState members that the library calls, at Office's values.
namespace Microsoft.Office.Core
{
    public enum MsoTriState
    {
        msoTrue = -1,
        msoFalse = 0
    }
}
