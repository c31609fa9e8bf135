using System;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Practices.Unity;
using Microsoft.Win32;
using Xunit;
using Zalvetor.Exodus.Utilities;

namespace Zalvetor.Exodus.Utilities.Tests
{
    public interface IGreeter { string Greet(); }
    public class Greeter : IGreeter { public string Greet() { return "hi"; } }

    public class TempLearnedTimedStage : LearnedTimedStage
    {
        public static readonly string File = Path.Combine(Path.GetTempPath(), "LearnedStageTimes-" + Guid.NewGuid() + ".xml");
        public TempLearnedTimedStage(string identifier) : base(identifier) { }
        protected override string FilePath { get { return File; } }
    }

    public class UtilitiesTests
    {
        [Fact]
        public void UnityInstance_ResolvesWhatWasRegistered_AsOneContainer()
        {
            Unity.Instance.RegisterType<IGreeter, Greeter>(new ContainerControlledLifetimeManager());
            var first = Unity.Instance.Resolve<IGreeter>();
            Assert.Equal("hi", first.Greet());
            Assert.Same(first, Unity.Instance.Resolve<IGreeter>());
        }

        [Fact]
        public void RegistrySettings_KeepEulaStateAndDates_AndNeverSkipTheLicenceCheck()
        {
            RegistrySettings.iOSEULAState = null;
            Assert.Null(RegistrySettings.iOSEULAState);
            RegistrySettings.iOSEULAState = RegistrySettings.iOSEULAStateVal.Accepted;
            Assert.Equal(RegistrySettings.iOSEULAStateVal.Accepted, RegistrySettings.iOSEULAState);

            var date = new DateTime(2026, 3, 4);
            RegistrySettings.LastLicenseRenewalAttemptDate = date;
            Assert.Equal(date, RegistrySettings.LastLicenseRenewalAttemptDate);

            using (var key = Registry.CurrentUser.CreateSubKey(RegistrySettings.ExodusKeyPath))
                key.SetValue("IgnoreLicenseCheck", 1);
            Assert.False(RegistrySettings.ShouldIgnoreLicenseCheck);
            RegistrySettings.DeleteLicenseHack();
            using (var key = Registry.CurrentUser.OpenSubKey(RegistrySettings.ExodusKeyPath))
                Assert.Null(key.GetValue("IgnoreLicenseCheck"));
        }

        [Fact]
        public void FlagUtilities_IsSetNeedsAllBits_IsAnySetOne()
        {
            var value = AttributeTargets.Class | AttributeTargets.Method;
            Assert.True(value.IsSet(AttributeTargets.Class));
            Assert.False(value.IsSet(AttributeTargets.Class | AttributeTargets.Field));
            Assert.True(value.IsAnySet(AttributeTargets.Class | AttributeTargets.Field));
            Assert.False(value.IsAnySet(AttributeTargets.Field));
        }

        [Fact]
        public void AutoCreateDictionary_CreatesOnceThenReturnsTheSameValue()
        {
            var dictionary = new AutoCreateDictionary<string, System.Collections.Generic.IList<int>, System.Collections.Generic.List<int>>();
            dictionary.GetOrCreateValue("a").Add(1);
            dictionary.GetOrCreateValue("a").Add(2);
            Assert.Equal(new[] { 1, 2 }, dictionary["a"]);
        }

        [Fact]
        public void Wildcard_MatchesWholeTextOnly()
        {
            var wildcard = new Wildcard("Gal*S?", RegexOptions.IgnoreCase);
            Assert.True(wildcard.IsMatch("galaxy s5"));
            Assert.False(wildcard.IsMatch("Galaxy S10"));
            Assert.False(wildcard.IsMatch("My Galaxy S5"));
        }

        [Fact]
        public void FileUtilities_QualifyPath_ResolvesOnlyRelativePaths()
        {
            string root = Path.GetTempPath();
            Assert.Equal(Path.GetFullPath(Path.Combine(root, "a", "b.png")), FileUtilities.QualifyPath(Path.Combine(root, "a"), "b.png"));
            string rooted = Path.Combine(root, "c.png");
            Assert.Equal(rooted, FileUtilities.QualifyPath(Path.Combine(root, "a"), rooted));
        }

        [Fact]
        public void LearnedTimedStage_LearnsTheDurationOfAFinishedRun()
        {
            var id = Guid.NewGuid().ToString();
            var stage = new TempLearnedTimedStage(id);
            Assert.Equal(TimeSpan.Zero, stage.LearnedDuration);
            stage.Start();
            System.Threading.Thread.Sleep(50);
            stage.Finish();
            Assert.True(new TempLearnedTimedStage(id).LearnedDuration >= TimeSpan.FromMilliseconds(40));
        }

        [Fact]
        public void ApplicationState_SecondCopyIsAskedToBringTheFirstToFront()
        {
            using (var first = new ApplicationState())
            {
                first.CanExodusRun();
                Assert.False(first.ExodusBringToFrontRequired);
                var second = new ApplicationState();
                Assert.True(second.IsExodusRunning());
            }
        }

        [Fact]
        public void ATimeout_RunsOutOnlyAfterItsInterval()
        {
            Assert.False(new TimeoutInterval(60000).Elapsed);

            var timeout = new TimeoutInterval(0);
            timeout.StartNow();
            Assert.True(timeout.Elapsed);
        }
    }
}
