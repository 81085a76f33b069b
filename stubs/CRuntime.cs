// Stand-in for the C runtime that the module is linked against: operator new and delete, the
// other CRT functions it calls and the C++/CLI start-up support (namespace
// CrtImplementationDetails). The module keeps pointers in 32-bit ints, so every block comes from
// one heap mapped below 2 GiB; a freed block goes back to the free list of its size.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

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

    internal static unsafe int memmove_s(void* dest, uint destSize, void* source, uint count)
    {
        if (count == 0)
        {
            return 0;
        }
        if (dest == null || source == null)
        {
            return 22; // EINVAL
        }
        if (count > destSize)
        {
            return 34; // ERANGE
        }
        Buffer.MemoryCopy(source, dest, destSize, count);
        return 0;
    }

    internal static unsafe int memcpy_s(void* dest, uint destSize, void* source, uint count)
    {
        return memmove_s(dest, destSize, source, count);
    }

    internal static int isspace(int c)
    {
        return c == ' ' || (c >= '\t' && c <= '\r') ? 1 : 0;
    }

    internal static int isdigit(int c)
    {
        return c >= '0' && c <= '9' ? 1 : 0;
    }

    internal static unsafe int InterlockedDecrement(int* addend)
    {
        return Interlocked.Decrement(ref *addend);
    }

    internal static unsafe void ___CxxCallUnwindDelDtor(delegate*<void*, void> destructor, void* pointer)
    {
        destructor(pointer);
    }

    // The functions _atexit_m registers, run last first by _exit_callback.
    private static readonly Stack<nint> exitFunctions = new Stack<nint>();

    internal static unsafe int _atexit_m(delegate*<void> function)
    {
        lock (exitFunctions)
        {
            exitFunctions.Push((nint)function);
        }
        return 0;
    }

    internal static unsafe void _exit_callback()
    {
        lock (exitFunctions)
        {
            while (exitFunctions.Count > 0)
            {
                ((delegate*<void>)exitFunctions.Pop())();
            }
        }
    }

    /// <summary>
    /// The runtime has a single app domain, so its exit list is the one _exit_callback runs.
    /// </summary>
    internal static void _app_exit_callback()
    {
        _exit_callback();
    }

    internal static void _cexit()
    {
        _exit_callback();
        Console.Out.Flush();
    }

    /// <summary>
    /// HasPerProcess: the module's per-process initializer table holds DynamicInitializer.
    /// </summary>
    internal static bool DefaultDomainHasPerProcess()
    {
        return true;
    }

    /// <summary>
    /// HasNative: all of the module's initializers are managed ones.
    /// </summary>
    internal static bool DefaultDomainHasNative()
    {
        return false;
    }

    /// <summary>
    /// DefaultDomain::Initialize: runs the per-process initializers once in this, the default domain.
    /// </summary>
    internal static void DefaultDomainInitialize()
    {
        if (DefaultDomainHasPerProcess() && !DefaultDomainInitializedPerProcess)
        {
            DynamicInitializer();
            DefaultDomainInitializedPerProcess = true;
        }
        DefaultDomainEntered = true;
    }

    /// <summary>
    /// DefaultDomain::Uninitialize, once DefaultDomainInitialize has entered the default domain.
    /// </summary>
    internal static unsafe void DefaultDomainUninitialize()
    {
        if (DefaultDomainNeedsUninitialization())
        {
            _UninitializeDefaultDomain(null);
        }
    }

    // ConstructErrorMessageRoot, DestructErrorMessageRoot and AssignErrorMessageRoot construct, free and assign the gcroot<String> error message, like ConstructWindowPositioningRoot..AssignWindowPositioningRoot.
    internal static unsafe ErrorMessageRoot* ConstructErrorMessageRoot(ErrorMessageRoot* d)
    {
        *(nint*)d = (nint)GCHandle.Alloc(null);
        return d;
    }

    internal static unsafe void DestructErrorMessageRoot(ErrorMessageRoot* d)
    {
        GCHandle.FromIntPtr(*(nint*)d).Free();
        *(nint*)d = 0;
    }

    internal static unsafe ErrorMessageRoot* AssignErrorMessageRoot(ErrorMessageRoot* d, string message)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(nint*)d);
        handle.Target = message;
        return d;
    }
}

internal enum __enative_startup_state { __uninitialized, __initializing, __initialized }

// The C++/CLI runtime's support classes (CrtImplementationDetails).
namespace CrtImplementationDetails
{
    /// <summary>
    /// Holds the message reported when the module fails to load: a gcroot&lt;String&gt; (see ConstructErrorMessageRoot).
    /// </summary>
    internal struct LanguageSupport
    {
        private ErrorMessageRoot _errorMessage;
    }

    internal class ModuleLoadException : Exception
    {
        internal ModuleLoadException(string message) : base(message)
        {
        }

        internal ModuleLoadException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        internal ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
            : base(message, innerException)
        {
            NestedException = nestedException;
        }

        internal Exception NestedException { get; }
    }

    /// <summary>
    /// Runs the registered handlers, last first and once, when the domain unloads or the process exits.
    /// </summary>
    internal class ModuleUninitializer
    {
        internal static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

        private readonly Stack<EventHandler> handlers = new Stack<EventHandler>();

        private ModuleUninitializer()
        {
            AppDomain.CurrentDomain.DomainUnload += SingletonDomainUnload;
            AppDomain.CurrentDomain.ProcessExit += SingletonDomainUnload;
        }

        internal void AddHandler(EventHandler handler)
        {
            lock (handlers)
            {
                handlers.Push(handler);
            }
        }

        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            lock (handlers)
            {
                while (handlers.Count > 0)
                {
                    handlers.Pop()(source, arguments);
                }
            }
        }
    }

    internal static class Progress
    {
        internal enum State { Uninitialized, Started, Completed }
    }
}
