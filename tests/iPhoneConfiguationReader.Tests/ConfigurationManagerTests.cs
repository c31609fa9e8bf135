using System.IO;
using System.Linq;
using System.Xml.Linq;
using iPhoneConfiguationReader;
using Xunit;

public class ConfigurationManagerTests {
  [Fact]
  public void AnApnProfile_IsSavedWithItsNameAndApnSettings() {
    // Built as SetAPNCallback builds it, saved as Device.InstallConfigurationProfile saves it for the device.
    var profile = ConfigurationManager.CreateConfiguration("com.example.apn", "Carrier APN", "Data settings");
    ConfigurationManager.SetAPNPayload(profile, "internet.carrier", "user", "secret", "proxy.carrier", 8080);
    var path = Path.GetTempFileName();
    try {
      profile.SaveTo(path);
      var keys = XDocument.Load(path).Descendants("key").ToList();
      string Value(string key) => ((XElement)keys.First(k => k.Value == key).NextNode).Value;

      Assert.Equal("Carrier APN", Value("PayloadDisplayName"));
      Assert.Equal(new[] { "internet.carrier", "user", "secret", "proxy.carrier", "8080" },
        new[] { "apn", "username", "password", "proxy", "proxyPort" }.Select(Value));
    } finally {
      File.Delete(path);
    }
  }
}
