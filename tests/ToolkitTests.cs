/*
 * Exercises the Gazette toolkit pieces one at a time with small private subclasses: change
 * notification, service requests answered by handlers, saving and loading a file, string lookup by
 * the calling property's name, and the location of the per-user settings file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Gazette.ComponentModel;
using Gazette.Configuration;
using Gazette.Resources;
using Gazette.Windows.Interactivity;
using Gazette.Xml.Serialization;
using Xunit;

namespace Tests
{
    public class ToolkitTests
    {
        private class Bindable : BindableBase
        {
            private int _value;

            public int Value
            {
                get => _value;
                // SetProperty returns whether the value changed; keeping that result in Changed
                // lets the test see the outcome of each assignment.
                set => Changed = SetProperty(ref _value, value, nameof(Value));
            }

            public bool Changed { get; private set; }
        }

        private class ViewModel : ViewModelBase
        {
            /// <summary>
            /// Exposes the protected RaiseServiceRequested so the test can raise a request through
            /// ViewModelBase.
            /// </summary>
            public IInteractionServiceResponse Raise(IInteractionServiceRequest request) => RaiseServiceRequested(request);
        }

        private class Request : IInteractionServiceRequest
        {
        }

        private class Response : IInteractionServiceResponse
        {
        }

        public class Sample
        {
            public string Name { get; set; }

            public int Count { get; set; }
        }

        private class AutoUpgradeSettings : AutoUpgradeApplicationSettingsBase
        {
        }

        [Fact]
        public void SetPropertyRaisesPropertyChangedOnlyWhenTheValueChanges()
        {
            var bindable = new Bindable();
            var raised = new List<string>();
            bindable.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);

            bindable.Value = 3;
            Assert.True(bindable.Changed);
            // The second assignment of 3 is equal, so SetProperty returns false and raises
            // nothing, and only one Value name is recorded.
            bindable.Value = 3;
            Assert.False(bindable.Changed);
            Assert.Equal(new[] { "Value" }, raised);
        }

        [Fact]
        public void ServiceRequestsReturnTheResponseThatAHandlerSets()
        {
            var response = new Response();
            var viewModel = new ViewModel();
            var client = new InteractionServiceClient();

            // With no handler attached, both raise paths return null.
            Assert.Null(viewModel.Raise(new Request()));
            Assert.Null(client.RaiseServiceRequested(new Request()));

            // A handler answers by setting the event args' Response, which the raising call then
            // returns.
            viewModel.ServiceRequested += (sender, e) => e.Response = response;
            client.ServiceRequested += (sender, e) => e.Response = response;
            Assert.Same(response, viewModel.Raise(new Request()));
            Assert.Same(response, client.RaiseServiceRequested(new Request()));
        }

        [Fact]
        public void SerializerLoadsWhatItSavedAndANewInstanceForAMissingFile()
        {
            var fileName = Path.GetTempFileName();
            try
            {
                Serializer<Sample>.Save(new Sample { Name = "camera", Count = 6 }, fileName);
                var loaded = Serializer<Sample>.Load(fileName);
                Assert.Equal("camera", loaded.Name);
                Assert.Equal(6, loaded.Count);
            }
            finally
            {
                File.Delete(fileName);
            }

            // The file was deleted above, so Load meets a missing file and returns a new Sample
            // with Name null and Count 0.
            var fresh = Serializer<Sample>.Load(fileName);
            Assert.Null(fresh.Name);
            Assert.Equal(0, fresh.Count);
        }

        [Fact]
        public void ResourceHelperReadsTheStringNamedByTheCallingProperty()
        {
            // GetString looks up the calling property's name: Greeting gives Hello, and Missing
            // gives null.
            var strings = new Strings();

            Assert.Equal("Hello", strings.Greeting);
            Assert.Null(strings.Missing);
        }

        [Fact]
        public void AutoUpgradeSettingsMarkTheFolderOfThePerUserConfigFile()
        {
            var settings = new AutoUpgradeSettings();

            // The per-user settings file lies under the user's local application data folder.
            Assert.StartsWith(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), settings.SettingsFileLocation);
        }
    }
}
