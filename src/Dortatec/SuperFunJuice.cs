/*
 * Holds a 64-bit number only in transformed form. SetFun, AddFun and SubtractFun store the result
 * of Fun, and GetFun reads it back through Defun. Fun applies two xor-shift bit swaps, with shift
 * d1 and mask1 and then with d2 and mask2, and Defun runs the same steps in reverse order. Every
 * read-modify-write goes through Defun before calling Fun again.
 */
using System;
using UnityEngine;

namespace Dortatec
{
    public class SuperFunJuice
    {
        private static Int64 mask1 = 23925738098196565;
        private static Int64 mask2 = 879609302220;
        private static int d1 = 7;
        private static int d2 = 14;

        /// <summary>
        /// A fresh instance reads back as 0, because Defun(0) xors only shifted, masked copies of
        /// zero.
        /// </summary>
        private Int64 mFun3 = 0;

        // Constructor

        public SuperFunJuice()
        {

        }

        // Static

        public static Int64 DefunTheActualFun(Int64 fun)
        {
            return Defun(fun);
        }

        public static Int64 FunTheActualNotFun(Int64 notFun)
        {
            return Fun(notFun);
        }

        // Getters/Setters

        public void SetFun(Int64 fun)
        {
            mFun3 = Fun(fun);
        }

        public Int64 GetFun()
        {
            return Defun(mFun3);
        }

        // Manipulation

        public void AddFun(Int64 fun)
        {
            Int64 currentFun = Defun(mFun3);
            // Plain long addition, unchecked by default, so it wraps past Int64.MaxValue before
            // being transformed again.
            Int64 newFun = currentFun + fun;

            mFun3 = Fun(newFun);
        }

        public void SubtractFun(Int64 fun)
        {
            Int64 currentFun = Defun(mFun3);
            Int64 newFun = currentFun - fun;
            
            mFun3 = Fun(newFun);
        }

        // Friendly functions!

        private static Int64 Defun(Int64 fun)
        {
            Int64 skew1 = (fun ^ (fun >> d2)) & mask2;
            Int64 unpacked1 = fun ^ skew1 ^ (skew1 << d2);
            Int64 skew2 = (unpacked1 ^ (unpacked1 >> d1)) & mask1;
            Int64 unpacked2 = unpacked1 ^ skew2 ^ (skew2 << d1);

            return unpacked2;
        }

        private static Int64 Fun(Int64 funness)
        {
            Int64 skew1 = (funness ^ (funness >> d1)) & mask1;
            Int64 packed1 = funness ^ skew1 ^ (skew1 << d1);
            Int64 skew2 = (packed1 ^ (packed1 >> d2)) & mask2;
            Int64 packed2 = packed1 ^ skew2 ^ (skew2 << d2);

            return packed2;
        }
    }
}
