/*
 * Dual COM interface for a numbered shear field limit group: its group number, its shear fields as
 * a read-only array, and its limit as read-only text.
 */
using CyveVikAPI.Models;
using System;
using System.Runtime.InteropServices;

namespace CyveVikAPI.COMVisibleInterfaces
{
    [Guid("3C97FE93-7AED-4D71-9B07-9013B4934C7C")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IAPIShearFieldLimitGroupModel
    {
        APIShearFieldModel[] ShearFieldsArr { get; }
        int GroupNo { get; set; }
        string ShearLimitString { get; }
    }
}
