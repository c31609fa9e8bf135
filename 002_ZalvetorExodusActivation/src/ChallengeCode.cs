using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.IO;
using System.Management;

namespace Zalvetor.Exodus.Activation
{
	/// <summary>
	/// A challenge code, which can be generated on one computer to be sent to another.
	/// </summary>
	public class ChallengeCode
	{
		/// <summary>
		/// The hash length of a computer ID
		/// </summary>
		private const int SystemIdHashSize = 8;

		/// <summary>
		/// The error detection check length
		/// </summary>
		private const int ErrorDetectionCheckSize = 4;
		
		/// <summary>
		/// The opaque struct representing the data in a challenge code
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		private struct ChallengeCodeStruct
		{
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = SystemIdHashSize)]
			public byte[] systemIdHash;

			[MarshalAs(UnmanagedType.ByValArray, SizeConst = ErrorDetectionCheckSize)]
			public byte[] errorDetectionCheck;
		}

		private ChallengeCodeStruct _struct;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <remarks>Used by the subclass OldChallengeCode, to override symantics</remarks>
		protected ChallengeCode() { }

		/// <summary>
		/// Generate a new challenge code for the current computer.
		/// </summary>
		public static ChallengeCode CreateForComputer()
		{
			PhysicalAddress physicalAddress = Zalvetor.Exodus.Activation.ActivationHelper.GetUniquePhysicalAddress();
			return CreateForComputer(physicalAddress.GetAddressBytes());
		}

		/// <summary>
		/// Generate a new challenge code for a computer, from bytes associated with
		/// that computer.
		/// </summary>
		/// <param name="systemId">Data associated with a computer (e.g. a MAC address)</param>
		public static ChallengeCode CreateForComputer(byte[] systemId)
		{
			ChallengeCode challengeCode = new ChallengeCode();
			challengeCode.InitializeForComputer(systemId);
			return challengeCode;
		}
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <exception cref="ArgumentException">If the challenge code is invalid</exception>
		/// <param name="code">A 12-byte challenge code</param>
		public ChallengeCode(byte[] code)
		{
			if (code == null || code.Length != Marshal.SizeOf(_struct))
			{
				throw new ArgumentException("Challenge code is invalid.", "code");
			}

			_struct = CodeUtils.MarshalFromByteArray<ChallengeCodeStruct>(code);

			// Check there is an MD5 hash match before accepting this code
			MD5 md5 = MD5.Create();
			byte[] systemIdHash = md5.ComputeHash(_struct.systemIdHash);

			// Just check the first bytes of the hash, up to ErrorDetectionCheckSize
			byte[] systemIdHashMatch = new byte[ErrorDetectionCheckSize];
			Array.Copy(systemIdHash, systemIdHashMatch, systemIdHashMatch.Length);

			for (int i = 0; i < ErrorDetectionCheckSize; i++)
			{
				if (systemIdHashMatch[i] != _struct.errorDetectionCheck[i])
				{
					throw new ChallengeCodeErrorDetectionException();
				}
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <exception cref="ArgumentException">If the challenge code is invalid</exception>
		/// <param name="code">A 12-byte challenge code in hex</param>
		public ChallengeCode(string code)
			: this(CodeUtils.ParseCode(code))
		{
		}

		/// <summary>
		/// Initialize a challenge code for the computer represented by systemId.
		/// </summary>
		/// <param name="systemId">System ID, such as a network adapter address</param>
		protected void InitializeForComputer(byte[] systemId)
		{
			// Compute a hash for the system ID, and store a subset of it
			MD5 md5 = MD5.Create();
			byte[] systemIdHash = md5.ComputeHash(systemId);

			_struct.systemIdHash = new byte[SystemIdHashSize];
			Array.Copy(systemIdHash, _struct.systemIdHash, _struct.systemIdHash.Length);

			// Expand the hash so that we have something to check it with.
			_struct.errorDetectionCheck = new byte[ErrorDetectionCheckSize];

			// Calculate the hash of the system ID derived hash, to fill errorDetectionCheck
			byte[] crc = md5.ComputeHash(_struct.systemIdHash);
			Array.Copy(crc, _struct.errorDetectionCheck, _struct.errorDetectionCheck.Length);
		}

		/// <summary>
		/// Get the bytes of the opaque challenge code.
		/// </summary>
		/// <returns>A byte array</returns>
		public byte[] GetBytes()
		{
			return CodeUtils.MarshalAsByteArray(_struct);
		}

		public byte[] ErrorDetectionCheck
		{
			get { return (byte[])_struct.errorDetectionCheck.Clone(); }
		}

		/// <summary>
		/// Get a string representation of this challenge
		/// </summary>
		/// <returns>A string</returns>
		public override string ToString()
		{
			return CodeUtils.FormatCode(GetBytes());
		}
	}

	/// <summary>
	/// A deprecated form of challenge codes.
	/// </summary>
	public class OldChallengeCode : ChallengeCode
	{
		/// <summary>
		/// Generate a challenge code for the current computer.
		/// </summary>
		/// <exception cref="UnableToIdentifyComputerException">If it isn't possible to generate
		/// this challenge code for this computer.</exception>
		/// <returns>A challenge code</returns>
		public static OldChallengeCode CreateForComputer()
		{
			// Obtain the values required for generating this challenge code
			string uniqueComputerId = GetBaseBoardSerialNumber() + GetProcessorId();
			if (String.IsNullOrEmpty(uniqueComputerId))
			{
				throw new UnableToIdentifyComputerException();
			}

			byte[] uniqueComputerIdBytes = ASCIIEncoding.ASCII.GetBytes(uniqueComputerId);

			// And generate the challenge code.
			OldChallengeCode challengeCode = new OldChallengeCode();
			challengeCode.InitializeForComputer(uniqueComputerIdBytes);
			return challengeCode;
		}
		
		private static string GetBaseBoardSerialNumber()
		{
			ManagementObjectSearcher wmiSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_BaseBoard");
			foreach (ManagementObject obj in wmiSearcher.Get())
			{
				object serialNumber = obj["SerialNumber"];
				return serialNumber != null ? serialNumber.ToString() : String.Empty;
			}
			return String.Empty;
		}

		private static string GetProcessorId()
		{
			ManagementObjectSearcher wmiSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_Processor");
			foreach (ManagementObject obj in wmiSearcher.Get())
			{
				string processorId = obj["ProcessorId"] as string;
				return processorId ?? String.Empty;
			}
			return String.Empty;
		}
	}
}
