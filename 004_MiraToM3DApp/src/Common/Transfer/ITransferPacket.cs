/*
 * Lets a packet report whether its data format matches.
 */
namespace MiraTo.M3DApp.Common.Transfer
{
	internal interface ITransferPacket
	{
		bool IsDataFormatMatching { get; }
	}
}
