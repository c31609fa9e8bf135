using System.Linq;
using System.Net.NetworkInformation;
using Zalvetor.Interop;
using Xunit;

public class NetworkHelperTests {
  [Fact]
  public void GetTouchPhysicalAddress_IsTheEthernetAdapterStartingWith0016_OrNullWithoutOne() {
    var touch = NetworkHelper.GetTouchPhysicalAddress();

    var ethernet = NetworkInterface.GetAllNetworkInterfaces()
      .Where(n => n.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
      .Select(n => n.GetPhysicalAddress().ToString()).ToList();
    if (ethernet.Any(a => a.StartsWith("0016"))) {
      Assert.Contains(touch.ToString(), ethernet);
      Assert.StartsWith("0016", touch.ToString());
    } else {
      Assert.Null(touch);
    }
  }
}
