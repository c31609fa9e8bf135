/*
 * Converts between managed values and CoreFoundation objects through P/Invoke so that property
 * lists can be built and read. ToCFType turns strings, byte arrays, booleans, numbers, object
 * dictionaries, arrays and DateTime values into CF objects, recursing into containers.
 * ToManagedType does the reverse by dispatching on the CF type ID and recursing the same way.
 * ToPlist and FromPlist sit on top of these: the first builds a CF tree, serializes it to XML or
 * binary bytes and releases the tree, and the second parses bytes and converts the root back.
 * Static fields read exported constants from the loaded library the first time the class is used.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

/*
 * Mimic of some functions in CoreFoundation.dll.
 */
namespace MobileDevice.Apple
{
	public class CoreFoundation
	{
		/// <summary>
		/// One name serves both the DllImport entries and the LoadLibrary call in GetStaticValue,
		/// so functions and exported constants come from the same module.
		/// </summary>
		private const String CoreFoundationLib = "CoreFoundation.dll";

		internal enum CFStringEncoding
		{
			kCFStringEncodingUTF8 = 134217984,
			kCFStringEncodingUnicode = 256
		}

		internal enum CFNumberType
		{
			/// <summary>
			/// Members without a value count up from 1, so SInt16 is 2 and CGFloatType ends at 16,
			/// the same value kCFNumberMaxType is given explicitly.
			/// </summary>
			kCFNumberSInt8Type = 1,
			kCFNumberSInt16Type,
			kCFNumberSInt32Type,
			kCFNumberSInt64Type,
			kCFNumberFloat32Type,
			kCFNumberFloat64Type,
			kCFNumberCharType,
			kCFNumberShortType,
			kCFNumberIntType,
			kCFNumberLongType,
			kCFNumberLongLongType,
			kCFNumberFloatType,
			kCFNumberDoubleType,
			kCFNumberCFIndexType,
			kCFNumberNSIntegerType,
			kCFNumberCGFloatType,
			kCFNumberMaxType = 16
		}

		internal enum PropertyListMutableType
		{
			kCFPropertyListImmutable = 0,
			kCFPropertyListMutableContainers = 1,
			kCFPropertyListMutableContainersAndLeaves = 2,
		}

		internal enum CFPropertyListFormat
		{
			kCFPropertyListOpenStepFormat = 1,
			kCFPropertyListXMLFormat_v1_0 = 100,
			kCFPropertyListBinaryFormat_v1_0 = 200
		}

		/// <summary>
		/// With Pack = 1 the fields sit back to back: Year at offset 0, the four bytes at offsets 4
		/// to 7 and Second at offset 8, 16 bytes in all. The struct is passed to and returned from
		/// native calls by value.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct CFGregorianDate
		{
			public Int32 Year;
			public Byte Month;
			public Byte Day;
			public Byte Hour;
			public Byte Minute;
			public Double Second;
		}

		internal struct _CFRange
		{
			internal Int32 Location;
			internal Int32 Length;
		}

		/// <summary>
		/// The exported symbol is a variable that holds the shared CFBoolean, so its contents are
		/// read. CFBooleanToBool compares against these pointers, and ToCFType(Boolean) returns
		/// them. A lookup failure here surfaces as a TypeInitializationException on first use of
		/// the class.
		/// </summary>
		internal static IntPtr kCFBooleanTrue = Marshal.ReadIntPtr(GetStaticValue("kCFBooleanTrue"));
		internal static IntPtr kCFBooleanFalse = Marshal.ReadIntPtr(GetStaticValue("kCFBooleanFalse"));
		/// <summary>
		/// Unlike the booleans, the callback structs are used by address: the symbol's address is
		/// itself the pointer that DictionaryCreate and ArrayCreate expect.
		/// </summary>
		internal static IntPtr kCFTypeDictionaryKeyCallBacks = GetStaticValue("kCFTypeDictionaryKeyCallBacks");
		internal static IntPtr kCFTypeDictionaryValueCallBacks = GetStaticValue("kCFTypeDictionaryValueCallBacks");
		internal static IntPtr kCFTypeArrayCallBacks = GetStaticValue("kCFTypeArrayCallBacks");

		[DllImport(CoreFoundationLib, EntryPoint = "CFGetTypeID", CallingConvention = CallingConvention.Cdecl)]
		internal static extern int GetTypeID(IntPtr value);

