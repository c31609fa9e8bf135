using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using DemofyExodus;
using Xunit;

public class DemofyTests
{
    [DllImport("libc")]
    private static extern int rename(string oldPath, string newPath);

    private static readonly string Examples =
        Path.Combine(Path.GetDirectoryName(typeof(DemofyTests).Assembly.Location), "example");

    [Fact]
    public void MainWritesTheOverridesIntoTheAppConfigOfTheFolderGivenAsArguments()
    {
        var work = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        var app = Path.Combine(work, "my app");
        Directory.CreateDirectory(app);
        var overrides = Path.Combine(Examples, "DemoOverrides.xml");
        // The program reads C:\temp\DemoOverrides.xml: File.Exists looks for a file of that literal name in the current
        // folder, while under MONO_IOMAP XElement.Load reads C:/temp/DemoOverrides.xml. Mono's own file calls would
        // map the literal name too, so libc's rename makes it.
        File.Copy(overrides, Path.Combine(work, "overrides.xml"));
        Assert.Equal(0, rename(Path.Combine(work, "overrides.xml"), Path.Combine(work, @"C:\temp\DemoOverrides.xml")));
        Directory.CreateDirectory(Path.Combine(work, "C:", "temp"));
        File.Copy(overrides, Path.Combine(work, "C:", "temp", "DemoOverrides.xml"));
        var config = Path.Combine(app, "Exodus.ZalvetorTouch.exe.config");
        File.Copy(Path.Combine(Examples, "Exodus.ZalvetorTouch.exe.config"), config);
        var cwd = Environment.CurrentDirectory;
        try
        {
            Environment.CurrentDirectory = work;
            typeof(Customer).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "my", "app" } });
        }
        finally
        {
            Environment.CurrentDirectory = cwd;
        }

        var settings = XElement.Load(config).Descendants("setting")
            .ToDictionary(s => (string)s.Attribute("name"), s => (string)s.Element("value"));
        Assert.Equal("http://updates.vendor.example/Exodus/Acme/update.Acme", settings["UpdateManifestUri"]);
        Assert.Equal("True", settings["AllowFeature_SoftwareUpdate"]);
        Assert.Equal("https://reports.example.net/acme", settings["StatisticsServerName"]);
        Assert.Equal("True", settings["AllowFeature_Urs"]);
        Assert.Equal("True", settings["SoftwareUpdaterProxy_UseProxy"]);
        Assert.Equal("http://proxy.example.net:3128", settings["SoftwareUpdaterProxy_Uri"]);
        Assert.Equal("False", settings["UrsProxy_UseProxy"]);
        Directory.Delete(work, true);
    }

    [Theory]
    [InlineData("<Customer><URS><Disabled/></URS><SoftwareUpdater><Disabled/></SoftwareUpdater></Customer>")]
    [InlineData("<Customer><Name>A</Name><URS><Disabled/><AutoGenURI/></URS><SoftwareUpdater><Disabled/></SoftwareUpdater></Customer>")]
    [InlineData("<Customer><Name>A</Name><URS><URI value=\"\"/></URS><SoftwareUpdater><Disabled/></SoftwareUpdater></Customer>")]
    [InlineData("<Customer><Name>A</Name><URS><Disabled/></URS><SoftwareUpdater><AutoGenURI/><Proxy><UserName value=\"u\"/></Proxy></SoftwareUpdater></Customer>")]
    public void LoadRefusesAnInvalidOverrideFile(string xml)
    {
        var file = Path.GetTempFileName();
        File.WriteAllText(file, xml);

        Assert.Throws<DemofyException>(() => new Customer().Load(file));
        File.Delete(file);
    }

    [Fact]
    public void DisabledFeaturesHaveNoUri()
    {
        var file = Path.GetTempFileName();
        File.WriteAllText(file, "<Customer><Name>A</Name><URS><Disabled/></URS><SoftwareUpdater><Disabled/></SoftwareUpdater></Customer>");
        var customer = new Customer();

        customer.Load(file);

        Assert.Equal(Customer.Mode.Disabled, customer.UrsMode);
        Assert.Null(customer.UrsUri);
        Assert.Equal(Customer.Mode.Disabled, customer.SoftwareUpdaterMode);
        File.Delete(file);
    }
}
