/*
 * Update step names numbered 0 to 7 in declaration order, starting at CheckingFiles.
 */
namespace SelroLin.Model.Updates.Enums

{

    public enum eUpdateSteps

    {

        CheckingFiles,

        Comparing,

        Downloading,

        Reutilization,

        Finalizing,

        PreparingProduct,

        ReuseDownloadedFiles,

        LoadUpdate

    }

}
