/*
 * Reads a struct out of a byte array: pins the array so its address stays fixed while Marshal
 * copies fields under the struct's layout, and unpins in finally even if that throws.
 */
using System;
using System.Runtime.InteropServices;

namespace BribeRo.Helper
{
    /// <summary>
    /// 字节与结构体的转换
    /// </summary>
    public static class StructHelper
    {
        /// <summary>
        /// 按结构体的封送布局从字节中读出结构体
        /// </summary>
        public static T BytesToStruct<T>(byte[] bytes) where T : struct
        {
            GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                return (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
