using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ArchiveExtractionTarget.Tar;
using ArchiveExtractionTarget.Zip;
using ICSharpCode.SharpZipLib.Tar;
using ICSharpCode.SharpZipLib.Zip;
using Services.Interface;
using Xunit;

public class ExtractionTargetTests {
  static readonly EntryMetadata Now = new EntryMetadata { ModificationTime = new DateTime(2020, 5, 6, 7, 8, 10) };

  static void Write(IExtractionTarget target, string path, string text, EntryMetadata metadata) {
    var data = Encoding.UTF8.GetBytes(text);
    using (var entry = target.NewEntry(path, metadata)) {
      entry.Write(data, 0, 3);
      entry.Write(data, 3, data.Length - 3);
    }
  }

  [Fact]
  public void Zip_WritesEntriesUnderRootPath_WithForwardSlashes() {
    var file = Path.GetTempFileName();
    using (var target = new ZipExtractionTarget(file)) {
      target.RootPath = "Diagnostics";
      Write(target, "diagnostics.plist", "first entry", Now);
      target.RootPath = "File System";
      Write(target, "a\\b.txt", "second entry", Now);
    }

    var read = new Dictionary<string, string>();
    using (var zip = new ZipFile(file)) {
      foreach (ZipEntry e in zip) {
        using (var reader = new StreamReader(zip.GetInputStream(e))) read[e.Name] = reader.ReadToEnd();
        Assert.Equal(CompressionMethod.Deflated, e.CompressionMethod);
      }
    }
    File.Delete(file);

    Assert.Equal(2, read.Count);
    Assert.Equal("first entry", read["Diagnostics/diagnostics.plist"]);
    Assert.Equal("second entry", read["File System/a/b.txt"]);
  }

  [Fact]
  public void Tar_WritesEntriesOnDispose_WithTheirTime_AndNeverBefore1970() {
    var file = Path.GetTempFileName();
    using (var target = new TarExtractionTarget(file)) {
      target.RootPath = "root";
      Write(target, "a\\b.txt", "tar entry data", Now);
      Write(target, "old.txt", "old", new EntryMetadata { ModificationTime = new DateTime(1960, 1, 1) });
    }

    var read = new List<Tuple<string, string, DateTime>>();
    using (var tar = new TarInputStream(File.OpenRead(file), Encoding.UTF8)) {
      TarEntry e;
      while ((e = tar.GetNextEntry()) != null) {
        var buffer = new MemoryStream();
        tar.CopyEntryContents(buffer);
        read.Add(Tuple.Create(e.Name, Encoding.UTF8.GetString(buffer.ToArray()), e.ModTime));
      }
    }
    File.Delete(file);

    Assert.Equal(2, read.Count);
    Assert.Equal("root/a/b.txt", read[0].Item1);
    Assert.Equal("tar entry data", read[0].Item2);
    Assert.Equal(Now.ModificationTime, read[0].Item3);
    Assert.Equal("root/old.txt", read[1].Item1);
    Assert.Equal(new DateTime(1970, 1, 1), read[1].Item3);
  }
}
