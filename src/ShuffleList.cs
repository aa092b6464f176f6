/*
 * Adds an in-place Fisher–Yates shuffle to any IList, with one Random instance shared by all
 * calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

 public static class ShuffleList
     {
         private static System.Random rng = new System.Random();
 
         public static void Shuffle<T>(this IList<T> list)
         {
            Debug.Log("Shuffling");
            int n = list.Count;
             while (n > 1)
             {
                 n--;
                 // Next(n + 1) picks k in 0..n, so element n may stay in place; lists of zero or
                 // one item are left unchanged.
                 int k = rng.Next(n + 1);
                 T value = list[k];
                 list[k] = list[n];
                 list[n] = value;
             }
         }
     }
