using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace Zalvetor.Exodus.Activation
{
	/// <summary>
	/// Code for activating a Challenge
	/// </summary>
	public class ActivationCode
	{
		/// <summary>
		/// The size of the hash of the challenge plus an agreed secret
		/// </summary>
		protected const int ChallengeAndSecretHashSize = 6;

		/// <summary>
		/// The size of the key complement field
		/// </summary>
		protected const int XorKeyComplementSize = 4;

		/// <summary>
		/// The size of the error detection check, which must match the first two bytes
		/// of the MD5 hash of the preceding activation code bytes
		/// </summary>
		protected const int ErrorDetectionCheckSize = 2;
		
		/// <summary>
		/// The opaque structure of the activation code data
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct ActivationCodeStruct
		{
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = ChallengeAndSecretHashSize)]
			public byte[] challengeAndSecretHash;

			[MarshalAs(UnmanagedType.ByValArray, SizeConst = XorKeyComplementSize)]
			public byte[] xorKeyComplement;

			[MarshalAs(UnmanagedType.ByValArray, SizeConst = ErrorDetectionCheckSize)]
			public byte[] errorDetectionCheck;
		}

		protected ActivationCodeStruct _struct;

		/// <summary>
		/// Constructor.
		/// </summary>
		protected ActivationCode() { }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <exception cref="ArgumentException">If the activation code is invalid</exception>
		/// <param name="source">A 12-byte activation code, encoded as a hex string</param>
		public ActivationCode(string source)
			: this(CodeUtils.ParseCode(source))
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <exception cref="ArgumentException">If the activation code is invalid</exception>
		/// <param name="source">A 12-byte activation code</param>
		public ActivationCode(byte[] source)
		{
			if (source == null || source.Length != Marshal.SizeOf(_struct))
			{
				throw new ArgumentException("Activation code is invalid.", "source");
			}

			_struct = CodeUtils.MarshalFromByteArray<ActivationCodeStruct>(source);
			ErrorDetect();
		}

		private void ErrorDetect()
		{
			// Get the MD5 hash of the ActivationCode
			byte[] activationCode = new byte[ChallengeAndSecretHashSize + XorKeyComplementSize];
			Array.Copy(CodeUtils.MarshalAsByteArray(_struct), activationCode, activationCode.Length);
			MD5 md5 = MD5.Create();
			byte[] activationCodeHash = md5.ComputeHash(activationCode);

			// Just keep the first X bytes, to match the error detected check size
			byte[] activationCodeHashMatch = new byte[ErrorDetectionCheckSize];
			Array.Copy(activationCodeHash, activationCodeHashMatch, activationCodeHashMatch.Length);

			// Compare the two hashes to verify whether the activation code is valid or not
			for (int i = 0; i < Math.Min(activationCodeHashMatch.Length, _struct.errorDetectionCheck.Length); i++)
			{
				if (activationCodeHashMatch[i] != _struct.errorDetectionCheck[i])
				{
					throw new ActivationCodeErrorDetectionException();
				}
			}
		}

		/// <summary>
		/// Get a byte array of the contents
		/// </summary>
		/// <returns>A byte array</returns>
		public byte[] GetBytes()
		{
			return CodeUtils.MarshalAsByteArray(_struct);
		}

		/// <summary>
		/// Verify that this activation code matches a challenge code
		/// </summary>
		/// <param name="challenge">A challenge code</param>
		/// <returns>True if the match is successful</returns>
		public bool Matches(ChallengeCode challenge)
		{
			byte[] response = CreateChallengeResponse(challenge);
			for (int i = 0; i < ChallengeAndSecretHashSize; i++)
			{
				if (response[i] != _struct.challengeAndSecretHash[i])
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Calculate the hash response of a challenge, using the hard-coded secret.
		/// </summary>
		/// <param name="challenge">The challenge</param>
		/// <returns>A byte array representing the hash</returns>
		protected static byte[] CreateChallengeResponse(ChallengeCode challenge)
		{
			// Turn the challenge back into a byte array
			byte[] challengeBytes = challenge.GetBytes();

			// Concatenate the challenge with a hard-coded secret, so that the output of MD5
			// is unpredictable, without knowledge of the secret.
			byte[] challengeAndSecret = new byte[challengeBytes.Length + HashSecret.Length];
			Array.Copy(challengeBytes, challengeAndSecret, challengeBytes.Length);
			Array.Copy(HashSecret, 0, challengeAndSecret, challengeBytes.Length, HashSecret.Length);

			// Compute an MD5 hash
			MD5 md5 = MD5.Create();
			byte[] challengeAndSecretHash = new byte[ChallengeAndSecretHashSize];
			Array.Copy(md5.ComputeHash(challengeAndSecret), challengeAndSecretHash, 
				ChallengeAndSecretHashSize);

			// And return it.
			return challengeAndSecretHash;
		}

		private static readonly byte[] HashSecret = new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05 };

		/// <summary>
		/// Get a string representation
		/// </summary>
		/// <returns>A string encoded as hex</returns>
		public override string ToString()
		{
			return CodeUtils.FormatCode(GetBytes());
		}

		/// <summary>
		/// Get a human-readable string representation
		/// </summary>
		public string ToFriendlyString()
		{
			return CodeUtils.DashString(CodeUtils.FormatCode(CodeUtils.MarshalAsByteArray(_struct)), 4);
		}
	}

	/// <summary>
	/// A deprecated form of ActivationCode.
	/// </summary>
	public class OldActivationCode
	{
		/// <summary>
		/// The length of the hash of the challenge plus an agreed secret
		/// </summary>
		private const int ChallengeAndSecretHashSize = 8;

		/// <summary>
		/// The length of the key complement field
		/// </summary>
		private const int XorKeyComplementSize = 4;
		
		/// <summary>
		/// The opaque structure of the activation code data
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		private struct OldActivationCodeStruct
		{
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = ChallengeAndSecretHashSize)]
			public byte[] challengeAndSecretHash;

			[MarshalAs(UnmanagedType.ByValArray, SizeConst = XorKeyComplementSize)]
			public byte[] xorKeyComplement;
		}

		private OldActivationCodeStruct _struct;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <exception cref="ArgumentException">If the activation code is invalid</exception>
		/// <param name="source">A 12-byte activation code, encoded as a hex string</param>
		public OldActivationCode(string source)
			: this(CodeUtils.ParseCode(source))
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <exception cref="ArgumentException">If the activation code is invalid</exception>
		/// <param name="source">A 12-byte activation code</param>
		public OldActivationCode(byte[] source)
		{
			if (source == null || source.Length != Marshal.SizeOf(_struct))
			{
				throw new ArgumentException("Activation code is invalid.", "source");
			}

			_struct = CodeUtils.MarshalFromByteArray<OldActivationCodeStruct>(source);
		}

		/// <summary>
		/// Verify that this activation code matches a challenge code
		/// </summary>
		/// <param name="challenge">A challenge code</param>
		/// <returns>True if the match is successful</returns>
		public bool Matches(ChallengeCode challenge)
		{
			byte[] response = CreateChallengeResponse(challenge);
			for (int i = 0; i < ChallengeAndSecretHashSize; i++)
			{
				if (response[i] != _struct.challengeAndSecretHash[i])
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Calculate the hash response of a challenge, using the hard-coded secret.
		/// </summary>
		/// <param name="challenge">The challenge</param>
		/// <returns>A byte array representing the hash</returns>
		private static byte[] CreateChallengeResponse(ChallengeCode challenge)
		{
			byte[] challengeBytes = challenge.GetBytes();

			// Concatenate the challenge with a hard-coded secret, so that the output of MD5
			// is unpredictable, without knowledge of the secret.
			byte[] challengeAndSecret = new byte[challengeBytes.Length + HashSecret.Length];
			Array.Copy(challengeBytes, challengeAndSecret, challengeBytes.Length);
			Array.Copy(HashSecret, 0, challengeAndSecret, challengeBytes.Length, HashSecret.Length);

			// Compute an MD5 hash
			MD5 md5 = MD5.Create();
			byte[] challengeAndSecretHash = new byte[ChallengeAndSecretHashSize];
			Array.Copy(md5.ComputeHash(challengeAndSecret), challengeAndSecretHash, 
				ChallengeAndSecretHashSize);

			// And return it.
			return challengeAndSecretHash;
		}

		private static readonly byte[] HashSecret = new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05 };

		/// <summary>
		/// Get a byte array of the contents
		/// </summary>
		/// <returns>A byte array</returns>
		public byte[] GetBytes()
		{
			return CodeUtils.MarshalAsByteArray(_struct);
		}
	}
}
