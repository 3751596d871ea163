/*
 * Defines bit flags for the days of a month, one bit per day, which combine with bitwise OR.
 */
using System;

namespace Pelbefen.Shared.Scheduler
{
    /// <summary>
    /// Day n is bit n-1: Day01 | Day15 gives 0x1 | 0x4000 = 0x4001. DayLast is bit 31, 0x80000000,
    /// which the long base type holds as the positive value 2147483648.
    /// </summary>
    [Flags]
    public enum DaysOfTheMonth : long
    {
        Day01 = 0x00000001,
        Day02 = 0x00000002,
        Day03 = 0x00000004,
        Day04 = 0x00000008,
        Day05 = 0x00000010,
        Day06 = 0x00000020,
        Day07 = 0x00000040,
        Day08 = 0x00000080,
        Day09 = 0x00000100,
        Day10 = 0x00000200,
        Day11 = 0x00000400,
        Day12 = 0x00000800,
        Day13 = 0x00001000,
        Day14 = 0x00002000,
        Day15 = 0x00004000,
        Day16 = 0x00008000,
        Day17 = 0x00010000,
        Day18 = 0x00020000,
        Day19 = 0x00040000,
        Day20 = 0x00080000,
        Day21 = 0x00100000,
        Day22 = 0x00200000,
        Day23 = 0x00400000,
        Day24 = 0x00800000,
        Day25 = 0x01000000,
        Day26 = 0x02000000,
        Day27 = 0x04000000,
        Day28 = 0x08000000,
        Day29 = 0x10000000,
        Day30 = 0x20000000,
        Day31 = 0x40000000,
        DayLast = 0x80000000
    }
}
