/*
 * Declares a subset of Excel's COM chart and formatting objects so managed code can read and set
 * data labels, legend position, plot-area and chart-area geometry, point markers, font boldness,
 * cell fill colour and border weight on live Excel objects. Each interface is marked ComImport and
 * TypeIdentifier with its GUID, so the runtime matches it to the COM interface of that GUID. Each
 * is also marked as IDispatch-based, so every property access is sent through IDispatch using the
 * DispId on its accessor. Only the members declared here can be called. The types share no state
 * and need no call order.
 */
namespace Microsoft.Office.Interop.Excel
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, TypeIdentifier, Guid("000208B2-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface DataLabel
    {
        /// <summary>
        /// The getter and setter share DispId 0x8a, which IDispatch uses to find the property, so
        /// the two must stay equal. The string is passed as a BSTR in both directions.
        /// </summary>
        string Text
        {
            [DispId(0x8a), MethodImpl(MethodImplOptions.PreserveSig)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(0x8a), MethodImpl(MethodImplOptions.PreserveSig)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }
        /// <summary>
        /// DispId 0x85 is also used by Legend.Position; each id is looked up on its own object, so
        /// they don't clash. The enum type decides which values can be passed.
        /// </summary>
        XlDataLabelPosition Position
        {
            [DispId(0x85), MethodImpl(MethodImplOptions.PreserveSig)]
            get;
            [DispId(0x85), MethodImpl(MethodImplOptions.PreserveSig)]
            [param: In]
            set;
        }
    }

    [Guid("0002084D-0000-0000-C000-000000000046"), ComImport, TypeIdentifier, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Font
    {
        /// <summary>
        /// Typed as object and marshalled as a VARIANT, so the getter returns whatever value Excel
        /// supplies and callers must cast it before use.
        /// </summary>
        object Bold
        {
            [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x60)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x60)]
            [param: In, MarshalAs(UnmanagedType.Struct)]
            set;
        }
    }

    [Guid("00020870-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeIdentifier, ComImport]
    public interface Interior
    {
        /// <summary>
        /// Like Font.Bold, this is a VARIANT, so reads come back as object and must be converted by
        /// the caller.
        /// </summary>
        object ColorIndex
        {
            [DispId(0x61), MethodImpl(MethodImplOptions.PreserveSig)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x61)]
            [param: In, MarshalAs(UnmanagedType.Struct)]
            set;
        }
    }

    [Guid("000208CD-0000-0000-C000-000000000046"), TypeIdentifier, ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Legend
    {
        XlLegendPosition Position
        {
            [DispId(0x85), MethodImpl(MethodImplOptions.PreserveSig)]
            get;
            [DispId(0x85), MethodImpl(MethodImplOptions.PreserveSig)]
            [param: In]
            set;
        }
    }

    [ComImport, TypeIdentifier, Guid("000208CB-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface PlotArea
    {
        /// <summary>
        /// The DispIds are 0x7b for Height, 0x7a for Width, 0x7e for Top and 0x7f for Left. They
        /// are the same as ChartArea's, and each is resolved against its own object.
        /// </summary>
        double Height
        {
            [DispId(0x7b), MethodImpl(MethodImplOptions.PreserveSig)]
            get;
            [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x7b)]
            [param: In]
            set;
        }
        double Left
        {
            [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x7f)]
            get;
            [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x7f)]
            [param: In]
            set;
        }
        double Top
        {
            [DispId(0x7e), MethodImpl(MethodImplOptions.PreserveSig)]
            get;
            [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x7e)]
            [param: In]
            set;
        }
        double Width
        {
            [DispId(0x7a), MethodImpl(MethodImplOptions.PreserveSig)]
            get;
            [DispId(0x7a), MethodImpl(MethodImplOptions.PreserveSig)]
            [param: In]
            set;
        }
    }

    /// <summary>
    /// Mirrors PlotArea's four double properties with the same DispIds, so code that positions one
    /// area can follow the same pattern for the other.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("000208CC-0000-0000-C000-000000000046"), TypeIdentifier, ComImport]
    public interface ChartArea
    {
        double Height
        {
            [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x7b)]
            get;
            [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x7b)]
            [param: In]
            set;
        }
        double Left
        {
            [DispId(0x7f), MethodImpl(MethodImplOptions.PreserveSig)]
            get;
            [DispId(0x7f), MethodImpl(MethodImplOptions.PreserveSig)]
            [param: In]
            set;
        }
        double Top
        {
            [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x7e)]
            get;
            [DispId(0x7e), MethodImpl(MethodImplOptions.PreserveSig)]
            [param: In]
            set;
        }
        double Width
        {
            [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x7a)]
            get;
            [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x7a)]
            [param: In]
            set;
        }
    }

    [Guid("0002086A-0000-0000-C000-000000000046"), TypeIdentifier, ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Point
    {
        /// <summary>
        /// Get-only and marshalled as an interface pointer, so callers fetch the point's label
        /// object and set Text or Position on it rather than replacing it.
        /// </summary>
        DataLabel DataLabel
        {
            [DispId(0x9e), MethodImpl(MethodImplOptions.PreserveSig)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        int MarkerBackgroundColor
        {
            [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x49)]
            get;
            [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x49)]
            [param: In]
            set;
        }
        int MarkerSize
        {
            [MethodImpl(MethodImplOptions.PreserveSig), DispId(0xe7)]
            get;
            [MethodImpl(MethodImplOptions.PreserveSig), DispId(0xe7)]
            [param: In]
            set;
        }
    }

    /// <summary>
    /// Inheriting IEnumerable lets callers enumerate the collection with foreach. Weight's DispId
    /// is written in decimal, 120, which equals 0x78.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("00020855-0000-0000-C000-000000000046"), ComImport, DefaultMember("_Default"), TypeIdentifier]
    public interface Borders : IEnumerable
    {
        object Weight
        {
            [DispId(120), MethodImpl(MethodImplOptions.PreserveSig)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [MethodImpl(MethodImplOptions.PreserveSig), DispId(120)]
            [param: In, MarshalAs(UnmanagedType.Struct)]
            set;
        }
    }
}
