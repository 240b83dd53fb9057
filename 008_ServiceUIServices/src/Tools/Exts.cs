using draveza.model.configuration.ui;
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;

namespace ServiceUI.Services.Tools
{
    public static class Exts
    {
        /// <summary>
        /// True if any entry equals value under default equality, and false for an empty list, e.g.
        /// 3.In(1, 2, 3) is true.
        /// </summary>
        public static bool In<T>(this T value, params T[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                if (EqualityComparer<T>.Default.Equals(values[i], value)) return true;
            }

            return false;
        }
    }
}
