// Stand-in for the C runtime that the module is linked against: operator new and delete, and the
// other CRT functions it calls. The module keeps pointers in 32-bit ints, so every block comes from
// one heap mapped below 2 GiB; a freed block goes back to the free list of its size.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal partial class Module1
{
    [DllImport("libc", SetLastError = true)]
    private static extern nint mmap(nint addr, nuint length, int prot, int flags, int fd, nint offset);

    private const int PROT_READ_WRITE = 3;
    private const int MAP_PRIVATE_ANONYMOUS_NORESERVE = 0x02 | 0x20 | 0x4000;
    private const int MAP_FIXED_NOREPLACE = 0x100000;
    private const long HeapSize = 0x10000000;
    private const int BlockHeader = 16;

    private static readonly object heapLock = new object();
    private static nint heapBase;
    private static long heapUsed;
    private static readonly Dictionary<long, Stack<nint>> freeBlocks = new Dictionary<long, Stack<nint>>();

    private static void MapHeap()
    {
        // Tries low addresses in turn until one is free; all of them end below 2 GiB.
        for (long address = 0x10000000; address + HeapSize <= 0x80000000L; address += HeapSize)
        {
            nint mapped = mmap((nint)address, (nuint)HeapSize, PROT_READ_WRITE, MAP_PRIVATE_ANONYMOUS_NORESERVE | MAP_FIXED_NOREPLACE, -1, 0);
            if (mapped == (nint)address)
            {
                heapBase = mapped;
                return;
            }
        }
        throw new OutOfMemoryException("no room for the module heap below 2 GiB");
    }

    /// <summary>
    /// operator new: a zero-filled block of at least nSize bytes, aligned to 16, below 2 GiB.
    /// </summary>
    internal static unsafe void* @new(uint nSize)
    {
        long size = ((long)nSize + 15) & ~15L;
        lock (heapLock)
        {
            if (heapBase == 0)
            {
                MapHeap();
            }
            nint block;
            if (freeBlocks.TryGetValue(size, out Stack<nint> list) && list.Count > 0)
            {
                block = list.Pop();
            }
            else
            {
                if (heapUsed + BlockHeader + size > HeapSize)
                {
                    return null;
                }
                block = heapBase + (nint)heapUsed + BlockHeader;
                heapUsed += BlockHeader + size;
                *(long*)(block - BlockHeader) = size;
            }
            NativeMemory.Clear((void*)block, (nuint)size);
            return (void*)block;
        }
    }

    /// <summary>
    /// operator delete: gives the block back to the heap; null is ignored.
    /// </summary>
    internal static unsafe void delete(void* pointer)
    {
        if (pointer == null)
        {
            return;
        }
        lock (heapLock)
        {
            long size = *(long*)((nint)pointer - BlockHeader);
            if (!freeBlocks.TryGetValue(size, out Stack<nint> list))
            {
                list = new Stack<nint>();
                freeBlocks[size] = list;
            }
            list.Push((nint)pointer);
        }
    }
}

internal enum __enative_startup_state { __uninitialized, __initializing, __initialized }
namespace b {
  internal struct LanguageSupport { }
  internal class ModuleLoadException : System.Exception { public ModuleLoadException(string m):base(m){} public ModuleLoadException(string m, System.Exception i):base(m,i){} }
  internal class ModuleLoadExceptionHandlerException : ModuleLoadException { public ModuleLoadExceptionHandlerException(string m, System.Exception i, System.Exception n):base(m,i){} }
  internal class ModuleUninitializer { internal static ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer(); internal void AddHandler(System.EventHandler h){} }
  internal class Progress { internal enum State { Uninitialized, Started, Completed } }
}
