using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using CSharpApp;
using CSharpWrapperDll;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DormeVex.Tests {
    /// <summary>
    /// Drives MainForm, as Program starts it, against the stand-in camera: one test a job, then
    /// the rules those jobs rest on.
    /// </summary>
    public class MainFormTests : IDisposable {
        private static readonly string CameraDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        private static readonly string Desktop = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "Desktop")).FullName;
        private static readonly string[] Sliders = { "tbBrightness", "tbContrast", "tbSaturation", "tbSharpness", "tbGamma", "tbWhiteBalance", "tbGain", "tbExposure" };
        private static readonly string[] Controls = Sliders.Concat(new[] { "rbLedOn", "rbLedOff", "rbGameControlLevel", "rbGameControlPulse", "rbGameControlDual",
            "chkHorizontal", "chkVertical", "chkExposureAuto", "chkWhiteBalanceAuto", "btnSave", "btnRestoreDefaults" }).ToArray();

        private delegate int GetRange<T>(ref T min, ref T max, ref T defaultValue, ref T value, ref T step);
        private delegate int GetByte(ref byte value);

        private readonly StringWriter traces = new StringWriter();
        private readonly TraceListener listener;
        private MainForm form;

        static MainFormTests() {
            Environment.SetEnvironmentVariable("STUB_CAMERA_DIR", CameraDir);
            Environment.SetEnvironmentVariable("HOME", Path.GetDirectoryName(Desktop));
        }

        /// <summary>
        /// Each test starts with the camera plugged in, holding its defaults, with nothing saved.
        /// </summary>
        public MainFormTests() {
            foreach (var file in Directory.GetFiles(CameraDir)) {
                File.Delete(file);
            }
            int count = 0;
            var details = (DeviceDetails)Marshal.PtrToStructure(CameraSDK.GetAvailableDevices(ref count), typeof(DeviceDetails));
            CameraSDK.InitializeDevice(details.DevicePath);
            CameraSDK.RestoreDefault();
            CameraSDK.DeinitializeDevice();
            listener = new TextWriterTraceListener(traces);
            Trace.Listeners.Add(listener);
        }

        public void Dispose() {
            if (form != null) {
                form.Close();
                form.Dispose();
            }
            Trace.Listeners.Remove(listener);
        }

        private void Start() {
            form = new MainForm();
            form.Show();
            Pump(Loaded);
        }

        /// <summary>
        /// The form's worker thread, which finds, opens and loads the camera, has finished.
        /// </summary>
        private bool Loaded() {
            var worker = typeof(MainForm).GetField("backgroundThread", BindingFlags.NonPublic | BindingFlags.Instance);
            return !((Thread)worker.GetValue(form)).IsAlive;
        }

        private static void Pump(Func<bool> done) {
            var watch = Stopwatch.StartNew();
            while (!done()) {
                Assert.True(watch.ElapsedMilliseconds < 10000, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        private T Find<T>(string name) where T : Control {
            return (T)form.Controls.Find(name, true).Single();
        }

        private string Status {
            get { return Find<Label>("lblDeviceStatus").Text; }
        }

        private static long Value<T>(GetRange<T> get) {
            T min = default(T), max = default(T), defaultValue = default(T), value = default(T), step = default(T);
            Assert.Equal(0, get(ref min, ref max, ref defaultValue, ref value, ref step));
            return Convert.ToInt64(value);
        }

        private static byte Value(GetByte get) {
            byte value = 0;
            Assert.Equal(0, get(ref value));
            return value;
        }

        /// <summary>
        /// The camera's value behind each slider, as the driver holds it.
        /// </summary>
        private static long Camera(string slider) {
            switch (slider) {
                case "tbBrightness": return Value<Int32>(CameraSDK.GetBrightness);
                case "tbContrast": return Value<Byte>(CameraSDK.GetContrast);
                case "tbSaturation": return Value<Byte>(CameraSDK.GetSaturation);
                case "tbSharpness": return Value<Byte>(CameraSDK.GetSharpness);
                case "tbGamma": return Value<UInt16>(CameraSDK.GetGamma);
                case "tbWhiteBalance": return Value<UInt16>(CameraSDK.GetWhiteBalance);
                case "tbGain": return Value<Byte>(CameraSDK.GetGain);
                default: return Value<UInt32>(CameraSDK.GetExposure);
            }
        }

        /// <summary>
        /// A user's click: a box toggles, a radio button is selected, a button acts.
        /// </summary>
        private void Click(string name) {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Find<Control>(name), new object[] { EventArgs.Empty });
            Application.DoEvents();
        }

        /// <summary>
        /// Clicks the button, then answers each message box it opens with the next of the given
        /// buttons, as a user would. Returns the caption and text of each box.
        /// </summary>
        private List<string> ClickAndAnswer(string name, params string[] answers) {
            var seen = new List<string>();
            var answer = new Queue<string>(answers);
            using (var timer = new System.Windows.Forms.Timer { Interval = 50 }) {
                timer.Tick += (sender, e) => {
                    var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name.Contains("MessageBox"));
                    if (box == null || answer.Count == 0) {
                        return;
                    }
                    var strings = box.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                        .Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(box));
                    seen.Add(box.Text + ": " + string.Join(" ", strings));
                    var text = answer.Dequeue();
                    box.Controls.OfType<Button>().Single(b => b.Text == text).PerformClick();
                };
                timer.Start();
                Click(name);
            }
            return seen;
        }

        /// <summary>
        /// Unplugs the camera, runs the action while it is out, and plugs it in again.
        /// </summary>
        private void Replug(Action whileUnplugged) {
            File.WriteAllText(Path.Combine(CameraDir, "unplugged"), "");
            Pump(() => !Find<Control>("btnSave").Enabled);
            whileUnplugged();
            File.Delete(Path.Combine(CameraDir, "unplugged"));
            Pump(() => Find<Control>("btnSave").Enabled);
            Pump(Loaded);
        }

        [Fact]
        public void StartsShowingTheCamerasStateWithControlsEnabled() {
            Start();
            Assert.Equal("Camera preview", Status);
            Assert.Equal("1.4.2.178", Find<TextBox>("txtFirmware").Text);
            Assert.Equal("SC0042-77310", Find<TextBox>("txtSerialNumber").Text);
            Assert.All(Controls, name => Assert.True(Find<Control>(name).Enabled, name));
            foreach (var name in Sliders) {
                var offset = name == "tbBrightness" ? 15 : 0;
                Assert.Equal(Camera(name) - offset, Find<TrackBar>(name).Value);
                Assert.Equal(Find<TrackBar>(name).Value.ToString(), Find<Label>("lbl" + name.Substring(2) + "Value").Text);
            }
            Assert.Equal(-15, Find<TrackBar>("tbBrightness").Minimum);
            Assert.Equal(15, Find<TrackBar>("tbBrightness").Maximum);
            Assert.True(Find<RadioButton>("rbLedOn").Checked);
            Assert.True(Find<RadioButton>("rbGameControlLevel").Checked);
            Assert.False(Find<CheckBox>("chkHorizontal").Checked || Find<CheckBox>("chkVertical").Checked);
            Assert.False(Find<CheckBox>("chkExposureAuto").Checked || Find<CheckBox>("chkWhiteBalanceAuto").Checked);
        }
    }
}
