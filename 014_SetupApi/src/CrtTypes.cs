/*
 * The C++ runtime and standard library types that the decompiled module (ModuleGlobals) names: the
 * std::vector/allocator/exception layouts it manipulates through pointers (32-bit layout, as
 * compiled), the CRT's module start-up state, load exceptions and the marshalling buffer node.
 */
using System;
using System.Runtime.Serialization;

namespace std
{
    internal struct _Container_base0
    {
    }

    internal struct _Nonscalar_ptr_iterator_tag
    {
    }

    internal unsafe struct exception
    {
        public void* _vftable;
        public sbyte* _what;
        public int _doFree;
    }

    /// <summary>std::allocator&lt;unsigned char&gt;.</summary>
    internal struct uchar_allocator
    {
    }

    /// <summary>std::allocator&lt;wchar_t&gt;.</summary>
    internal struct wchar_allocator
    {
    }

    /// <summary>std::allocator&lt;ResDumper::Resource&gt;.</summary>
    internal struct resource_allocator
    {
    }

    /// <summary>std::vector&lt;unsigned char&gt;.</summary>
    internal unsafe struct uchar_vector
    {
        public byte* _Myfirst;
        public byte* _Mylast;
        public byte* _Myend;
        public uchar_allocator _Alval;
    }

    /// <summary>std::vector&lt;wchar_t&gt;.</summary>
    internal unsafe struct wchar_vector
    {
        public char* _Myfirst;
        public char* _Mylast;
        public char* _Myend;
        public wchar_allocator _Alval;
    }

    /// <summary>std::vector&lt;ResDumper::Resource&gt;.</summary>
    internal unsafe struct resource_vector
    {
        public ConfigurationManager.ResDumper.Resource* _Myfirst;
        public ConfigurationManager.ResDumper.Resource* _Mylast;
        public ConfigurationManager.ResDumper.Resource* _Myend;
        public resource_allocator _Alval;
    }
}

namespace msclr.interop.details
{
    /// <summary>A native buffer owned by a marshal context node, freed by ModuleGlobals.DestroyCharBuffer.</summary>
    internal unsafe struct char_buffer
    {
        public void* _ptr;
    }
}

namespace CrtImplementationDetails
{
    internal class Progress
    {
        public enum State
        {
            NotStarted = 0,
            Started = 1,
            Completed = 2,
        }
    }

    /// <summary>The CRT's per-module language support: holds the load error message (a gcroot).</summary>
    internal struct LanguageSupport
    {
        public gcroot _message;
    }

    internal class ThisModule
    {
    }

    [Serializable]
    internal class ModuleLoadException : Exception
    {
        public ModuleLoadException(string message)
            : base(message)
        {
        }

        public ModuleLoadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected ModuleLoadException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        public ModuleLoadExceptionHandlerException(string message, Exception innerException, object nestedException)
            : base(message, innerException)
        {
            this.NestedException = nestedException;
        }

        protected ModuleLoadExceptionHandlerException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public object NestedException { get; set; }
    }
}
