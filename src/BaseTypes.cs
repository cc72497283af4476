/*
 * Serializable range structs whose Random helpers return a random number between Min and Max.
 */
using System;
using UnityEngine;

    [Serializable]
    public struct MinMax
    {
        public float Min;
        public float Max;

        public MinMax(float min, float max)
        {
            this.Min = min;
            this.Max = max;
        }

        /// <summary>
        /// Unity's float Random.Range includes both Min and Max.
        /// </summary>
        public float RandomFloat()
        {
            return UnityEngine.Random.Range(Min, Max);
        }
    }
    [Serializable]
    public struct MinMaxInt
    {
        public int Min;
        public int Max;

        public MinMaxInt(int min, int max)
        {
            this.Min = min;
            this.Max = max;
        }

        /// <summary>
        /// Unity's int Random.Range excludes its upper bound, so Max + 1 makes Max reachable: Min
        /// 1, Max 3 gives 1, 2 or 3.
        /// </summary>
        public int RandomInt()
        {
            return UnityEngine.Random.Range(Min, Max + 1);
        }
    }
