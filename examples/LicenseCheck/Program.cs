/*
 * Prints one XML line to the console: an error when no license file exists, an error when the
 * expiration check fails, otherwise an info message that the license is valid.
 */
using System;
using Wellarix.Standard.Util;

namespace LicenseCheck
{
    /// <summary>
    /// ClientSettings のフォルダにあるライセンスについて、ライブラリの答えを XML で表示する例
    /// </summary>
    class Program
    {
        static void Main()
        {
            // The existence check comes first, so CheckExpiration only runs when the license file
            // is there.
            if (!LicenseManager.ExsistLisence())
            {
                Console.WriteLine(Utility.CreateErrorXml(Utility.FILE_LICENSE + " not found"));
            }
            else if (!Utility.CheckExpiration())
            {
                Console.WriteLine(Utility.CreateErrorXml("license not valid or expired"));
            }
            else
            {
                Console.WriteLine(Utility.CreateInfoXml("license valid"));
            }
        }
    }
}
