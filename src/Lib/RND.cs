/*
 * A coin flip that logs the drawn value and returns true when it is above 0.5.
 */
using System;
using UnityEngine;

namespace Lib
{
    public class RND
    {
        public static bool FlipCoin()
        {
            float lres = UnityEngine.Random.value;
            Debug.Log(lres);
            return lres > 0.5f;
        }
    }
}
