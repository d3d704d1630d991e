/*
 * Stateless helpers for angle maths, stat display, float truncation, the save directory and
 * in-place list shuffling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class UsefulFunctions
{
    private static readonly System.Random shuffle_random = new System.Random();

    public static float GetAngleBetween2Points(Vector2 p1, Vector2 p2)
    {
        // Subtracting p2 from p1 gives the angle from p2 toward p1, in degrees from -180 to 180.
        Vector2 diff = p1 - p2;
        float atan2 = Mathf.Atan2(diff.y, diff.x);
        float degrees = atan2 * 57.29578f;
        return degrees;
    }

    public static Vector2 PlotPointFromAngle(Vector2 start, float angle, float distance)
    {
        float correction = angle * 0.0174532924f; // Angle Correction from Deg to Rad
        float cosang = Mathf.Cos(correction);
        float sinang = Mathf.Sin(correction);
        Vector2 final = new Vector2((start.x + (cosang * distance)), (start.y + (sinang * distance)));
        return final;
    }

    public static int ToMiniStat(int stat, bool twodecimals = false)
    {
        // Integer division drops the last digit: 25 becomes 2.
        return stat / 10;
    }

    public static float CleanFloat(float f, int precision)
    {
        float val = precision;
        // The int cast truncates toward zero, so CleanFloat(1.239f, 100) gives about 1.23 and
        // -1.239 gives about -1.23.
        int reduc = (int)((f) * val);
        f = reduc;
        f /= val;
        return f;
    }

    public static string GetWriteDirectory()
    {
        string path = Application.persistentDataPath;
        return path;
    }

    public static void ShuffleList<T>(this IList<T> list)
    {
        int n = list.Count;
        // This is a Fisher–Yates shuffle: each pass swaps position n with a random index from 0 to
        // n.
        while (n > 1)
        {
            n--;
            int k = shuffle_random.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
}
