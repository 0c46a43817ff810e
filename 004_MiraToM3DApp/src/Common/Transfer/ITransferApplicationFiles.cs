/*
 * Supplies the default path of the D2M application as a string.
 */
namespace MiraTo.M3DApp.Common.Transfer
{
    public interface ITransferApplicationFiles
    {
        string DefaultD2MApplicationPath { get; }
    }
}
