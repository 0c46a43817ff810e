/*
 * Twelve odd square sizes from 3 to 25 that start at 0, unlike VsiFilterSize, so Size25_25 is 11.
 */
namespace MiraTo.Imaging.Particle
{
    public enum VsiCenterOfGravitySizes
    {
        Size3_3,
        Size5_5,
        Size7_7,
        Size9_9,
        Size11_11,
        Size13_13,
        Size15_15,
        Size17_17,
        Size19_19,
        Size21_21,
        Size23_23,
        Size25_25
    }
}
