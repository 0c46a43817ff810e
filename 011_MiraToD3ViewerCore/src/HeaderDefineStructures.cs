/*
 * Declares five global-namespace opaque structs of fixed int storage: 3, 17, 5, 199 and 86 ints,
 * i.e. 12, 68, 20, 796 and 344 bytes. They are marked NativeCppClass and UnsafeValueType, so
 * native header layouts can be embedded by size.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[UnsafeValueType, NativeCppClass]
[StructLayout(LayoutKind.Sequential)]
unsafe struct vk3header_t
{
    fixed int _data[3];
}

[UnsafeValueType, NativeCppClass]
[StructLayout(LayoutKind.Sequential)]
unsafe struct vk3offtab_t
{
    fixed int _data[17];
}

[UnsafeValueType, NativeCppClass]
[StructLayout(LayoutKind.Sequential)]
unsafe struct vk3imgdib_t
{
    fixed int _data[5];
}

[UnsafeValueType, NativeCppClass]
[StructLayout(LayoutKind.Sequential)]
unsafe struct vk3imgpal_t
{
    fixed int _data[199];
}

[UnsafeValueType, NativeCppClass]
[StructLayout(LayoutKind.Sequential)]
unsafe struct vk3meacon_t
{
    fixed int _data[86];
}
