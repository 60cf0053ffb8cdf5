/*
 * Maps a level component type to a single-bit long mask, a distinct bit for each listed type, and
 * returns 0 for any type not listed.
 */
using UnityEngine;

public static class ChunkCustomMaskConverter
{
    public static long ConvertComponentTypeToCustomMask(LevelComponentType componentType)
    {
        // Zero matches nothing when ANDed with a mask, so unlisted types add no bit.
        long result = 0;
        switch (componentType)
        {
            case LevelComponentType.Portal:
                // Most listed types take consecutive bits from 0 to 19; for example Spring gives 1
                // << 2 = 4.
                result = 1L << 0;
                break;
            case LevelComponentType.Ventilator:
                result = 1L << 1;
                break;
            case LevelComponentType.Spring:
                result = 1L << 2;
                break;
            case LevelComponentType.AcceleratorDanger:
                // AcceleratorDanger and Trap use bits 55 and 56 instead. The 1L operand keeps the
                // shift in 64 bits, whereas an int shift by 55 would be taken modulo 32 and land
                // on bit 23.
                result = 1L << 55;
                break;
            case LevelComponentType.Accelerator:
                result = 1L << 3;
                break;
            case LevelComponentType.Decelerator:
                result = 1L << 4;
                break;
            case LevelComponentType.PinkBear:
                result = 1L << 5;
                break;
            case LevelComponentType.BarSmall:
                result = 1L << 6;
                break;
            case LevelComponentType.BarDoublee:
                result = 1L << 7;
                break;
            case LevelComponentType.Column:
                result = 1L << 8;
                break;
            case LevelComponentType.Chest:
                result = 1L << 9;
                break;
            case LevelComponentType.ChestMagic:
                result = 1L << 10;
                break;
            case LevelComponentType.Cubes:
                result = 1L << 11;
                break;
            case LevelComponentType.Banner:
                result = 1L << 12;
                break;
            case LevelComponentType.MonsterTruck:
                result = 1L << 13;
                break;
            case LevelComponentType.Helicopter:
                result = 1L << 14;
                break;
            case LevelComponentType.Train:
                result = 1L << 15;
                break;
            case LevelComponentType.ExplosiveFuelTank:
                result = 1L << 16;
                break;
            case LevelComponentType.BuzzSawLow:
                result = 1L << 17;
                break;
            case LevelComponentType.BuzzSawUp:
                result = 1L << 18;
                break;
            case LevelComponentType.Slope:
                result = 1L << 19;
                break;
            case LevelComponentType.Trap:
                result = 1L << 56;
                break;
            default:
                break;
        }
        return result;
    }
}
