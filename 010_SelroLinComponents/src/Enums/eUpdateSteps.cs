/*
 * Update steps stored in UpdateProgressInfo.Action for progress reports.
 */
namespace SelroLin.Components.Enums
{
    public enum eUpdateSteps
    {
        CheckingFiles,
        Finalizing,
        ComparingFiles,
        UpdateFinalize
    }
}