		[DllImport(CoreFoundationLib, EntryPoint = "CFRelease", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void Release(IntPtr value);

		[DllImport(CoreFoundationLib, EntryPoint = "CFRetain", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void Retain(IntPtr value);

		[DllImport(CoreFoundationLib, EntryPoint = "CFBooleanGetTypeID", CallingConvention = CallingConvention.Cdecl)]
		internal static extern int BooleanGetTypeID();

		[DllImport(CoreFoundationLib, EntryPoint = "CFNumberGetTypeID", CallingConvention = CallingConvention.Cdecl)]
		internal static extern int NumberGetTypeID();

		[DllImport(CoreFoundationLib, EntryPoint = "CFNumberGetType", CallingConvention = CallingConvention.Cdecl)]
		internal static extern CFNumberType NumberGetType(IntPtr value);

		[DllImport(CoreFoundationLib, EntryPoint = "CFNumberCreate", CallingConvention = CallingConvention.Cdecl)]
		internal static extern IntPtr NumberCreate(IntPtr allocator, CFNumberType type, ref Int32 value);

		[DllImport(CoreFoundationLib, EntryPoint = "CFNumberCreate", CallingConvention = CallingConvention.Cdecl)]
		internal static extern IntPtr NumberCreate(IntPtr allocator, CFNumberType type, ref Int64 value);

		[DllImport(CoreFoundationLib, EntryPoint = "CFNumberCreate", CallingConvention = CallingConvention.Cdecl)]
		internal static extern IntPtr NumberCreate(IntPtr allocator, CFNumberType type, ref Single value);

		[DllImport(CoreFoundationLib, EntryPoint = "CFNumberCreate", CallingConvention = CallingConvention.Cdecl)]
		internal static extern IntPtr NumberCreate(IntPtr allocator, CFNumberType type, ref Double value);

		[DllImport(CoreFoundationLib, EntryPoint = "CFNumberGetValue", CallingConvention = CallingConvention.Cdecl)]
		internal static extern Boolean NumberGetValue(IntPtr number, CFNumberType type, out Int32 value);

		[DllImport(CoreFoundationLib, EntryPoint = "CFNumberGetValue", CallingConvention = CallingConvention.Cdecl)]
		internal static extern Boolean NumberGetValue(IntPtr number, CFNumberType type, out Int64 value);

		[DllImport(CoreFoundationLib, EntryPoint = "CFNumberGetValue", CallingConvention = CallingConvention.Cdecl)]
		internal static extern Boolean NumberGetValue(IntPtr number, CFNumberType type, out Single value);

		[DllImport(CoreFoundationLib, EntryPoint = "CFNumberGetValue", CallingConvention = CallingConvention.Cdecl)]
		internal static extern Boolean NumberGetValue(IntPtr number, CFNumberType type, out Double value);

		[DllImport(CoreFoundationLib, EntryPoint = "CFNumberIsFloatType", CallingConvention = CallingConvention.Cdecl)]
		internal static extern Boolean NumberIsFloatType(IntPtr value);

		[DllImport(CoreFoundationLib, EntryPoint = "CFStringGetTypeID", CallingConvention = CallingConvention.Cdecl)]
		internal static extern int StringGetTypeID();

		/// <summary>
		/// Takes an ANSI string. None of the conversion code in this class calls it.
		/// </summary>
		[DllImport(CoreFoundationLib, EntryPoint = "__CFStringMakeConstantString", CallingConvention = CallingConvention.Cdecl)]
		internal static extern IntPtr CFSTR([MarshalAs(UnmanagedType.LPStr)] string value);

		/// <summary>
		/// The string is marshalled as UTF-16, and length counts UTF-16 code units, which is what
		/// String.Length gives.
		/// </summary>
		[DllImport(CoreFoundationLib, EntryPoint = "CFStringCreateWithCharacters", CallingConvention = CallingConvention.Cdecl)]
		internal static extern IntPtr StringCreateWithCharacters(IntPtr allocator, [MarshalAs(UnmanagedType.LPWStr)] string value, int length);

		[DllImport(CoreFoundationLib, EntryPoint = "CFStringGetLength", CallingConvention = CallingConvention.Cdecl)]
		internal static extern int StringGetLength(IntPtr @string);

		/// <summary>
		/// Fills buffer with range.Length UTF-16 units, two bytes each, so the buffer must hold at
		/// least twice the range length.
		/// </summary>
		[DllImport(CoreFoundationLib, EntryPoint = "CFStringGetCharacters", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void StringGetCharacters(IntPtr @string, _CFRange range, Byte[] buffer);

		[DllImport(CoreFoundationLib, EntryPoint = "CFErrorCopyDescription", CallingConvention = CallingConvention.Cdecl)]
		internal static extern IntPtr ErrorCopyDescription(IntPtr error);

		[DllImport(CoreFoundationLib, EntryPoint = "CFDataGetTypeID", CallingConvention = CallingConvention.Cdecl)]
		internal static extern int DataGetTypeID();

		[DllImport(CoreFoundationLib, EntryPoint = "CFDataCreate", CallingConvention = CallingConvention.Cdecl)]
		internal static extern IntPtr DataCreate(IntPtr allocator, byte[] data, int size);

		[DllImport(CoreFoundationLib, EntryPoint = "CFDataCreateWithBytesNoCopy", CallingConvention = CallingConvention.Cdecl)]
		internal static extern IntPtr DataCreateWithBytesNoCopy(IntPtr allocator, byte[] data, int size);

		[DllImport(CoreFoundationLib, EntryPoint = "CFDataGetBytePtr", CallingConvention = CallingConvention.Cdecl)]
		internal static extern IntPtr DataGetBytePtr(IntPtr data);

		[DllImport(CoreFoundationLib, EntryPoint = "CFDataGetLength", CallingConvention = CallingConvention.Cdecl)]
		internal static extern int DataGetLength(IntPtr data);

		[DllImport(CoreFoundationLib, EntryPoint = "CFDictionaryGetTypeID", CallingConvention = CallingConvention.Cdecl)]
		internal static extern int DictionaryGetTypeID();

		/// <summary>
		/// keys and values are parallel arrays of count entries, and the two callback pointers
		/// decide how the dictionary retains what it holds.
		/// </summary>
		[DllImport(CoreFoundationLib, EntryPoint = "CFDictionaryCreate", CallingConvention = CallingConvention.Cdecl)]
		internal static extern IntPtr DictionaryCreate(IntPtr allocator, IntPtr[] keys, IntPtr[] values, int count, IntPtr keysCallback, IntPtr valuesCallback);

		[DllImport(CoreFoundationLib, EntryPoint = "CFDictionaryGetCount", CallingConvention = CallingConvention.Cdecl)]
		internal static extern int DictionaryGetCount(IntPtr dict);

		/// <summary>
		/// Both arrays must already have at least DictionaryGetCount slots, because the native side
		/// writes into them.
		/// </summary>
		[DllImport(CoreFoundationLib, EntryPoint = "CFDictionaryGetKeysAndValues", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void DictionaryGetKeysAndValues(IntPtr dict, IntPtr[] keys, IntPtr[] values);

		[DllImport(CoreFoundationLib, EntryPoint = "CFDictionaryGetValue", CallingConvention = CallingConvention.Cdecl)]
		internal static extern IntPtr DictionaryGetValue(IntPtr dict, IntPtr key);

		[DllImport(CoreFoundationLib, EntryPoint = "CFDateGetTypeID", CallingConvention = CallingConvention.Cdecl)]
		internal static extern int DateGetTypeID();

		[DllImport(CoreFoundationLib, EntryPoint = "CFDateCreate", CallingConvention = CallingConvention.Cdecl)]
		internal static extern IntPtr DateCreate(IntPtr allocator, double date);

		[DllImport(CoreFoundationLib, EntryPoint = "CFTimeZoneCopySystem", CallingConvention = CallingConvention.Cdecl)]
		internal static extern IntPtr TimeZoneCopySystem();

		[DllImport(CoreFoundationLib, EntryPoint = "CFGregorianDateGetAbsoluteTime", CallingConvention = CallingConvention.Cdecl)]
		internal static extern double GregorianDateGetAbsoluteTime(CFGregorianDate gd, IntPtr tz);

		[DllImport(CoreFoundationLib, EntryPoint = "CFAbsoluteTimeGetGregorianDate", CallingConvention = CallingConvention.Cdecl)]
		internal static extern CFGregorianDate AbsoluteTimeGetGregorianDate(double time, IntPtr tz);

		[DllImport(CoreFoundationLib, EntryPoint = "CFDateGetAbsoluteTime", CallingConvention = CallingConvention.Cdecl)]
		internal static extern double DateGetAbsoluteTime(IntPtr date);

		[DllImport(CoreFoundationLib, EntryPoint = "CFArrayGetTypeID", CallingConvention = CallingConvention.Cdecl)]
		internal static extern int ArrayGetTypeID();

		[DllImport(CoreFoundationLib, EntryPoint = "CFArrayCreate", CallingConvention = CallingConvention.Cdecl)]
		internal static extern IntPtr ArrayCreate(IntPtr allocator, IntPtr[] values, int count, IntPtr callback);

		[DllImport(CoreFoundationLib, EntryPoint = "CFArrayGetCount", CallingConvention = CallingConvention.Cdecl)]
		internal static extern int ArrayGetCount(IntPtr array);

		[DllImport(CoreFoundationLib, EntryPoint = "CFArrayGetValueAtIndex", CallingConvention = CallingConvention.Cdecl)]
		internal static extern IntPtr ArrayGetValueAtIndex(IntPtr array, int index);

		/// <summary>
		/// error is left non-zero on failure, and then it is an object the caller must release.
		/// </summary>
		[DllImport(CoreFoundationLib, EntryPoint = "CFPropertyListCreateData", CallingConvention = CallingConvention.Cdecl)]
		internal static extern IntPtr PropertyListCreateData(IntPtr allocator, IntPtr propertyList, CFPropertyListFormat format, int options, out IntPtr error);

		[DllImport(CoreFoundationLib, EntryPoint = "CFPropertyListCreateWithData", CallingConvention = CallingConvention.Cdecl)]
		internal static extern IntPtr PropertyListCreateWithData(IntPtr allocator, IntPtr data, int flags, PropertyListMutableType mutableType, out IntPtr error);

		[DllImport(CoreFoundationLib, EntryPoint = "CFCopyTypeIDDescription", CallingConvention = CallingConvention.Cdecl)]
		internal static extern IntPtr CopyTypeIDDescription(int typeId);

		// Windows specials

		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern IntPtr GetProcAddress(IntPtr module, string proc);

		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern IntPtr LoadLibrary(string lib);



		/// <summary>
		/// Serializes a managed object graph to plist bytes. The CF tree is released as soon as
		/// serialization returns. On failure, the error's description is copied out and released
		/// together with the error before a MobileDeviceException is thrown. On success, the CFData
		/// is converted to a byte array and released.
		/// </summary>
		public static Byte[] ToPlist(Object value, Boolean useXml)
		{
			IntPtr plist = ToCFType(value);
			CFPropertyListFormat format = useXml ? CFPropertyListFormat.kCFPropertyListXMLFormat_v1_0 : CFPropertyListFormat.kCFPropertyListBinaryFormat_v1_0;
			IntPtr err;
			IntPtr data = PropertyListCreateData(IntPtr.Zero, plist, format, 0, out err);
			Release(plist);

			if (err != IntPtr.Zero) {
				String errDesc = ToManagedType<String>(ErrorCopyDescription(err), true);
				Release(err);
				throw new MobileDeviceException(errDesc);
			} else
				return ToManagedType<Byte[]>(data, true);
		}

		/// <summary>
		/// Parses plist bytes back into managed values. The bytes are first wrapped in a temporary
		/// CFData, which is released right after parsing. The root is parsed immutably, then
		/// converted and released through ToManagedType(plist, true).
		/// </summary>
		public static Object FromPlist(Byte[] data)
		{
			IntPtr cfData = ToCFType(data);
			IntPtr err;
			IntPtr plist = CoreFoundation.PropertyListCreateWithData(IntPtr.Zero, cfData, 0, PropertyListMutableType.kCFPropertyListImmutable, out err);
			CoreFoundation.Release(cfData);

			if (err != IntPtr.Zero) {
				String errDesc = ToManagedType<String>(ErrorCopyDescription(err), true);
				Release(err);
				throw new MobileDeviceException(errDesc);
			} else
				return ToManagedType(plist, true);
		}

		/// <summary>
		/// Untyped shortcut for ToManagedType&lt;Object&gt;, with the same release rule.
		/// </summary>
		public static Object ToManagedType(IntPtr value, Boolean release = false)
		{
			return ToManagedType<Object>(value, release);
		}

		/// <summary>
		/// Asks for the CF type ID once, then compares it against each known type's ID in turn and
		/// hands off to the matching converter. The result is cast from Object to T, so asking for
		/// String when the value is a number fails with InvalidCastException. When releaseCf is
		/// set, the finally block releases value even if the conversion or the cast throws. A type
		/// with no converter gets its description copied for the message and then throws
		/// TypeLoadException.
		/// </summary>
		public static T ToManagedType<T>(IntPtr value, Boolean releaseCf = false)
		{
			T result;
			int typeId = CoreFoundation.GetTypeID(value);

			try {
				if (typeId == StringGetTypeID()) {
					result = (T)CFStringToString(value);
				} else if (typeId == DataGetTypeID()) {
					result = (T)CFDataToByteArray(value);
				} else if (typeId == NumberGetTypeID()) {
					result = (T)CFNumberToNumber(value);
				} else if (typeId == DictionaryGetTypeID()) {
					result = (T)CFDictionaryToDictionary(value);
				} else if (typeId == BooleanGetTypeID()) {
					result = (T)CFBooleanToBool(value);
				} else if (typeId == ArrayGetTypeID()) {
					result = (T)CFArrayToArray(value);
				} else if (typeId == DateGetTypeID()) {
					result = (T)CFDateToDateTime(value);
				} else {
					String description = CoreFoundation.ToManagedType<String>(CoreFoundation.CopyTypeIDDescription(typeId), true);
					throw new TypeLoadException("Can't convert type ID " + typeId + "(" + description + ")");
				}
			} finally {
				if (releaseCf)
					CoreFoundation.Release(value);
			}

			return result;
		}


		/// <summary>
		/// StringGetLength counts UTF-16 units, so "abc" gives len 3, a 6-byte buffer and a UTF-16
		/// little-endian decode back to "abc". An empty string gives an empty buffer and an empty
		/// result.
		/// </summary>
		private static Object CFStringToString(IntPtr value)
		{
			Int32 len = StringGetLength(value);
			_CFRange _range = new _CFRange { Location = 0, Length = len };
			Byte[] buffer = new Byte[len * 2];
			StringGetCharacters(value, _range, buffer);
			return Encoding.Unicode.GetString(buffer);
		}

		/// <summary>
		/// The Copy is skipped when len is 0, so empty data yields a zero-length array without
		/// touching the byte pointer.
		/// </summary>
		private static Object CFDataToByteArray(IntPtr value)
		{
			int len = DataGetLength(value);
			Byte[] buf = new Byte[len];
			if (len > 0)
				Marshal.Copy(DataGetBytePtr(value), buf, 0, len);
			return buf;
		}

		/// <summary>
		/// All integer types up to 32 bits, plus Long, CFIndex and NSInteger, are requested as
		/// SInt32 and boxed as Int32. SInt64 and LongLong become Int64, the 32-bit float kinds
		/// become Single, and the 64-bit float kinds become Double. Any value outside these groups
		/// throws.
		/// </summary>
		private static Object CFNumberToNumber(IntPtr value)
		{
			CFNumberType type = NumberGetType(value);
			if ((type == CFNumberType.kCFNumberSInt8Type) || (type == CFNumberType.kCFNumberSInt16Type) ||
				(type == CFNumberType.kCFNumberSInt32Type) || (type == CFNumberType.kCFNumberCharType) ||
				(type == CFNumberType.kCFNumberShortType) || (type == CFNumberType.kCFNumberIntType) ||
				(type == CFNumberType.kCFNumberLongType) || (type == CFNumberType.kCFNumberCFIndexType) ||
				(type == CFNumberType.kCFNumberNSIntegerType)) {
				Int32 val;
				NumberGetValue(value, CFNumberType.kCFNumberSInt32Type, out val);
				return val;

			} else if ((type == CFNumberType.kCFNumberSInt64Type) || (type == CFNumberType.kCFNumberLongLongType)) {
				Int64 val;
				NumberGetValue(value, type, out val);
				return val;

			} else if ((type == CFNumberType.kCFNumberFloat32Type) || (type == CFNumberType.kCFNumberFloatType) ||
				(type == CFNumberType.kCFNumberCGFloatType)) {
				Single val;
				NumberGetValue(value, type, out val);
				return val;

			} else if ((type == CFNumberType.kCFNumberFloat64Type) || (type == CFNumberType.kCFNumberDoubleType)) {
				Double val;
				NumberGetValue(value, type, out val);
				return val;
			}

			throw new MobileDeviceException("Unknown type: " + Enum.GetName(typeof(CFNumberType), type));
		}

		/// <summary>
		/// Keys and values are fetched into parallel arrays. Each entry is converted without being
		/// released, because the dictionary still owns it. Add throws if two entries convert to
		/// equal managed keys.
		/// </summary>
		private static Object CFDictionaryToDictionary(IntPtr value)
		{
			Dictionary<Object, Object> result = new Dictionary<object, object>();

			int count = DictionaryGetCount(value);
			IntPtr[] keys = new IntPtr[count];
			IntPtr[] vals = new IntPtr[count];
			DictionaryGetKeysAndValues(value, keys, vals);

			for (int i = 0; i < count; i++) {
				Object key = ToManagedType(keys[i]);
				Object val = ToManagedType(vals[i]);
				result.Add(key, val);
			}

			return result;
		}

		/// <summary>
		/// Matches by pointer identity against the two shared constants read at class load; any
		/// other pointer throws ArgumentException.
		/// </summary>
		private static Object CFBooleanToBool(IntPtr value)
		{
			if (value == kCFBooleanTrue)
				return true;
			else if (value == kCFBooleanFalse)
				return false;
			else
				throw new ArgumentException("value");
		}

		/// <summary>
		/// Elements are read by index and converted without being released, because the array keeps
		/// ownership of them.
		/// </summary>
		private static Object CFArrayToArray(IntPtr value)
		{
			int count = ArrayGetCount(value);
			Object[] result = new Object[count];

			for (int i = 0; i < count; i++) {
				IntPtr dataRef = ArrayGetValueAtIndex(value, i);
				result[i] = ToManagedType(dataRef);
			}

			return result;
		}

		/// <summary>
		/// Converts the absolute time into calendar fields in the system time zone and releases the
		/// copied zone. Fractional seconds are truncated, so a Second of 12.75 becomes 12.
		/// </summary>
		private static Object CFDateToDateTime(IntPtr value)
		{
			Double time = DateGetAbsoluteTime(value);
			IntPtr tz = TimeZoneCopySystem();
			CFGregorianDate date = AbsoluteTimeGetGregorianDate(time, tz);
			Release(tz);

			return new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, (int)date.Second);
		}


		/// <summary>
		/// Dispatches on the runtime type, and the order of the checks matters. Null maps to
		/// IntPtr.Zero. Only Dictionary&lt;Object, Object&gt; is recognized as a dictionary, and
		/// any other generic dictionary falls through to the throw. Every other kind of array goes
		/// through ToCFType(Array). Types not listed, such as Int16, throw TypeLoadException. Every
		/// result except the boolean constants is a newly created object that the caller must
		/// release.
		/// </summary>
		public static IntPtr ToCFType(Object value)
		{
			if (value == null)
				return IntPtr.Zero;
			else if (value is String)
				return ToCFType((String)value);
			else if (value is Byte[])
				return ToCFType((Byte[])value);
			else if (value is Boolean)
				return ToCFType((Boolean)value);
			else if (value is Int32)
				return ToCFType((Int32)value);
			else if (value is Int64)
				return ToCFType((Int64)value);
			else if (value is Single)
				return ToCFType((Single)value);
			else if (value is Double)
				return ToCFType((Double)value);
			else if (value is Dictionary<Object, Object>)
				return ToCFType((Dictionary<Object, Object>)value);
			else if (value is Array)
				return ToCFType((Array)value);
			else if (value is DateTime)
				return ToCFType((DateTime)value);
			else
				throw new TypeLoadException("Can't convert type " + value.GetType());
		}

		/// <summary>
		/// Passes the characters with their UTF-16 length. A null string fails at value.Length;
		/// only the Object overload maps null to IntPtr.Zero.
		/// </summary>
		public static IntPtr ToCFType(String value)
		{
			return StringCreateWithCharacters(IntPtr.Zero, value, value.Length);
		}

		/// <summary>
		/// DataCreate receives the array and its full length.
		/// </summary>
		public static IntPtr ToCFType(Byte[] value)
		{
			return DataCreate(IntPtr.Zero, value, value.Length);
		}

		public static IntPtr ToCFType(Boolean value)
		{
			return value ? kCFBooleanTrue : kCFBooleanFalse;
		}

		/// <summary>
		/// Each numeric overload tags the value with the CF type of the same width: 32-bit integer,
		/// 64-bit integer, 32-bit float or 64-bit float.
		/// </summary>
		public static IntPtr ToCFType(Int32 value)
		{
			return NumberCreate(IntPtr.Zero, CFNumberType.kCFNumberSInt32Type, ref value);
		}

		public static IntPtr ToCFType(Int64 value)
		{
			return NumberCreate(IntPtr.Zero, CFNumberType.kCFNumberSInt64Type, ref value);
		}

		public static IntPtr ToCFType(Single value)
		{
			return NumberCreate(IntPtr.Zero, CFNumberType.kCFNumberFloat32Type, ref value);
		}

		public static IntPtr ToCFType(Double value)
		{
			return NumberCreate(IntPtr.Zero, CFNumberType.kCFNumberFloat64Type, ref value);
		}

		/// <summary>
		/// Converts each key and value in enumeration order into slot i of the parallel arrays. A
		/// null key or value yields IntPtr.Zero in its slot.
		/// </summary>
		public static IntPtr ToCFType(Dictionary<Object, Object> value)
		{
			int count = value.Count;
			IntPtr[] keys = new IntPtr[count];
			IntPtr[] vals = new IntPtr[count];

			int i = 0;
			foreach (KeyValuePair<Object, Object> kvp in value) {
				IntPtr k = MobileDevice.Apple.CoreFoundation.ToCFType(kvp.Key);
				keys[i] = k;

				IntPtr v = MobileDevice.Apple.CoreFoundation.ToCFType(kvp.Value);
				vals[i] = v;
				i++;
			}

			// The dictionary is created with the CF type callbacks, so it retains its own
			// references. The converted keys and values are then released to drop the references
			// this method still holds.
			IntPtr result = CoreFoundation.DictionaryCreate(IntPtr.Zero, keys, vals, count, kCFTypeDictionaryKeyCallBacks, kCFTypeDictionaryValueCallBacks);
			for (int j = 0; j < value.Count; j++) {
				CoreFoundation.Release(keys[j]);
				CoreFoundation.Release(vals[j]);
			}
			return result;
		}

		/// <summary>
		/// Walks a one-dimensional array by index with GetValue, so any element type that the
		/// Object overload accepts can be stored, including nested arrays and dictionaries.
		/// </summary>
		public static IntPtr ToCFType(Array value)
		{
			int total = value.Length;
			IntPtr[] values = new IntPtr[value.Length];

			for (int i = 0; i < total; i++) {
				IntPtr val = MobileDevice.Apple.CoreFoundation.ToCFType(value.GetValue(i));
				values[i] = val;
			}

			// The array callbacks retain each element, so the loop below releases this method's
			// own references once the array exists.
			IntPtr result = CoreFoundation.ArrayCreate(IntPtr.Zero, values, value.Length, kCFTypeArrayCallBacks);
			for (int i = 0; i < value.Length; i++) {
				CoreFoundation.Release(values[i]);
			}
			return result;			 
		}

		/// <summary>
		/// Reads the calendar components as they stand and never consults value.Kind. The Byte cast
		/// keeps only whole seconds, so 45.9 s becomes 45. The fields are interpreted in the system
		/// time zone, which is copied and then released.
		/// </summary>
		public static IntPtr ToCFType(DateTime value)
		{
			CFGregorianDate time = new CFGregorianDate {
				Year = value.Year,
				Month = (Byte)value.Month,
				Day = (Byte)value.Day,
				Hour = (Byte)value.Hour,
				Minute = (Byte)value.Minute,
				Second = (Byte)value.Second
			};

			IntPtr tz = TimeZoneCopySystem();
			Double absTime = GregorianDateGetAbsoluteTime(time, tz);
			Release(tz);

			return DateCreate(IntPtr.Zero, absTime);
		}

		/// <summary>
		/// Loads the library by name and looks up the exported symbol. The return value is the
		/// symbol's address, not its contents, so each caller decides whether to read through it. A
		/// failed load or a missing symbol throws.
		/// </summary>
		private static IntPtr GetStaticValue(String name)
		{
			IntPtr lib = LoadLibrary(CoreFoundationLib);
			if (lib == IntPtr.Zero)
				throw new Exception("Failed to load " + CoreFoundationLib);
			IntPtr proc = GetProcAddress(lib, name);

			if (proc == IntPtr.Zero)
				throw new ArgumentException("Value does not exist");
			return proc;
		}
	}
}
