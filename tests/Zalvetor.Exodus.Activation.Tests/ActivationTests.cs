using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using GenesisAlteraLib;
using Zalvetor.Exodus.Activation;
using Xunit;

public class ActivationTests {
  // This computer's MAC, kept on the unit's board as its machine ID (the board's memory is a temp file here).
  static ChallengeCode ChallengeForThisComputer(out PhysicalAddress mac) {
    mac = NetworkInterface.GetAllNetworkInterfaces().Select(n => n.GetPhysicalAddress()).First(a => a.GetAddressBytes().Any(b => b != 0));
    Environment.SetEnvironmentVariable("GENESIS_ALTERA_EEPROM", Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
    GenesisAltera.SetMACAddress(mac);
    return ChallengeCode.CreateForComputer();
  }

  // Ten code bytes followed by a valid two-byte format check: well formed, but not issued for any challenge.
  static byte[] WellFormedActivationCode() {
    var code = new byte[12];
    new Random(7).NextBytes(code);
    Array.Copy(MD5.Create().ComputeHash(code, 0, 10), 0, code, 10, 2);
    return code;
  }

  [Fact]
  public void ChallengeForThisComputer_IsBoundToItsMacAndRefusesAnActivationCodeThatDoesNotMatch() {
    PhysicalAddress mac;
    var challenge = ChallengeForThisComputer(out mac);

    Assert.Equal(ChallengeCode.CreateForComputer(mac.GetAddressBytes()).ToString(), challenge.ToString());
    Assert.Equal(challenge.ToString(), new ChallengeCode(challenge.ToString()).ToString());
    Assert.False(new ActivationCode(WellFormedActivationCode()).Matches(challenge));
  }

  [Fact]
  public void TamperedCodes_FailTheirFormatCheck() {
    var activation = WellFormedActivationCode();
    activation[0] ^= 0xFF;
    Assert.Throws<ActivationCodeErrorDetectionException>(() => new ActivationCode(activation));

    var challenge = ChallengeCode.CreateForComputer(new byte[] { 0, 0x16, 1, 2, 3, 4 }).GetBytes();
    challenge[0] ^= 0xFF;
    Assert.Throws<ChallengeCodeErrorDetectionException>(() => new ChallengeCode(challenge));
  }
}
