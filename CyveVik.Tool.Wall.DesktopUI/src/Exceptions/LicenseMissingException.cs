/*
 * Exception that carries the missing License alongside its message, and only code in this assembly
 * can create it.
 */
using System;

using CyveVik.Tool.Wall.DesktopUI.Enums;

namespace CyveVik.Tool.Wall.DesktopUI.Exceptions
{
    internal class LicenseMissingException : Exception
    {
        internal LicenseMissingException(License license, string message) : base(message)
        {
            License = license;
        }

        internal License License { get; }
    }
}
